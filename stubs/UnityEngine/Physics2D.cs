// Stand-in for Unity's 2D physics, written for this project: a collider is its RectTransform's
// rectangle, and the engine sends OnCollisionEnter2D when two begin to overlap.
namespace UnityEngine
{
    public class BoxCollider2D : Behaviour { }

    public class Collision2D { }
}

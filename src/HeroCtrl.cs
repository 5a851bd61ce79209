/*
 * Any 2D collision with this object ends the level as lost.
 */
using UnityEngine;

public class HeroCtrl : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        transform.GetComponentInParent<PassSevenLogic>().GameLose();
    }
}

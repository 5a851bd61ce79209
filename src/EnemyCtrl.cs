/*
 * On any 2D collision, adds score on the parent PassSevenLogic and destroys itself.
 */
using UnityEngine;

public class EnemyCtrl : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        transform.GetComponentInParent<PassSevenLogic>().AddScore();
        Destroy(this.gameObject);
    }
}

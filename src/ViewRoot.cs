/*
 * Shows TopViewLogic, which GameUtil.ShowMessage looks up, then the start page.
 */
using BCFramewrok.JsonData;
using BCFramewrok.Storage;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

public class ViewRoot : MonoBehaviour
{
    void Start()
    {
        BCUIPage.ShowPage<TopViewLogic>();
        BCUIPage.ShowPage<StartViewLogic>();
    }

    void Update()
    {

    }
}

using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡界面
/// </summary>
public class PassViewLogic : BCUIPage
{
    private GameObject pass;

    public PassViewLogic() : base(UIType.Normal, UIMode.NeedBack, UICollider.None)
    {
        uiPath = "Prefabs/UIView/PassView";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("btn_Back").GetComponent<Button>().onClick.AddListener(() => Hide());
    }

    public override void Refresh()
    {
        // data is the level id; each show starts the level afresh.
        if (pass != null)
        {
            Object.Destroy(pass);
        }
        pass = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Pass/Pass" + data), transform);
    }
}

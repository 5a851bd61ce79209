/*
 * Top pop-up layer for short messages. ShowMsg creates a message prefab under node_Msg, optionally
 * colours it red and destroys it after 1.5 seconds. Awake caches node_Msg and calls Start to
 * subscribe to SetClick, whose handler only logs the payload.
 */
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 顶层界面
/// </summary>
public class TopViewLogic : BCUIPage
{
    private Text txt_Msg;
    private GameObject node_Msg;

    public TopViewLogic() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "Prefabs/UIView/TopView";
    }

    private void Start()
    {
        node_Msg = transform.Find("node_Msg").gameObject;

        Singleton<NotifacitionCenter>.Instance.AddListener(EventDefine.SetClick, TestEvent);
    }

    private void OnDestroy()
    {
        Singleton<NotifacitionCenter>.Instance.RemoveListener(EventDefine.SetClick, TestEvent);
    }

    public override void Awake(GameObject go)
    {
        node_Msg = transform.Find("node_Msg").gameObject;
        // Start is called by hand here to subscribe to SetClick.
        Start();
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    /// <param name="msg">消息</param>
    /// <param name="isWarning">是否有警告，显示红色文字</param>
    public void ShowMsg(string msg, bool isWarning)
    {
        // Null or empty messages show nothing.
        if (string.IsNullOrEmpty(msg))
        {
            return;
        }

        GameObject pre =
            GameObject.Instantiate(Resources.Load("Prefabs/Comp/node_Msg") as GameObject,
                new Vector3(0f, 0f, 0f), Quaternion.identity, node_Msg.transform);

        txt_Msg = pre.transform.Find("txt_Msg").GetComponent<Text>();
        txt_Msg.text = msg;
        if (isWarning)
        {
            // The red version wraps the text in a rich-text color tag using ConstDefine.COLOR_RED.
            txt_Msg.text = "<color=" + ConstDefine.COLOR_RED + ">" + msg + "</color>";
        }

        pre.transform.localPosition = new Vector3(0f, 0f, 0f);

        // Each call makes its own instance, so several messages can overlap until each is
        // destroyed 1.5 seconds later.
        GameObject.Destroy(pre, 1.5f);
    }


    private void TestEvent(object o)
    {
        Debug.Log(o);
    }
}

/*
 * Confirmation popup whose data is a Message: the content fills the text and callFunc runs on
 * confirm. The close and cancel buttons only hide the page without running anything.
 */
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示界面
/// </summary>
public class CommonTipViewLogic : BCUIPage
{
    public CommonTipViewLogic() : base(UIType.Normal, UIMode.DoNothing, UICollider.WithBg)
    {
        uiPath = "Prefabs/UIView/CommonTipView";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("node_Close").GetComponent<Button>().onClick.AddListener(() => Hide());
        transform.Find("node_Main/btn_Cancel").GetComponent<Button>().onClick.AddListener(() => Hide());
        transform.Find("node_Main/btn_Sure").GetComponent<Button>().onClick.AddListener(() => OnSureClick());
    }

    public override void Refresh()
    {
        // data is whatever object was passed to ShowPage, cast directly to Message.
        Message message = (Message)data;
        if (message != null)
        {
            transform.Find("node_Main/txt_Content").GetComponent<Text>().text = message.content;
        }
    }

    /// <summary>
    /// 确认按钮点击
    /// </summary>
    private void OnSureClick()
    {
        Message message = (Message)data;
        if (message != null)
        {
            // The callback runs before Hide. With no Message, the confirm button leaves the popup
            // open.
            message.callFunc?.Invoke();
            Hide();
        }
    }
}

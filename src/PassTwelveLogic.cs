/*
 * Decides level 12 by whether the money image is still active. Clicking the pocket hides it and
 * shows a message; the go button then wins only if the money is hidden, and the stay-home button
 * shows the lose view.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 第12关
/// </summary>
public class PassTwelveLogic : PassBase
{
    public PassTwelveLogic()
    {
        passId = 12;
    }
    private Button btn_Pocket;
    private Button btn_Go;
    private Button btn_Not;

    private Image img_Money;
    // Start is called before the first frame update
    void Start()
    {
        btn_Pocket = transform.Find("node_Main/btn_Pocket").GetComponent<Button>();
        btn_Go = transform.Find("node_Main/btn_Go").GetComponent<Button>();
        btn_Not = transform.Find("node_Main/btn_Not").GetComponent<Button>();
        img_Money = transform.Find("node_Main/img_Money").GetComponent<Image>();

        btn_Pocket.onClick.AddListener(OnPocketClick);
        btn_Go.onClick.AddListener(OnGoClick);
        btn_Not.onClick.AddListener(OnNotGoClick);
    }
    //如果点击了口袋 那么钱立刻没了
    private void OnPocketClick()
    {
        GameUtil.ShowMessage("把钱拿出了口袋");
        img_Money.gameObject.SetActive(false);
    }
    //判断点击溜达按钮的逻辑
    private void OnGoClick()
    {
        // Going out while the money image is still active loses; clicking the pocket first turns
        // the same click into a win.
        if (img_Money.gameObject.activeSelf)
        {
            ShowLoseView();
        }
        else
        {
            ShowWinView();
        }
    }
    //回家按钮返回 失败
    private void OnNotGoClick()
    {
        ShowLoseView();
    }
}

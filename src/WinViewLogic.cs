/*
 * Result pop-up for both outcomes. PassBase fills a ResultInfo and passes it as data; Refresh
 * picks the win or lose layout from it and keeps passId for the buttons. Next closes the plot and
 * pass pages and opens the plot view for the following pass, or reports the game finished after
 * the last pass. Restart reopens the same pass.
 */
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Carries a result from PassBase to WinViewLogic; PassBase sets result to 1 for a win and 0 for a
/// loss.
/// </summary>
public class ResultInfo
{
    /// <summary>
    /// 关卡Id
    /// </summary>
    public int passId { get; set; }

    /// <summary>
    /// 输/赢
    /// </summary>
    public int result { get; set; }

    /// <summary>
    /// 提示
    /// </summary>
    public string info { get; set; }
}

/// <summary>
/// 成功界面 和 失败界面
/// </summary>
public class WinViewLogic : BCUIPage
{
    private Button btn_Next;
    private Button btn_Restart;
    private Text txt_Show;
    private Text txt_Tip;
    private Image img_Win;
    private Image img_Lose;

    /// <summary>
    /// Restart button position taken in Awake and restored for wins, since a loss moves the button.
    /// </summary>
    private Vector3 restartPos = Vector3.zero;

    private int passId = -1;

    public WinViewLogic() : base(UIType.PopUp, UIMode.DoNothing, UICollider.Normal)
    {
        uiPath = "Prefabs/UIView/WinView";
    }

    public override void Awake(GameObject go)
    {
        btn_Next = transform.Find("node_Main/btn_Next").GetComponent<Button>();
        btn_Restart = transform.Find("node_Main/btn_Restart").GetComponent<Button>();
        txt_Show = transform.Find("node_Main/txt_Show").GetComponent<Text>();
        txt_Tip = transform.Find("node_Main/txt_Tip").GetComponent<Text>();
        img_Win = transform.Find("node_Main/img_Win").GetComponent<Image>();
        img_Lose = transform.Find("node_Main/img_Lose").GetComponent<Image>();

        btn_Next.onClick.AddListener(OnNextClick);
        btn_Restart.onClick.AddListener(OnRestartClick);

        // Captured before any Refresh, so the win layout can put the button back.
        restartPos = btn_Restart.GetComponent<RectTransform>().localPosition;
    }

    public override void Refresh()
    {
        var resultInfo = (ResultInfo)data;
        passId = resultInfo.passId;
        // Only 0 gives the lose layout; any other value is shown as a win.
        if (resultInfo.result == 0)
        {
            txt_Show.text = resultInfo.info;
            btn_Next.gameObject.SetActive(false);
            img_Win.gameObject.SetActive(false);
            img_Lose.gameObject.SetActive(true);
            var restartTrans = btn_Restart.GetComponent<RectTransform>();
            // With Next hidden, Restart is moved to x 0 and keeps its y.
            restartTrans.localPosition = new Vector3(0, restartTrans.localPosition.y);
        }
        else
        {
            txt_Show.text = resultInfo.info;
            btn_Next.gameObject.SetActive(true);
            img_Win.gameObject.SetActive(true);
            img_Lose.gameObject.SetActive(false);
            var restartTrans = btn_Restart.GetComponent<RectTransform>();
            restartTrans.localPosition = restartPos;
        }
    }

    public override void Active()
    {
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public void LoadPage(string show, string tip)
    {
        txt_Show.text = show;
        txt_Tip.text = tip;
    }

    private void OnNextClick()
    {
        //下一关卡
        var passList = Singleton<DataManager>.Instance.GetPasses();
        // With 10 passes, passId 10 gives 11 > 10, which shows the all-cleared message and leaves
        // the page open.
        if (passId + 1 > passList.Count)
        {
            GameUtil.ShowMessage("已通关", false);
            return;
        }

        Hide();
        ClosePage<PlotViewLogic>();
        ClosePage<PassViewLogic>();
        // The next pass id is passed boxed as data, which PlotViewLogic reads back with an int
        // cast.
        ShowPage<PlotViewLogic>(passId + 1);
    }

    private void OnRestartClick()
    {
        //重新挑战
        Hide();
        ShowPage<PassViewLogic>(passId);
    }
}

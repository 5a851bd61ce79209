/*
 * Main menu page. Awake caches its buttons and texts, wires their clicks to page switches or
 * popups, subscribes to the wrench event and fills level, title and gold from the locally cached
 * role Info. Purchases read that Info, change it inside a confirm callback, save it with
 * CacheManager.SetData and then redraw through onLoadPage. A single Timer field stops the gold tip
 * from being started twice at once, and a notification swaps the settings button for a wrench that
 * sets a shared flag when clicked.
 */
using BCFramewrok.Res;
using BCFramewrok.Timer;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面
/// </summary>
public class GameViewLogic : BCUIPage
{
    private Button btn_Play;

    private Button btn_Trophy;

    private Button btn_Set;

    private Button btn_ClearAds;

    private Button btn_Add;
    private Button btn_Wrench;
    private Text txt_Lv;
    private Text txt_Title;
    private Text txt_Count;

    /// <summary>
    /// Holds the gold-tip hide timer; non-null and not completed means the tip is still showing.
    /// </summary>
    private Timer timer;

    public GameViewLogic() : base(UIType.Normal, UIMode.HideOther, UICollider.None)
    {
        uiPath = "Prefabs/UIView/GameView";
    }

    public override void Awake(GameObject go)
    {
        btn_Play = transform.Find("node_Func/btn_Play").GetComponent<Button>();
        btn_Trophy = transform.Find("btn_Trophy").GetComponent<Button>();
        btn_Set = transform.Find("btn_Set").GetComponent<Button>();
        btn_ClearAds = transform.Find("btn_ClearAds").GetComponent<Button>();
        btn_Add = transform.Find("node_Gold/btn_Add").GetComponent<Button>();
        btn_Wrench = transform.Find("btn_Wrench").GetComponent<Button>();

        //点击钻石按钮
        transform.Find("node_Gold/img_Gold").GetComponent<Button>().onClick
            .AddListener(() =>
            {
                // Ignores clicks while an earlier tip timer is still running, so only one hide
                // timer is pending at a time.
                if (timer != null && !timer.isCompleted)
                {
                    return;
                }

                transform.Find("node_GoldTip").gameObject.SetActive(true);
                // Registered with 2; when it fires, the tip is hidden and the timer reports
                // completed, which lets the next click through.
                timer = Timer.Register(2, () => { transform.Find("node_GoldTip").gameObject.SetActive(false); });
            });

        txt_Lv = transform.Find("txt_Lv").GetComponent<Text>();
        txt_Title = transform.Find("txt_Title").GetComponent<Text>();
        txt_Count = transform.Find("node_Gold/txt_Count").GetComponent<Text>();

        btn_Play.onClick.AddListener(onPlayClick);
        btn_Trophy.onClick.AddListener(onTrophyClick);
        btn_Set.onClick.AddListener(onSetClick);
        btn_ClearAds.onClick.AddListener(onClearAdsClick);
        btn_Add.onClick.AddListener(onAddClick);
        btn_Wrench.onClick.AddListener(onWrenchClick);

        Singleton<NotifacitionCenter>.Instance.AddListener(EventDefine.FiveUpdateWrench, FiveUpdateWrench);

        onLoadPage();
    }

    /// <summary>
    /// 加载界面数据
    /// </summary>
    private void onLoadPage()
    {
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
        var level = roleInfo.Level;
        txt_Lv.text = level.ToString();
        // The title is fixed text and does not depend on the level.
        string levelTitle = "职场菜鸟";
        txt_Title.text = levelTitle;

        var gold = roleInfo.Gold;
        txt_Count.text = gold.ToString();
    }

    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    private void onPlayClick()
    {
        ShowPage<SelectPassViewLogic>();
    }

    /// <summary>
    /// 奖杯按钮
    /// </summary>
    private void onTrophyClick()
    {
        ShowPage<SelectPassViewLogic>();
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    private void onSetClick()
    {
        ShowPage<SetViewLogic>();
    }

    /// <summary>
    /// 去除广告
    /// </summary>
    private void onClearAdsClick()
    {
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();

        // ClearAds is stored as a string, and only "1" counts as purchased.
        if (roleInfo.ClearAds == "1")
        {
            //已购买无广告权限
            GameUtil.ShowMessage("已购买去除广告，无需再次购买", false);
            return;
        }

        // Gold is checked when the button is clicked; the confirm callback subtracts the cost
        // later.
        if (roleInfo.Gold < ConstDefine.CLEAR_ADS_COST)
        {
            //钻石不足
            GameUtil.ShowMessage("需花费钻石200，当前钻石不足", false);
        }
        else
        {
            //扣除钻石，去除广告购买
            ShowPage<CommonTipViewLogic>(new Message()
            {
                callFunc = () =>
                {
                    // The callback writes through the roleInfo captured at click time, saves it
                    // under the "d" key, then redraws so the gold text matches.
                    roleInfo.Gold = roleInfo.Gold - ConstDefine.CLEAR_ADS_COST;
                    roleInfo.ClearAds = "1";
                    CacheManager.SetData("d", roleInfo);
                    onLoadPage();
                },
                content = "去除广告需要花费200钻石，确定去除广告吗？"
            });
        }
    }

    /// <summary>
    /// 钻石加号
    /// </summary>
    private void onAddClick()
    {
        string name = "gold";
        string type = "gold";

        ShowPage<CommonTipViewLogic>(new Message()
        {
            callFunc = () =>
            {
                // Confirming hands off to EngineUtil.PlayAds with "gold" as both name and type;
                // gold is not changed here.
                EngineUtil.PlayAds(name, type);
            },
            content = "成功看广告可获得10个钻石奖励，确定看广告吗？"
        });
    }

    /// <summary>
    /// Handler for FiveUpdateWrench; the notification payload is ignored.
    /// </summary>
    private void FiveUpdateWrench(object o)
    {
        //隐藏设置按钮，显示扳手按钮
        btn_Set.gameObject.SetActive(false);
        btn_Wrench.gameObject.SetActive(true);
    }

    private void onWrenchClick()
    {
        btn_Wrench.gameObject.SetActive(false);
        GameUtil.ShowMessage("获得道具：扳手x1", false);
        // The button is hidden before the shared ConstDefine flag is set, so the wrench is claimed
        // once until FiveUpdateWrench shows the button again.
        ConstDefine.FiveGetWrench = true;
    }
}

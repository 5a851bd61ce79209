/*
 * Pass selection page. Awake splits all pass data into pages of at most six, draws the header and
 * the first page, and subscribes to UpdatePassComp so the grid redraws when a pass result changes.
 * The grid has six fixed slots named comp_Pass_1 to comp_Pass_6; each redraw hides all of them and
 * then fills the first slots from the current page. The previous and next buttons move pageIndex
 * within the page range and redraw the grid, while Refresh only updates the level, title and gold
 * header.
 */
using System.Collections.Generic;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择界面
/// </summary>
public class SelectPassViewLogic : BCUIPage
{
    /// <summary>
    /// 关卡
    /// </summary>
    private GridLayoutGroup grid_Pass;

    /// <summary>
    /// 返回上一页按钮
    /// </summary>
    private Button btn_LastPage;

    /// <summary>
    /// 去下一页按钮
    /// </summary>
    private Button btn_NextPage;

    /// <summary>
    /// 钻石数量文本
    /// </summary>
    private Text txt_Count;

    /// <summary>
    /// 等级文本
    /// </summary>
    private Text txt_Lv;

    /// <summary>
    /// 等级称号文本
    /// </summary>
    private Text txt_Title;

    /// <summary>
    /// 页面（关卡数量每页不能超过6个）
    /// </summary>
    private int pageIndex = 0;

    /// <summary>
    /// Pages of pass data, built once in Awake and indexed by pageIndex.
    /// </summary>
    List<List<DataPass>> dataPassesList = new List<List<DataPass>>();

    public SelectPassViewLogic() : base(UIType.Normal, UIMode.NeedBack, UICollider.None)
    {
        uiPath = "Prefabs/UIView/SelectPassView";
    }

    public override void Awake(GameObject go)
    {
        btn_LastPage = transform.Find("btn_LastPage").GetComponent<Button>();
        btn_NextPage = transform.Find("btn_NextPage").GetComponent<Button>();
        txt_Count = transform.Find("node_Item/txt_Count").GetComponent<Text>();
        txt_Lv = transform.Find("txt_Lv").GetComponent<Text>();
        txt_Title = transform.Find("txt_Title").GetComponent<Text>();

        grid_Pass = transform.Find("grid_Pass").GetComponent<GridLayoutGroup>();

        gameObject.transform.Find("btn_Back").GetComponent<Button>().onClick
            .AddListener(() => Hide());
        btn_LastPage.onClick.AddListener(onLastPageClick);
        btn_NextPage.onClick.AddListener(onNextPageClick);

        InitAllPassData();
        LoadPage();
        LoadPass(null);

        Singleton<NotifacitionCenter>.Instance.AddListener(EventDefine.UpdatePassComp, LoadPass);
    }

    /// <summary>
    /// Hide here only deactivates the object.
    /// </summary>
    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public override void Refresh()
    {
        LoadPage();
    }

    private void LoadPage()
    {
        Info roleInfo = CacheManager.GetCacheLocal().GetRoleInfo();
        var level = roleInfo.Level;
        txt_Lv.text = "Lv." + level;
        string levelTitle = "职场菜鸟";
        txt_Title.text = levelTitle;

        var gold = roleInfo.Gold;
        txt_Count.text = gold.ToString();
    }

    private void LoadPass(object o)
    {
        if (dataPassesList == null || dataPassesList[pageIndex] == null)
        {
            return;
        }

        //重置所有成员显示
        for (int i = 1; i < 7; i++)
        {
            // Slots are 1-based, comp_Pass_1 to comp_Pass_6, matching the six-per-page split.
            transform.Find($"grid_Pass/comp_Pass_{i}").GetComponent<CompPass>().gameObject.SetActive(false);
        }

        //加载填充当页成员数据
        var dataPasses = dataPassesList[pageIndex];

        for (int i = 0; i < dataPasses.Count; i++)
        {
            // Entry i goes to slot i + 1.
            var compPass = transform.Find($"grid_Pass/comp_Pass_{i + 1}").GetComponent<CompPass>();
            compPass.gameObject.SetActive(true);

            compPass.UpdateComp(dataPasses[i]);
        }
    }

    private void InitAllPassData()
    {
        var dataPasses = Singleton<DataManager>.Instance.GetPasses();
        if (dataPasses == null)
        {
            return;
        }

        //从所有关卡数据中创建页面数据
        List<DataPass> page = new List<DataPass>();
        for (int i = 0; i < dataPasses.Count; i++)
        {
            // A new page starts at every multiple of 6 after 0. With 14 passes, i = 6 and i = 12
            // each close a page of six, and i = 13 closes the last page of two.
            if (i % 6 == 0 && i != 0)
            {
                dataPassesList.Add(page);
                page = new List<DataPass>();
            }

            page.Add(dataPasses[i]);
            // Adds the last, possibly partial page; with no pass data, nothing is added.
            if (i == dataPasses.Count - 1)
            {
                dataPassesList.Add(page);
            }
        }
    }

    //上一页
    private void onLastPageClick()
    {
        // Already on the first page, so the click does nothing.
        if (pageIndex <= 0)
        {
            pageIndex = 0;
            return;
        }

        pageIndex--;
        LoadPass(null);
    }

    //下一页
    private void onNextPageClick()
    {
        pageIndex++;

        var dataPasses = Singleton<DataManager>.Instance.GetPasses();
        // Page count is count / 6 rounded up: 14 passes give 3 pages, and 12 give 2.
        int lastIndex = dataPasses.Count % 6 == 0 ? dataPasses.Count / 6 : dataPasses.Count / 6 + 1;
        // Past the last page, the index is pulled back and the grid is not redrawn.
        if (pageIndex >= lastIndex)
        {
            pageIndex = lastIndex - 1;
            return;
        }

        LoadPass(null);
    }
}

/*
 * Story page opened with a pass id. It gathers every plot entry for that id into pages that grow
 * cumulatively and shows one page per next click. After the last page it reveals a challenge
 * button that opens PassViewLogic with the same id.
 */
using System.Collections.Generic;
using BCFramewrok.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 剧情界面
/// </summary>
public class PlotViewLogic : BCUIPage
{
    private Text txt_Plot;

    private Button btn_Challenge;

    private Button btn_Next;
    private int plotIdx;
    private List<string> plotList = new List<string>();

    public PlotViewLogic()
        : base(UIType.Normal, UIMode.NeedBack, UICollider.Normal)
    {
        uiPath = "Prefabs/UIView/PlotView";
    }

    public override void Awake(GameObject go)
    {
        txt_Plot = transform.Find("txt_Plot").GetComponent<Text>();
        btn_Challenge = transform.Find("btn_Challenge").GetComponent<Button>();
        btn_Next = transform.Find("btn_Next").GetComponent<Button>();

        transform.Find("btn_Back").GetComponent<Button>().onClick.AddListener(() => Hide());
        btn_Challenge.onClick.AddListener(OnBtnChallengeClick);
        btn_Challenge.gameObject.SetActive(false);
        btn_Next.onClick.AddListener(OnBtnNextClick);
    }

    public override void Refresh()
    {
        Debug.Log("打开剧情界面");
        btn_Challenge.gameObject.SetActive(false);
        LoadPage();
    }

    private void LoadPage()
    {
        // data must be a boxed int pass id.
        int passId = (int)data;
        plotList = new List<string>();
        plotIdx = 0;

        var dataPlots = Singleton<DataManager>.Instance.GetPlots();
        string plotStr = "";
        foreach (var dataPlot in dataPlots)
        {
            // Stopping at the first larger ID relies on the plots being sorted by ID in ascending
            // order.
            if (dataPlot.ID > passId)
            {
                break;
            }

            if (dataPlot.ID == passId)
            {
                // Each page holds all text so far: entries "A" then "B" give pages "A" and "A"
                // followed by "B", each entry followed by a blank line.
                plotStr = plotStr + dataPlot.Content + "\r\n\r\n";
                plotList.Add(plotStr);
            }
        }

        // At least one entry must match passId, or indexing the empty list fails.
        txt_Plot.text = plotList[0];
    }

    public override void Active()
    {
        gameObject.SetActive(true);
        LoadPage();
    }

    private void OnBtnChallengeClick()
    {
        ShowPage<PassViewLogic>(data);
    }

    private void OnBtnNextClick()
    {
        plotIdx++;
        // Clicking past the last page keeps incrementing plotIdx and only shows the challenge
        // button.
        if (plotIdx >= plotList.Count)
        {
            btn_Challenge.gameObject.SetActive(true);
            return;
        }

        txt_Plot.text = plotList[plotIdx];
    }
}

/*
 * Runs a queue level with a limited number of change attempts. Each change tap spends one of 20,
 * loads a random title sprite, and shows either the crowded queue or the small one. Finding the
 * hidden scalper sets isFindYello, after which tapping the small queue sets isReady and relabels
 * the change button so its next tap wins. Tapping change with no attempts left loses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassNineLogic : PassBase
{
    Image img_MorePeople;
    Image img_Title;
    Image img_LittlePeople;
    Image img_Exc;
    Button btn_Change;
    Text txt_ChangeCount;

    bool  isFindYello;
    bool  isReady;
    /// <summary>
    /// Remaining change attempts, mirrored in txt_ChangeCount after every change.
    /// </summary>
    int surplusCount = 20;

    public PassNineLogic()
    {
        passId = 9;
    }

    void Start()
    {
        img_MorePeople = transform.Find("node_Main/img_MorePeople").GetComponent<Image>();
        img_Title = transform.Find("node_Main/img_Title").GetComponent<Image>();
        img_LittlePeople = transform.Find("node_Main/img_LittlePeople").GetComponent<Image>();
        img_Exc = transform.Find("node_Main/img_Exc").GetComponent<Image>();

        txt_ChangeCount = transform.Find("node_Main/txt_ChangeCount").GetComponent<Text>();
        txt_ChangeCount.text = "(剩余更换次数：" + surplusCount+")";

        btn_Change = transform.Find("node_Main/btn_Change").GetComponent<Button>();
        btn_Change.onClick.AddListener(OnChangeClick);

        img_LittlePeople.GetComponent<Button>().onClick.AddListener(OnLittlePeopleClick);
        transform.Find("node_Main/btn_Yello").GetComponent<Button>().onClick.AddListener(OnYelloClick);
    }

    private void OnChangeClick()
    {
        // isReady is checked before the count, so the winning tap works even with no attempts
        // left.
        if(isReady)
        {
            ShowWinView();
            return;
        }

        if(surplusCount <= 0)
        {
            ShowLoseView();
            return;
        }

        surplusCount--;
        txt_ChangeCount.text = "(剩余更换次数：" + surplusCount+")";

        int type = 0;
        // The integer Random.Range excludes its upper bound, so this draws 1 to 99, and 1 to 4
        // give type 4, about 4 chances in 99. The other branch draws 1 or 2.
        if(Random.Range(1,100) < 5)
        {
            type = 4;
        }
        else
        {
            type = Random.Range(1, 3);
        }

        // The sprite path is built from the type, for example pass_title_2 for type 2.
        Sprite sprite = Resources.Load<Sprite>("UI/Pass/pass_title_"+type);
        img_Title.sprite = sprite;
        

        // The small queue and the exclamation image are shown here only for type 4, and any other
        // type hides them again.
        if (type == 4)
        {
            img_MorePeople.gameObject.SetActive(false);
            img_LittlePeople.gameObject.SetActive(true);
            img_Exc.gameObject.SetActive(true);

        } else
        {
            img_MorePeople.gameObject.SetActive(true);
            img_LittlePeople.gameObject.SetActive(false);
            img_Exc.gameObject.SetActive(false);
        }
    }

    private void OnLittlePeopleClick()
    {
        // Tapping the small queue does nothing until the scalper has been found.
        if(!isFindYello)
        {
            return;
        }
        isReady = true;
        // Relabels the change button. From here its handler takes the isReady branch and wins.
        btn_Change.GetComponentInChildren<Text>().text = "插队";
        txt_ChangeCount.gameObject.SetActive(false);

    }

    private void OnYelloClick()
    {
        GameUtil.ShowMessage("找到隐藏在人群中的黄牛一只");
        isFindYello = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

/*
 * Runs a level in which tapping the boss drops money sprites under node_Rmb, and each tap adds 100
 * to a counter. At 2000, which is the twentieth tap, the two choice buttons appear and boss taps
 * stop spawning money. From then on, tapping any money sprite hides the money and marks it as
 * taken. The excuse choice wins only if the money was taken first, and the other choice always
 * loses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassEightLogic : PassBase
{
    private Transform node_Rmb;
    private Button btn_Excuse;
    private Button btn_NotExcuse;
    /// <summary>
    /// Grows by 100 per boss tap, so the threshold of 2000 is reached on the twentieth tap.
    /// </summary>
    int rmbCount = 0;
    /// <summary>
    /// Set once the threshold is hit. It gates both handlers: boss taps stop, and money taps start
    /// working.
    /// </summary>
    bool rmbCanGet = false;
    bool rmbIsGet;

    public PassEightLogic()
    {
        passId = 8;
    }

    void Start()
    {
        Transform boss = transform.Find("node_Main/img_Boss");
        boss.GetComponent<Button>().onClick.AddListener(OnBossClick);

        btn_Excuse = transform.Find("node_Main/btn_Excuse").GetComponent<Button>();
        btn_NotExcuse = transform.Find("node_Main/btn_NotExcuse").GetComponent<Button>();

        btn_Excuse.gameObject.SetActive(false);
        btn_NotExcuse.gameObject.SetActive(false);

        btn_Excuse.onClick.AddListener(btnExcuseClick);
        btn_NotExcuse.onClick.AddListener(btnNotExcuseClick);

        node_Rmb = transform.Find("node_Main/node_Rmb");
    }

    private void OnBossClick()
    {
        if (rmbCanGet)
        {
            return;
        }

        // Each sprite lands at a random horizontal offset of up to about 50 either side and
        // roughly 300 below the node's origin.
        Vector3 pos = new Vector3(UnityEngine.Random.Range(-50, 50), UnityEngine.Random.Range(-295, -315));
        GameObject go = GameUtil.CreateComp("img_Rmb",node_Rmb,pos);
        go.transform.GetComponent<Button>().onClick.AddListener(OnRmbClick);

        rmbCount += 100;
        if (rmbCount >= 2000)
        {
            btn_Excuse.gameObject.SetActive(true);
            btn_NotExcuse.gameObject.SetActive(true);
            rmbCanGet = true;
        }
    }

    private void OnRmbClick()
    {
        if (!rmbCanGet)
        {
            return;
        }

        // Hides the parent node, so every spawned sprite disappears at once, not only the one
        // tapped.
        node_Rmb.gameObject.SetActive(false);
        GameUtil.ShowMessage("把钱放入了口袋");
        rmbIsGet = true;
    }


    private void btnExcuseClick()
    {
        // Taking the money before choosing to excuse is the only winning order.
        if (rmbIsGet)
        {
            ShowWinView();
        }
        else
        {
            ShowLoseView();
        }
    }

    private void btnNotExcuseClick()
    {
        ShowLoseView();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Plays a timed dialogue in which Update advances the speaker's line through dlgQ every three
 * seconds. At index 6 and again at index 8 it pauses once to show a second speaker's line from
 * dlgL and reveal the bread or drink image. Three buttons and the bread image each set one slot of
 * tags, but only while a specific line is on screen. When the last dlgQ line appears, CheckResult
 * wins only if all four slots are 1, and isOver stops the loop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassElevenLogic : PassBase
{
    Text txt_DlgQ;
    Text txt_DlgL;

    Image img_DlgQ;
    Image img_DlgL;
    Image img_Bread;
    Image img_Drink;

    Button btn_NoDrink;
    Button btn_NoStay;
    Button btn_Overdue;

    float timer;
    /// <summary>
    /// Slots are 0 for refusing the stay, 1 for spotting the overdue bread, 2 for stopping the
    /// drink and 3 for taking the bread. Zero means not done.
    /// </summary>
    private int[] tags = new int[4];
    int dlgIndex = 0;
    bool isOver;

    string[] dlgQ = new string[] {"去我家吧，","我经常收留其他人的，","我家有很多好玩的，","还有很多好康的，","走吧。"
       ,"那先去超商吧，","去买点吃的，","都拿都拿。","小伙子肌肉可以啊，","你好勇哦。"};

    string[] dlgL = new string[] { "有面包哎，","有酒哎，"};

    public PassElevenLogic()
    {
        passId = 11;
    }

    void Start()
    {
        txt_DlgQ = transform.Find("node_Main/txt_DlgQ").GetComponent<Text>();
        txt_DlgL = transform.Find("node_Main/txt_DlgL").GetComponent<Text>();

        img_DlgQ = transform.Find("node_Main/img_DlgQ").GetComponent<Image>();
        img_DlgL = transform.Find("node_Main/img_DlgL").GetComponent<Image>();

        img_Bread = transform.Find("node_Main/img_Bread").GetComponent<Image>();
        img_Drink = transform.Find("node_Main/img_Drink").GetComponent<Image>();

        btn_NoDrink = transform.Find("node_Main/btn_NoDrink").GetComponent<Button>();
        btn_NoStay = transform.Find("node_Main/btn_NoStay").GetComponent<Button>();
        btn_Overdue = transform.Find("node_Main/btn_Overdue").GetComponent<Button>();

        img_Bread.GetComponent<Button>().onClick.AddListener(() => {
            // The bread can be taken only after the overdue button was pressed while its line was
            // showing.
            if(tags[1] == 0)
            {
                return;
            }
            img_Bread.gameObject.SetActive(false);
            GameUtil.ShowMessage("获得了面包");
            tags[3] = 1;
        });

        btn_NoDrink.onClick.AddListener(onNoDrinkClick);
        btn_NoStay.onClick.AddListener(onNoStayClick);
        btn_Overdue.onClick.AddListener(onOverdueClick);


        img_DlgL.gameObject.SetActive(false);
        txt_DlgL.gameObject.SetActive(false);

        img_DlgQ.gameObject.SetActive(true);

        txt_DlgQ.text = dlgQ[dlgIndex];
    }

    private void onNoDrinkClick()
    {
        // Comparing against the displayed text means this button works only while the drink line
        // is up. The other two buttons use the same gating on their own lines.
        if (txt_DlgL.text != dlgL[1])
        {
            return;
        }
        tags[2] = 1;
        GameUtil.ShowMessage("成功阻止喝酒");
    }

    private void onNoStayClick()
    {
        if (txt_DlgQ.text != dlgQ[4])
        {
            return;
        }
        tags[0] = 1;
        GameUtil.ShowMessage("拒绝成功");
    }

    private void onOverdueClick()
    {
        if(txt_DlgQ.text != dlgQ[7])
        {
            return;
        }
        tags[1] = 1;
        GameUtil.ShowMessage("过期面包，需要拿走");
    }

    private void CheckResult()
    {
        bool isWin = true;
        // Any single zero slot is enough to lose.
        foreach (var t in tags)
        {
            if (t == 0)
            {
                isWin = false;
                break;
            }
        }
        if (isWin)
        {
            ShowWinView();
            isOver = true;
            return;
        }

        ShowLoseView();
        isOver = true;
    }


    // Update is called once per frame
    void Update()
    {
        if(isOver)
        {
            return;
        }

        // Subtracting 3 instead of resetting to zero keeps leftover time, so a long frame does not
        // push later lines back.
        timer += Time.deltaTime;
        if (timer >= 3)
        {
            if (isOver)
            {
                return;
            }

            if (dlgIndex == 6)
            {
                // The first tick at index 6 shows the bread line and returns without advancing.
                // The next tick finds that text already set and falls through to advance, so the
                // line at index 6 stays up for six seconds. Index 8 works the same way with the
                // drink.
                if (txt_DlgL.text != dlgL[0])
                {
                    txt_DlgL.gameObject.SetActive(true);
                    img_DlgL.gameObject.SetActive(true);
                    img_Bread.gameObject.SetActive(true);

                    txt_DlgL.text = dlgL[0];
                    timer -= 3;
                    return;
                }
            }

            if (dlgIndex == 8)
            {
                if (txt_DlgL.text != dlgL[1])
                {
                    txt_DlgL.gameObject.SetActive(true);
                    img_DlgL.gameObject.SetActive(true);
                    img_Drink.gameObject.SetActive(true);
                    txt_DlgL.text = dlgL[1];
                    timer -= 3;
                    return;
                }
            }


            dlgIndex++;
            // The clamp keeps the index inside the array, whose last entry is index 9.
            if (dlgIndex >= dlgQ.Length-1)
            {
                dlgIndex = dlgQ.Length - 1;
            }
            txt_DlgQ.text = dlgQ[dlgIndex];
            timer -= 3;

            // Showing the final line triggers the result, and isOver then keeps this from running
            // again.
            if (txt_DlgQ.text == dlgQ[dlgQ.Length - 1])
            {
                CheckResult();
            }
        }
    }
}

/*
 * Judges a typed message: the persuade button counts how many of the fixed phrases appear in the
 * input, showing the win view at five or more and the lose view otherwise. Clicking the head image
 * shows the boss lines in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassThirteenLogic : PassBase
{
    public PassThirteenLogic()
    {
        passId = 13;
    }

    private Button btn_Persuade;
    private InputField input_Talk;
    private int bossDlgIndex = 0;

    private string[] checkStrs = { "老板", "加班", "傻逼", "好想打你", "你瞅啥", "我要加班", "不干了", "神经病", "好难", "怎么过", "有钱了不起啊", "不玩了", "丑", "给钱", "不要钱" };
    private string[] bossDlgs = { "不要打我，我全都说！","叫我什么","加不加班", "你瞅啥", "是不是玩不起", "我帅不帅", "我头都大了" };
    void Start()
    {
        btn_Persuade = transform.Find("node_Main/btn_Persuade").GetComponent<Button>();
        input_Talk = transform.Find("node_Main/input_Talk").GetComponent<InputField>();
        btn_Persuade.onClick.AddListener(OnPersuadeClick);
        transform.Find("node_Main/img_Head").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Once the index reaches the last line it is held there, so from the seventh click on
            // the final line repeats.
            if (bossDlgIndex >= bossDlgs.Length - 1)
            {
                bossDlgIndex = bossDlgs.Length - 1;
            }
            GameUtil.ShowMessage(bossDlgs[bossDlgIndex]);
            bossDlgIndex++;
        });
    }

    private void OnPersuadeClick()
    {
        CheckResult(input_Talk.text);
    }

    private void CheckResult(string txt)
    {
        int count = 0;
        // Each phrase counts once however often it appears, and overlapping phrases both count, so
        // 我要加班 scores 2 because it also contains 加班. Empty input scores 0 and loses.
        foreach (var str in checkStrs)
        {
            if (txt.Contains(str))
            {
                count++;
            }
        }
        if (count >= 5)
        {
            ShowWinView();
        }
        else
        {
            ShowLoseView();
        }
    }

    void Update()
    {

    }
}

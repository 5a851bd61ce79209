/*
 * Tracks the level through a process stage. Recruiting sets stage 1 and shows the motor, an item
 * tap then moves to 2, a motor tap moves to 3, and a hero tap judges the result. Alternatively,
 * twenty item taps before recruiting jump straight to stage 2 with count at 20, which the hero tap
 * treats as a win.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassFifteenLogic : PassBase
{
    Button node_Item;
    Button img_Motor;
    Button img_Recruit;
    Button img_Hero;

    int process;
    /// <summary>
    /// Counts item taps made only while process is still 0.
    /// </summary>
    int count;

    public PassFifteenLogic()
    {
        passId = 15;
    }

    void Start()
    {
        node_Item = transform.Find("node_Main/node_Item").GetComponent<Button>();
        img_Motor = transform.Find("node_Main/img_Motor").GetComponent<Button>();
        img_Recruit = transform.Find("node_Main/img_Recruit").GetComponent<Button>();
        img_Hero = transform.Find("node_Main/img_Hero").GetComponent<Button>();

        node_Item.onClick.AddListener(OnItemClick);
        img_Motor.onClick.AddListener(OnMotorClick);
        img_Recruit.onClick.AddListener(OnRecruitClick);
        img_Hero.onClick.AddListener(OnHeroClick);

    }

    private void OnItemClick()
    {
        if (process < 1)
        {
            count++;
            GameUtil.ShowMessage("量力而行，少年");
        }

        // Checked on every tap, so once count is 20 or more, any later item tap sets process to 2.
        if (count >= 20)
        {
            GameUtil.ShowMessage("勇猛！少年");
            process = 2;
            return;
        }

        if (process == 1)
        {
            GameUtil.ShowMessage("搬动物品");
            process = 2;
        }
    }

    private void OnMotorClick()
    {
        if (process == 2)
        {
            GameUtil.ShowMessage("成功将物品搬上电动车");
            process = 3;
        }
    }

    private void OnRecruitClick()
    {
        // Recruiting works only from stage 0, so it cannot be repeated or done after the
        // twenty-tap path.
        if (process >= 1)
        {
            return;
        }

        GameUtil.ShowMessage("应聘成功，获得电动车！");
        img_Motor.gameObject.SetActive(true);
        process = 1;

    }

    private void OnHeroClick()
    {
        // On the 20-tap path the item is carried by hand and the win view is shown here; on the
        // recruit path the item must be on the motor first.
        if (process == 2 && count >= 20)
        {
            ShowWinView();
            return;
        }

        // A count of 20 has already taken the branch above, so this catches stage 2 reached by
        // recruiting without loading the motor.
        if (process == 2 && count <= 20)
        {
            ShowLoseView();
            return;
        }

        // Stage 3 is reached only by tapping the motor while at stage 2.
        if (process == 3)
        {
            ShowWinView();
            return;
        }
        ShowLoseView();
    }

    // Update is called once per frame
    void Update()
    {
    }
}

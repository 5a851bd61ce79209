/*
 * Runs a gate level in which three dialogue buttons only print lines, and the way through depends
 * on the shared flag ConstDefine.FiveGetWrench. Start sends a FiveUpdateWrench notification and
 * then reads the flag. If the flag is set, Start swaps the refusing image for the agreeing one,
 * whose go button wins and clears the flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassFiveLogic : PassBase
{
    Image img_Lift_Refuse;
    Image img_Lift_Agree;
    Button btn_Attack;
    Button btn_Praise;
    Button btn_Taunt;

    public PassFiveLogic()
    {
        passId = 5;
    }

    void Start()
    {
        img_Lift_Refuse = transform.Find("node_Main/img_Lift_Refuse").GetComponent<Image>();
        img_Lift_Agree = transform.Find("node_Main/img_Lift_Agree").GetComponent<Image>();
        btn_Attack = transform.Find("node_Main/btn_Attack").GetComponent<Button>();
        btn_Praise = transform.Find("node_Main/btn_Praise").GetComponent<Button>();
        btn_Taunt = transform.Find("node_Main/btn_Taunt").GetComponent<Button>();

        btn_Taunt.onClick.AddListener(onTauntClick);
        btn_Praise.onClick.AddListener(onPraiseClick);
        btn_Attack.onClick.AddListener(onAttackClick);

        Button endButton = transform.Find("node_Main/img_Lift_Agree/btn_Go").GetComponent<Button>();
        endButton.onClick.AddListener(() => {
            ShowWinView();
            // Clearing the flag after the win means a later visit starts with the refusing image
            // again, unless the flag is set anew.
            ConstDefine.FiveGetWrench = false;
        });

        // The notification goes out before the flag check, so a handler that updates the flag
        // while the push runs affects which image shows.
        Singleton<NotifacitionCenter>.Instance.PushNotification(new NotifyEvent(EventDefine.FiveUpdateWrench, null));

        if (ConstDefine.FiveGetWrench)
        {
            img_Lift_Refuse.gameObject.SetActive(false);
            img_Lift_Agree.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// None of these three buttons changes any state. They only show a message.
    /// </summary>
    private void onTauntClick()
    {
        GameUtil.ShowMessage("哼，你敢攻击我");
    }

    private void onPraiseClick()
    {
        GameUtil.ShowMessage("哎呀，我好开心啊");
    }

    private void onAttackClick()
    {
        GameUtil.ShowMessage("我呸，我就不让你进");
    }
}

/*
 * Runs a fight level in which the attack button deals 1 damage and the quilt deals 20, each shown
 * as a floating coloured number. OnShowDamage lowers the slider and heals 10 back whenever the
 * result lands above 0 and at most 60. Only a hit that takes the value to zero or below wins.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PassOneLogic : PassBase
{
    const int BTN_DAMAGE = 1;
    const int ADD_HP = 10;
    const int QUILT_DAMAGE = 20;

    Button btn_Attack;
    Slider prog_Hp;

    GameObject node_Status;

    Button img_Quilt;

    public PassOneLogic()
    {
        passId = 1;
    }

    void Start()
    {
        btn_Attack = transform.Find("node_Main/btn_Attack").GetComponent<Button>();
        prog_Hp = transform.Find("node_Main/prog_Hp").GetComponent<Slider>();
        node_Status = transform.Find("node_Main/node_Status").gameObject;

        img_Quilt = transform.Find("node_Main/img_Quilt").GetComponent<Button>();

        btn_Attack.onClick.AddListener(OnBtnAttackClick);

        img_Quilt.onClick.AddListener(OnImgQuiltClick);

    }

    private void OnBtnAttackClick()
    {
        GameUtil.ShowMessage("你怎么忍心攻击人家");
        OnShowDamage(BTN_DAMAGE);
    }

    private void OnImgQuiltClick()
    {
        OnShowDamage(QUILT_DAMAGE);
    }

    private void OnShowDamage(int damage)
    {
        CreateStatus(-damage);
        // For example, from 30 a quilt hit reaches 10 and heals to 20, and from 20 it reaches 0
        // and wins.
        prog_Hp.value -= damage;

        // Sets the value back to exactly zero before showing the win view.
        if (prog_Hp.value <= 0)
        {
            prog_Hp.value = 0;
            ShowWinView();
        }

        // After a win the value is 0, so this range check does not heal.
        if (prog_Hp.value > 0 && prog_Hp.value <= 60)
        {
            AddHp();
        }
    }

    private void AddHp()
    {
        CreateStatus(ADD_HP);
        prog_Hp.value += ADD_HP;
    }

    private void CreateStatus(int status)
    {
        // Each label is a new instance under node_Status that rises for two seconds and is
        // destroyed after two seconds.
        var go = Instantiate(Resources.Load("Prefabs/Comp/txt_Status") as GameObject, new Vector3(0, 0, 0), Quaternion.identity, node_Status.transform);

        var txt = go.GetComponent<Text>();

        // Negative numbers already carry a minus sign, so only positive ones get a plus. Green or
        // red is chosen by the same sign test.
        var txtInfo = status > 0 ? "+" + status : "" + status;
        var color = status > 0 ? ConstDefine.COLOR_GREEN : ConstDefine.COLOR_RED;

        txt.text = "<color=" + color + ">" + txtInfo + "</color>";

        go.transform.localPosition = new Vector3(0, 0, 0);

        if(go.GetComponent<DOTweenAnimation>()==null)
        { 
            go.AddComponent<DOTweenAnimation>();
            go.transform.DOLocalMoveY(50, 2f);
        }
        GameObject.Destroy(go,2f);
    }
}

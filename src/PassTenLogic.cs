/*
 * Ends level 10 with the win view whichever of btn_Yes or btn_True is clicked; Start wires both to
 * the same handler, and nothing happens per frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 第十关
/// </summary>
public class PassTenLogic : PassBase
{
    public PassTenLogic()
    {
        passId = 10;
    }

    private Button btn_Yes;
    private Button btn_True;

    void Start()
    {
        btn_Yes = transform.Find("node_Main/btn_Yes").GetComponent<Button>();
        btn_True = transform.Find("node_Main/btn_True").GetComponent<Button>();
        btn_Yes.onClick.AddListener(OnBtnClick);
        btn_True.onClick.AddListener(OnBtnClick);
    }

    private void OnBtnClick()
    {
        ShowWinView();
    }

    void Update()
    {

    }
}

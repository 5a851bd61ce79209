/*
 * Runs a level screen with three turning clock hands and an attack button that wins only when it
 * is dragged into a fixed region. Start caches the child references that Update and the handlers
 * share. A click only shows a hint through GameUtil.ShowMessage. OnDrag and OnEndDrag move the
 * button to the pointer, and OnEndDrag then tests where it ended.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PassTwoLogic : PassBase,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    private Button btn_Attack;
    private Image img_Second;
    private Image img_Minute;
    private Image img_Hour;
    private RectTransform attack_RectTrans;
    private BCFramewrok.Timer.Timer timer;

    public PassTwoLogic()
    {
        passId = 2;
    }
    private void Start()
    {
        btn_Attack = this.transform.Find("node_Main/btn_Attack").GetComponent<Button>();
        img_Second = this.transform.Find("node_Main/img_Second").GetComponent<Image>();
        img_Minute = this.transform.Find("node_Main/img_Minute").GetComponent<Image>();
        img_Hour = this.transform.Find("node_Main/img_Hour").GetComponent<Image>();
        // This is the same object as btn_Attack, and its RectTransform is what the drag handlers
        // move.
        attack_RectTrans = this.transform.Find("node_Main/btn_Attack").GetComponent<RectTransform>();
        btn_Attack.onClick.AddListener(OnBtnAttackClick);

    }

    private void Update()
    {
        // Each hand turns in place about -Z at 60, 1 and 0.1 degrees per second, so one full turn
        // takes 6, 360 and 3600 seconds.
        img_Second.transform.RotateAround(img_Second.transform.position, -Vector3.forward, 60f * Time.deltaTime);
        img_Minute.transform.RotateAround(img_Minute.transform.position, -Vector3.forward, 1f * Time.deltaTime);
        img_Hour.transform.RotateAround(img_Hour.transform.position, -Vector3.forward, 0.1f * Time.deltaTime);
    }

    private void OnBtnAttackClick()
    {
        GameUtil.ShowMessage("距离太远，打不着", false);

    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if(RectTransformUtility.ScreenPointToWorldPointInRectangle(attack_RectTrans, eventData.position, eventData.pressEventCamera,out globalMousePos))
        {
            
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Moves the button to the release point first, so the region test sees the final position.
        SetDraggedPosition(eventData);
        Vector2 dragPos = btn_Attack.transform.position;
        // The bounds on the world position are exclusive. A release at (300, 600) wins, but x
        // exactly 160 or 400 does not.
        if(dragPos.x > 160 &&dragPos.x < 400 && dragPos.y >500 && dragPos.y < 720)
        {
            ShowWinView();
        }
    

    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        // If the screen point cannot be projected onto the button's plane, the button keeps its
        // previous position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(attack_RectTrans, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            attack_RectTrans.position = globalMousePos;
        }
    }
    
}

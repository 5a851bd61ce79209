/*
 * Turns a held UI button into continuous hero movement on the parent PassSevenLogic. The pointer
 * handlers only set flags, and Update acts on them every frame: it moves the hero left or right
 * while the button is held and sends one stop after a pointer-up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonExpand : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private float delay = 0.2f;

    private bool isDown = false;

    private bool lastIsDown = false;

    void Update()
    {
        if (isDown)
        {
            // The direction comes from the child Text label. Only a label of exactly "左" moves
            // left; any other label moves right.
            if (transform.GetComponentInChildren<UnityEngine.UI.Text>().text == "左")
            {
                transform.GetComponentInParent<PassSevenLogic>().OnHeroLeft();
            }
            else
            {
                transform.GetComponentInParent<PassSevenLogic>().OnHeroRight();
            }
        }

        if (!isDown && lastIsDown)
        {
            transform.GetComponentInParent<PassSevenLogic>().OnHeroStop();
            lastIsDown = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        lastIsDown = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
    }
}

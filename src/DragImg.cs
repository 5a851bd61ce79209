/*
 * Lets a UI element be dragged. Each drag and end-drag event projects the pointer's screen
 * position onto the element's rectangle plane through the press camera and moves the element to
 * that point.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragImg : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform rectTrans;

    void Start()
    {
        rectTrans = transform.GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, eventData.position, eventData.pressEventCamera, out globalMousePos);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetPosition(eventData);
    }

    private void SetPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        // When the projection fails, the element keeps its last position instead of jumping.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rectTrans.position = globalMousePos;
        }
    }
}

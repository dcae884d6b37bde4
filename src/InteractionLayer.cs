/*
 * Passes pointer events on this object to NormalCheckController: a press calls SetCheckData.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InteractionLayer : MonoBehaviour, IPointerDownHandler,IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("点击了");
        NormalCheckController.Instance.SetCheckData();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // While the pointer is over this object, the system cursor is hidden and MouseMove is
        // true.
        Cursor.visible = false;
        NormalCheckController.Instance.MouseMove = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.visible = true;
        NormalCheckController.Instance.MouseMove = false;
    }
}

/*
 * Turns a vertical drag into at most one ring step. Only the vertical offset from the press point
 * counts, and isRotated, reset in OnBeginDrag, blocks further steps until the next drag begins.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 训练类型按钮上的拖动层：在前排按钮上向上拖动逆时针转动圆环，向下拖动顺时针转动，每次拖动转一格
/// </summary>
public class DragLayer : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public float minDragDistance = 30;

    private bool isRotated;

    public void OnBeginDrag(PointerEventData eventData)
    {
        isRotated = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Example: press at y 100 and pointer at 125 gives 25, below the 30 threshold. At 140 it
        // gives 40, which triggers the anticlockwise turn.
        float distance = eventData.position.y - eventData.pressPosition.y;
        if (isRotated || Mathf.Abs(distance) < minDragDistance)
        {
            return;
        }
        isRotated = true;
        if (distance > 0)
        {
            HomeController.Instance.DoAnimAntiClockwise();
        }
        else
        {
            HomeController.Instance.DoAnimClockwise();
        }
    }
}

/*
 * Shows the cursorGrab texture while the pointer is over this UI element and restores the default
 * cursor (null) when it leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CursorGrab : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Texture2D cursorGrab;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Cursor.SetCursor(cursorGrab, Vector2.zero, CursorMode.Auto);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}

/*
 * While the pointer is over this zone, it sets its panel as the drop target for any Draggable
 * being dragged, and clears it on exit. A drop that landed in the last slot also moves the
 * scrollbar.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dropzone : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject panelALlenar;
    public GameObject scrollbar;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
            if (d != null)
            {
                d.parentToReturnTo = panelALlenar.transform;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
            if (d != null)
            {
                d.parentToReturnTo = null;
            }
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Draggable d = eventData.pointerDrag.GetComponent<Draggable>();
        if (d != null && d.insertadaAlFinal)
        {
            // Sets the scrollbar value to 0 after a block is appended at the end.
            scrollbar.GetComponent<Scrollbar>().value = 0;
        }
    }

    
}

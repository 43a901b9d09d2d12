/*
 * Highlights a structure block together with its end block while the pointer is over either one. A
 * structure reacts only after Draggable sets activado on its first drop. An end block reacts when
 * its SentenciaModel type is SentenciaFin and reaches its structure through estructuraAsociada.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EstructurasHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public bool activado = false;

    void Start()
    {
        // Public fields are copied by Instantiate, so clearing the flag here keeps a clone of an
        // activated block from highlighting before its own first drop.
        activado = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (activado)
        {
            transform.Find("highlight").GetComponent<Image>().enabled = true;
            GetComponent<Draggable>().finAsociado.transform.Find("highlight").GetComponent<Image>().enabled = true;
        }
        if (GetComponent<SentenciaModel>().tipoSentencia == "SentenciaFin")
        {
            transform.Find("highlight").GetComponent<Image>().enabled = true;
            GetComponent<Draggable>().estructuraAsociada.transform.Find("highlight").GetComponent<Image>().enabled = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit removes both highlights under the same two conditions that enter used to add them.
        if (activado)
        {
            transform.Find("highlight").GetComponent<Image>().enabled = false;
            GetComponent<Draggable>().finAsociado.transform.Find("highlight").GetComponent<Image>().enabled = false;
        }
        if (GetComponent<SentenciaModel>().tipoSentencia == "SentenciaFin")
        {
            transform.Find("highlight").GetComponent<Image>().enabled = false;
            GetComponent<Draggable>().estructuraAsociada.transform.Find("highlight").GetComponent<Image>().enabled = false;
        }
    }
}

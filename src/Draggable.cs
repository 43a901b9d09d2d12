/*
 * Drag-and-drop of instruction blocks between a palette panel and program panels. Dropzone sets
 * parentToReturnTo while the pointer is over a panel. OnDrag moves a placeholder of the same size
 * to mark the insertion slot, and OnEndDrag either moves the block into that slot or destroys it.
 * Dragging from the panel tagged panelInstrucciones leaves a new copy behind. Structure blocks get
 * an end block on their first drop, linked both ways through finAsociado and estructuraAsociada.
 * Condition blocks are copied into the nearest structure above them and then destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Draggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject instruccionPrefab;
    public GameObject prefabEstructuraFin;

    [HideInInspector]
    public Transform parentToReturnTo;
    [HideInInspector]
    public Transform originalParent;
    [HideInInspector]
    public GameObject placeholder;
    [HideInInspector]
    public GameObject finAsociado;
    [HideInInspector]
    public GameObject estructuraAsociada;

    /// <summary>
    /// True when the placeholder is the last child of its panel; Dropzone reads it on drop to
    /// scroll after the new block.
    /// </summary>
    public bool insertadaAlFinal;

    public void OnBeginDrag(PointerEventData eventData)
    {
        originalParent = transform.parent;
        // The placeholder copies the block's preferred size and has no flexible size, so the
        // layout opens a gap of exactly the block's height where it would land.
        placeholder = new GameObject();
        LayoutElement le = placeholder.AddComponent<LayoutElement>();
        le.preferredWidth = GetComponent<LayoutElement>().preferredWidth;
        le.preferredHeight = GetComponent<LayoutElement>().preferredHeight;
        le.flexibleHeight = 0;
        le.flexibleWidth = 0;   

        // When dragging from the palette, a new copy from instruccionPrefab takes the same sibling
        // slot, so the palette keeps its entry.
        if (originalParent.tag == "panelInstrucciones")
        {
            GameObject instruccionAntigua = Instantiate(instruccionPrefab, transform.position, transform.rotation);
            instruccionAntigua.transform.SetParent(transform.parent);
            instruccionAntigua.transform.SetSiblingIndex(transform.GetSiblingIndex());
            if (transform.tag == "sentenciaEstructuraRepetir")
            {
                transform.Find("condicion").gameObject.SetActive(true);
            }
        }

        // Lifting the block to the grandparent frees it from the layout. Turning off raycast
        // blocking lets pointer events reach the dropzones underneath it during the drag.
        transform.SetParent(transform.parent.parent);
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
        if (parentToReturnTo != null)
        {
            placeholder.transform.SetParent(parentToReturnTo);
        }

        // While a palette block is not over a program panel, the slot search is skipped and the
        // placeholder stays as it is.
        if (originalParent.tag == "panelInstrucciones" && !(parentToReturnTo != null && parentToReturnTo.tag != "panelInstrucciones"))
        {
            return;
        }

        //placeholder
        int newSiblingIndex = placeholder.transform.parent.childCount;
        for (int i = 0; i < placeholder.transform.parent.childCount; i++)
        {
            if (transform.position.y > placeholder.transform.parent.GetChild(i).position.y)
            {
                newSiblingIndex = i;
                if (placeholder.transform.GetSiblingIndex() < newSiblingIndex)
                {
                    newSiblingIndex--;
                }
                break;
            }
        }
        placeholder.transform.SetSiblingIndex(newSiblingIndex);
        insertadaAlFinal = placeholder.transform.GetSiblingIndex() == placeholder.transform.parent.childCount - 1;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A null parentToReturnTo means the last pointer exit cleared it, so the block was
        // released outside any panel.
        if (parentToReturnTo != null)
        {
            GameObject.Find("Sonidos").transform.Find("InstruccionDrop").GetComponent<AudioSource>().Play();

            transform.SetParent(parentToReturnTo);
            // The placeholder is still a child here, so this puts the block at index p and pushes
            // the placeholder to p+1.
            transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());

            if (transform.tag == "sentenciaEstructura" || transform.tag == "sentenciaEstructuraRepetir")
            {
                // Dropping into any parent other than the one the drag began in creates a new end
                // block.
                if (parentToReturnTo != originalParent)
                {

                    GameObject finAux = Instantiate(prefabEstructuraFin, transform.position, transform.rotation);
                    finAux.transform.SetParent(parentToReturnTo);
                    // The placeholder now sits at p+1, so the end lands at p+2. Once the
                    // placeholder is destroyed, the end follows the structure directly.
                    finAux.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex() + 1);

                    finAsociado = finAux;
                    finAux.GetComponent<Draggable>().estructuraAsociada = gameObject;
                    finAux.GetComponent<Draggable>().parentToReturnTo = placeholder.transform.parent;
                    finAux.GetComponent<SentenciaModel>().tipoSentencia = "SentenciaFin";

                    // Enables EstructurasHover highlighting for the structure and its end.
                    transform.GetComponent<EstructurasHover>().activado = true;
                }
                else
                {
                    // When a structure is re-dropped in the same panel below its end, the end is
                    // moved to the placeholder slot so it stays after the structure.
                    if (placeholder.transform.GetSiblingIndex() > finAsociado.transform.GetSiblingIndex())
                    {
                        finAsociado.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
                    }
                }
            }

            if (transform.tag == "sentenciaFin")
            {
                Debug.Log("Es una sentencia Fin, index:" + transform.GetSiblingIndex() + ", estructura asociada index: " + estructuraAsociada.transform.GetSiblingIndex());
                // An end dropped above its structure moves to the structure's index. Removing the
                // end shifts the structure up one, so the end lands directly after it. Example:
                // end at 2 and structure at 5 give structure 4 and end 5.
                if (transform.GetSiblingIndex() < estructuraAsociada.transform.GetSiblingIndex())
                {
                    transform.SetSiblingIndex(estructuraAsociada.transform.GetSiblingIndex());
                }
            }

            if (transform.tag == "sentenciaCondicion")
            {
                // Walks up from the drop slot to the nearest child tagged sentenciaEstructura;
                // repeat structures are not matched. It copies the text, name, type and operation
                // into that structure's condicion child. With no structure above, nothing is
                // copied, and the block is destroyed either way.
                int i = transform.GetSiblingIndex();
                bool encontrada = false;
                while (!encontrada && i >= 0)
                {
                    if (transform.parent.GetChild(i).tag == "sentenciaEstructura")
                    {
                        encontrada = true;
                        GameObject condicion = transform.parent.GetChild(i).Find("condicion").gameObject;
                        condicion.SetActive(true);

                        condicion.transform.Find("nombre").GetComponent<Text>().text = transform.Find("nombre").GetComponent<Text>().text;
                        condicion.GetComponent<SentenciaModel>().setNombre(GetComponent<SentenciaModel>().getNombre());
                        condicion.GetComponent<SentenciaModel>().setTipoSentencia(GetComponent<SentenciaModel>().getTipoSentencia());
                        condicion.GetComponent<SentenciaModel>().setOperacionAsociada(GetComponent<SentenciaModel>().getOperacionAsociada());
                    } else {
                        i--;
                    }
                }
                Destroy(gameObject);
            }
        } else if (transform.tag == "sentenciaFin")
        {
            transform.SetParent(originalParent);
            transform.SetSiblingIndex(estructuraAsociada.transform.GetSiblingIndex() + 1);
            parentToReturnTo = placeholder.transform.parent;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the tag is still readable on the
            // next line. A structure removed this way takes its end block with it.
            Destroy(gameObject);
            if (transform.tag == "sentenciaEstructura" || transform.tag == "sentenciaEstructuraRepetir")
            {
                Destroy(finAsociado);
            }
        }
        // The placeholder is removed on every path, and raycasts are restored so the block can be
        // grabbed again.
        Destroy(placeholder);
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}

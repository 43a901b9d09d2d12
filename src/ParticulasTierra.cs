/*
 * Each frame, picks one of three digging particle children from the value of the object named
 * Slider; particulasExcavar switches the chosen one on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticulasTierra : MonoBehaviour
{
    private Slider slider;
    private GameObject particulasActuales;

    public void Start()
    {
        slider = GameObject.Find("Slider").GetComponent<Slider>();
        particulasActuales = gameObject.transform.Find("Excavar Particulas Rapido").gameObject;
    }

    public void particulasExcavar()
    {
        particulasActuales.SetActive(true);
    }

    public void Update()
    {
        // Below 1.3 picks Lento, below 2.1 picks Medio, and anything else picks Rapido; for
        // example, 1.5 picks Medio. Start picks Rapido until the first Update runs.
        if (slider.value < 1.3)
        {
            particulasActuales = gameObject.transform.Find("Excavar Particulas Lento").gameObject;
        } else if (slider.value < 2.1)
        {
            particulasActuales = gameObject.transform.Find("Excavar Particulas Medio").gameObject;
        } else
        {
            particulasActuales = gameObject.transform.Find("Excavar Particulas Rapido").gameObject;
        }
    }
}

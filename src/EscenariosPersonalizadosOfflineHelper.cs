/*
 * Builds the scenario list from .scenario files in the application's persistent data folder,
 * parsing each file as JSON, and shows that folder's path on screen. Items from files get id 0.
 * filtrar hides items by name, matching the same way as the online list.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;

public class EscenariosPersonalizadosOfflineHelper : MonoBehaviour
{
    public GameObject prefabItemListado;
    public GameObject listado;
    public GameObject notificaciones;
    public GameObject input;
    public GameObject scrollbar;
    public GameObject cargando;
    public GameObject directorioEscenarios;

    private void Start()
    {
        cargarEscenariosPersonalizados();
        directorioEscenarios.GetComponent<Text>().text = Application.persistentDataPath;
    }

    void cargarEscenariosPersonalizados()
    {
        cargando.SetActive(true);

        // Clears existing items before reading. Destroy is deferred to the end of the frame, so
        // old children are still present while new ones are added.
        foreach (Transform child in listado.transform)
        {
            Destroy(child.gameObject);
        }

        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
        FileInfo[] info = dir.GetFiles();

        foreach (FileInfo f in info)
        {
            // The extension comparison is exact and case-sensitive, so a file ending in .SCENARIO
            // is skipped.
            if (File.Exists(f.FullName) && f.Extension == ".scenario")
            {
                JSONNode jsonEscenario = JSON.Parse(File.ReadAllText(f.FullName));
                GameObject itemNuevo = Instantiate(prefabItemListado);
                itemNuevo.transform.Find("Nombre").GetComponent<Text>().text = jsonEscenario["nombre"].Value;
                itemNuevo.GetComponent<EscenarioListado>().json = jsonEscenario;
                itemNuevo.GetComponent<EscenarioListado>().id = 0;
                itemNuevo.transform.SetParent(listado.transform);
            }
        }
        scrollbar.GetComponent<Scrollbar>().value = 1;
        cargando.SetActive(false);
    }

    public void filtrar()
    {
        // Case-insensitive substring match on Nombre; an empty filter shows all items.
        string filtro = input.GetComponent<InputField>().text;
        foreach (Transform item in listado.transform)
        {
            if (item.Find("Nombre").GetComponent<Text>().text.ToLower().Contains(filtro.ToLower()))
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        scrollbar.GetComponent<Scrollbar>().value = 1;
    }
}

/*
 * Holds one listed scenario's parsed JSON and id. Selecting it stores both, plus the scene to
 * return to, in EscenariosSingleton, then loads the Escenario scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscenarioListado : MonoBehaviour
{
    public SimpleJSON.JSONNode json;
    public int id;
    public string escenaVolver = "EscenariosPersonalizados";

    public void seleccionarEscenario()
    {
        Singleton<EscenariosSingleton>.Instance.jsonEscenarioSeleccionado = json;
        Singleton<EscenariosSingleton>.Instance.idEscenarioCustom = id;
        Singleton<EscenariosSingleton>.Instance.escenaVolver = escenaVolver;
        SceneManager.LoadScene("Escenario");
    }
}

/*
 * Fetches the user's custom scenarios from the server with the stored bearer token and fills a
 * list with one item per scenario, each with a badge for the highest of four progress values.
 * Every successful reply carries a new token that replaces the stored one. If the token is
 * reported expired or blacklisted, the coroutine logs in again with the stored email and password,
 * stores the new token and repeats the request once. A loading indicator covers the whole
 * exchange, and filtrar hides items whose name does not contain the search text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EscenariosPersonalizadosHelper : MonoBehaviour
{
    public GameObject prefabItemListado;
    public GameObject listado;
    public GameObject notificaciones;
    public GameObject input;
    public GameObject scrollbar;
    public GameObject cargando;

    private void Start()
    {
        StartCoroutine(cargarEscenariosPersonalizados());
    }

    IEnumerator cargarEscenariosPersonalizados()
    {
        // Shown before the first request and hidden on the last line, which every branch reaches,
        // including the retry.
        cargando.SetActive(true);
        var headers = new Dictionary<string, string>();
        headers.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);
        // Sends the token in an Authorization header; a null body keeps the request a GET.
        WWW www = new WWW(Singleton<EndpointsSingleton>.Instance.getCustomScenarios(), null, headers);
        yield return www;
        // Empty text is treated as no response; anything else is parsed as JSON and switched on
        // response_status.
        if (www.text != String.Empty)
        {
            JSONNode response = JSON.Parse(www.text);
            switch (response["response_status"].Value)
            {
                case "success":
                    // Each successful reply returns a fresh bearer, so it is stored before the
                    // list is built.
                    Singleton<DataSingleton>.Instance.bearer = response["bearer"].Value;
                    JSONArray escenarios = response["scenarios"].AsArray;
                    foreach (JSONNode escenario in escenarios)
                    {
                        // Each scenario's json field is itself a JSON string and is parsed a
                        // second time to reach nombre.
                        JSONNode jsonEscenario = JSON.Parse(escenario["json"]);
                        GameObject itemNuevo = Instantiate(prefabItemListado);
                        itemNuevo.transform.Find("Nombre").GetComponent<Text>().text = jsonEscenario["nombre"].Value;
                        itemNuevo.GetComponent<EscenarioListado>().json = jsonEscenario;
                        itemNuevo.GetComponent<EscenarioListado>().id = escenario["id"].AsInt;
                        itemNuevo.transform.SetParent(listado.transform);
                        // The badge level is the largest of the e, l, d and p values and selects
                        // the Insignia child named by that number. For example, values 0, 2, 1, 0
                        // show child "2"; a level of zero shows no badge.
                        var progreso = Mathf.Max(
                            escenario["e"].AsInt,
                            escenario["l"].AsInt,
                            escenario["d"].AsInt,
                            escenario["p"].AsInt
                        );
                        if (progreso > 0) {
                            itemNuevo.transform.Find("Insignia").Find(progreso.ToString()).gameObject.SetActive(true);
                        }
                    }
                    scrollbar.GetComponent<Scrollbar>().value = 1;
                    break;
                case "error":
                    // Only the two token errors lead to a new login; any other error gives the
                    // generic error notification.
                    switch (response["error_description"].Value)
                    {
                        case "token_blacklisted":
                        case "token_expired":
                            // Posts the stored email and password as a form; WWW with a form sends
                            // a POST.
                            WWWForm formLogin = new WWWForm();
                            formLogin.AddField("email", Singleton<DataSingleton>.Instance.usuario);
                            formLogin.AddField("password", Singleton<DataSingleton>.Instance.contraseña);
                            WWW wwwLogin = new WWW(Singleton<EndpointsSingleton>.Instance.login(), formLogin);
                            yield return wwwLogin;
                            if (wwwLogin.text != String.Empty)
                            {
                                JSONNode responseLogin = JSON.Parse(wwwLogin.text);
                                switch (responseLogin["response_status"].Value)
                                {
                                    case "success":
                                        Singleton<DataSingleton>.Instance.bearer = responseLogin["bearer"].Value;

                                        // The retry builds a new header dictionary with the
                                        // refreshed token and runs only once. Its own failures
                                        // only produce a notification.
                                        var headersReintento = new Dictionary<string, string>();
                                        headersReintento.Add("Authorization", "Bearer " + Singleton<DataSingleton>.Instance.bearer);
                                        WWW wwwReintento = new WWW(Singleton<EndpointsSingleton>.Instance.getCustomScenarios(), null, headersReintento);
                                        yield return wwwReintento;
                                        if (wwwReintento.text != String.Empty)
                                        {
                                            JSONNode responseReintento = JSON.Parse(wwwReintento.text);
                                            switch (responseReintento["response_status"].Value)
                                            {
                                                case "success":
                                                    Singleton<DataSingleton>.Instance.bearer = responseReintento["bearer"].Value;
                                                    JSONArray escenariosReintento = responseReintento["scenarios"].AsArray;
                                                    // Builds items the same way as the first attempt, so
                                                    // any change to item setup must be made in both
                                                    // loops.
                                                    foreach (JSONNode escenario in escenariosReintento)
                                                    {
                                                        JSONNode jsonEscenario = JSON.Parse(escenario["json"]);
                                                        GameObject itemNuevo = Instantiate(prefabItemListado);
                                                        itemNuevo.transform.Find("Nombre").GetComponent<Text>().text = jsonEscenario["nombre"].Value;
                                                        itemNuevo.GetComponent<EscenarioListado>().json = jsonEscenario;
                                                        itemNuevo.GetComponent<EscenarioListado>().id = escenario["id"].AsInt;
                                                        itemNuevo.transform.SetParent(listado.transform);
                                                        var progreso = Mathf.Max(
                                                            escenario["e"].AsInt,
                                                            escenario["l"].AsInt,
                                                            escenario["d"].AsInt,
                                                            escenario["p"].AsInt
                                                        );
                                                        if (progreso > 0) {
                                                            itemNuevo.transform.Find("Insignia").Find(progreso.ToString()).gameObject.SetActive(true);
                                                        }
                                                    }
                                                    scrollbar.GetComponent<Scrollbar>().value = 1;
                                                    break;
                                                // A non-success retry, including another token
                                                // error, ends with the generic error notification.
                                                default:
                                                    notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_ERROR"));
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA"));
                                        }
                                        break;
                                    // A failed login gives the generic error and no further
                                    // request.
                                    default:
                                        notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_ERROR"));
                                        break;
                                }
                            }
                            else
                            {
                                notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA"));
                            }
                            break;
                        default:
                            notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_ERROR"));
                            break;
                    }
                    break;
                // Any response_status other than success or error adds no items and shows no
                // notification.
                default:
                    break;
            }
        }
        else
        {
            notificaciones.GetComponent<Notificaciones>().notificar(Singleton<I18n>.Instance.getString("MENU_PERSONALIZADOS_BUSCADOR_SIN_RESPUESTA"));
        }
        cargando.SetActive(false);
    }

    /// <summary>
    /// Matches each item's Nombre text against the search text as a case-insensitive substring; an
    /// empty filter shows every item.
    /// </summary>
    public void filtrar()
    {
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

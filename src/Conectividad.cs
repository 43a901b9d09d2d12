/*
 * Polls the ping endpoint every 30 seconds, starting at once, and shows a green icon on success or
 * a red one on a request error. In offline mode no polling starts and both icons are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Conectividad : MonoBehaviour
{
    public GameObject iconoVerde;
    public GameObject iconoRojo;

    void Awake()
    {
        if (!Singleton<DataSingleton>.Instance.modoOffline)
        {
            InvokeRepeating("ejecutarControlDeConectividad", 0, 30);
        } else {
            iconoVerde.SetActive(false);
            iconoRojo.SetActive(false);
        }
    }

    public void ejecutarControlDeConectividad()
	{
		StartCoroutine("controlarConectividad");
	}

    public IEnumerator controlarConectividad()
    {
        WWW www = new WWW(Singleton<EndpointsSingleton>.Instance.ping());
        yield return www;
        // Success is judged only by the absence of an error string.
        if (!string.IsNullOrEmpty(www.error))
        {
			Debug.Log(www.error);
            iconoVerde.SetActive(false);
            iconoRojo.SetActive(true);
        } else {
            iconoRojo.SetActive(false);
            iconoVerde.SetActive(true);
        }
    }
}

/*
 * Loads the configured scene, or the offline alternative when offline mode is on and one is set;
 * with no scene set, it quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BotonSalir : MonoBehaviour {

	public string escena = string.Empty;
	public string escenaOffline = string.Empty;

	public void salir()
    {
		if (escena != string.Empty)
		{
			if (escenaOffline != string.Empty && Singleton<DataSingleton>.Instance.modoOffline)
			{
				SceneManager.LoadScene(escenaOffline);
			}
			else
			{
				SceneManager.LoadScene(escena);
			}
		}
		else
		{
			Application.Quit();
		}
	}
}

/*
 * Shows a fixed error text directly, outside the Notificaciones queue, and never sets ocultar
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificacionesHelper : MonoBehaviour {
	
	public GameObject notificaciones;

	public void notificar() {
		notificaciones.transform.Find("Text").GetComponent<Text>().text = "Ocurrió un error, intentelo nuevamente.";
		notificaciones.GetComponent<Animator>().SetTrigger("mostrar");
	}
}

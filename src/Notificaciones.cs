/*
 * Shows queued messages one at a time on this object's Text child and Animator, and queues a
 * saved-game message whenever GUARDAR_LOCAL fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Notificaciones : MonoBehaviour {

	private Queue notificaciones;
	/// <summary>
	/// True while the display coroutine runs; it keeps Update from starting a second one.
	/// </summary>
	private bool notificacionesDisparadas;

	void Start () {
		notificaciones = new Queue();
		notificacionesDisparadas = false;
		Singleton<EventManager>.Instance.StartListening(EventManager.Events.GUARDAR_LOCAL, juegoGuardado);
	}

	void OnDestroy() {
		Singleton<EventManager>.Instance.StopListening(EventManager.Events.GUARDAR_LOCAL, juegoGuardado);
	}
	
	void Update () {
		if (notificaciones.Count > 0 && !notificacionesDisparadas) {
			notificacionesDisparadas = true;
			StartCoroutine("dispararNotificaciones");
		}
	}

	public void notificar(string texto) {
		notificaciones.Enqueue(texto);
	}

	IEnumerator dispararNotificaciones() {
		while (notificaciones.Count > 0) {
			string texto = (string)notificaciones.Dequeue();
			transform.Find("Text").GetComponent<Text>().text = texto;
			GetComponent<Animator>().SetTrigger("mostrar");
			// Each message stays for 2.5 seconds, and the next one sets mostrar right after
			// ocultar.
			yield return new WaitForSeconds(2.5f);
			GetComponent<Animator>().SetTrigger("ocultar");
		}
		// Cleared only after the queue is empty, so messages added in the meantime are shown by
		// the same run.
		notificacionesDisparadas = false;
		yield return null;
	}

	private void juegoGuardado() {
		notificar(Singleton<I18n>.Instance.getString("NOTIFICACION_JUEGO_GUARDADO"));
	}
}

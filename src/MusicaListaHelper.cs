/*
 * Starts the random playlist with looping off; the coroutine runs on this helper and ends when it
 * is destroyed.
 */
using UnityEngine;

public class MusicaListaHelper : MonoBehaviour {

	public string lista;
	public float volumen = 0.3f;
	public float delay = 5.0f;

	void Start () {
		Musica.Instance.Stop();
		Musica.Instance.setVol(this.volumen);
		Musica.Instance.setLoop(false);
		StartCoroutine(Musica.Instance.PlayList(this.lista, this.delay));
	}
}

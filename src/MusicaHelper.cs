/*
 * Changes to tema only when a different track is playing, so the same theme continues across
 * scenes; an empty tema stops the music.
 */
using UnityEngine;

public class MusicaHelper : MonoBehaviour {

	public string tema = string.Empty;
	public float volumen = 0.4f;

	void Start () {
		if (tema != string.Empty) {
			if (Musica.Instance.audioPlaying != tema) {
				Musica.Instance.Stop();
				Musica.Instance.setLoop(true);
				Musica.Instance.setVol(this.volumen);
				Musica.Instance.Play(this.tema);
			}
		} else {
			Musica.Instance.Stop();
		}
	}
}

/*
 * Plays background music through one persistent AudioSource: either a single clip chosen by field
 * name or an endless random sequence from a named clip array. The static Instance is the component
 * that awoke last, and it survives scene loads.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Musica : MonoBehaviour {

	private static Musica instance = null;
	private AudioSource audioSource;

	public AudioClip cinematicaIntroduccion;
	public AudioClip cinematicaPlaneta2;
	public AudioClip cinematicaPlaneta3;
	public AudioClip cinematicaFinal;

	public AudioClip menu;

	public AudioClip[] musicaEscenarios;

	public AudioClip[] musicaPlanetas;
	public AudioClip[] musicaPlanetaFinal;

	public string audioPlaying = string.Empty;

	public static Musica Instance {
		get {
			return instance;
		}
	}

	void Awake() {
		instance = this;
		audioSource = GetComponent<AudioSource>();
		DontDestroyOnLoad(this.gameObject);
	}

	public void setVol(float vol) {
		audioSource.volume = vol;
	}

	public void setLoop(bool loop) {
		audioSource.loop = loop;
	}

	public void Play(string nombreAudio) {
		audioPlaying = nombreAudio;
		// Reflection lookup: nombreAudio must be the exact name of a public AudioClip field, for
		// example "menu".
		AudioClip audioClip = GetType().GetField(nombreAudio).GetValue(this) as AudioClip;
		audioClip.LoadAudioData();
		audioSource.clip = audioClip;
		audioSource.Play();
	}

	public IEnumerator PlayList(string nombreLista, float delay) {
		AudioClip[] lista = GetType().GetField(nombreLista).GetValue(this) as AudioClip[];
		while (true)
		{
			// With int arguments Random.Range excludes the upper bound, so the index stays inside
			// the array; after each clip the loop waits for the clip's length plus delay.
			AudioClip clip = lista[Random.Range(0, lista.Length)];
			clip.LoadAudioData();
			audioSource.clip = clip;
			audioSource.Play();		
			yield return new WaitForSeconds(clip.length + delay);
		}
    }

	public void Stop() {
		audioPlaying = string.Empty;
		audioSource.Stop();
	}
}

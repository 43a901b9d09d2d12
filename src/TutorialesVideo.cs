/*
 * Plays the MovieTexture shown in this object's RawImage together with its AudioSource, and hides
 * the Control child until playback ends or parar stops it. It passes 0.03 to
 * Musica.Instance.setVol during playback and 0.3 afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialesVideo : MonoBehaviour
{
    private MovieTexture tutorial;
    private AudioSource audioSource;
    void Start()
    {
        tutorial = (MovieTexture)transform.GetComponent<RawImage>().texture;
        audioSource = transform.GetComponent<AudioSource>();
    }

    public void playTutorial()
    {
        // Started by name so that parar can stop it with StopCoroutine and the same string.
        StartCoroutine("playCoroutine");
    }

    IEnumerator playCoroutine()
    {
        Musica.Instance.setVol(0.03f);
        tutorial.Play();
        audioSource.Play();
        transform.Find("Control").gameObject.SetActive(false);
        // Waits the clip's full duration in scaled time before stopping and restoring.
        yield return new WaitForSeconds(tutorial.duration);
        tutorial.Stop();
        audioSource.Stop();
        Musica.Instance.setVol(0.3f);
        transform.Find("Control").gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops playback early: stops the waiting coroutine and restores at once what it would
    /// restore at the end.
    /// </summary>
    public void parar()
    {
        StopCoroutine("playCoroutine");
        tutorial.Stop();
        audioSource.Stop();
        Musica.Instance.setVol(0.3f);
        transform.Find("Control").gameObject.SetActive(true);
    }
}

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
        StartCoroutine("playCoroutine");
    }

    /// <summary>
    /// Music is turned down while the tutorial plays and the controls are hidden; both are restored
    /// when the video length has passed.
    /// </summary>
    IEnumerator playCoroutine()
    {
        Musica.Instance.setVol(0.03f);
        tutorial.Play();
        audioSource.Play();
        transform.Find("Control").gameObject.SetActive(false);
        yield return new WaitForSeconds(tutorial.duration);
        tutorial.Stop();
        audioSource.Stop();
        Musica.Instance.setVol(0.3f);
        transform.Find("Control").gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops playback early and restores what the coroutine would restore at the end, but the
    /// coroutine keeps waiting and runs its own ending too.
    /// </summary>
    public void parar()
    {
        tutorial.Stop();
        audioSource.Stop();
        Musica.Instance.setVol(0.3f);
        transform.Find("Control").gameObject.SetActive(true);
    }
}

/*
 * Fades a full-screen image out when a scene starts, and fades it back in before loading another
 * scene chosen by index from scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TransitionsController : MonoBehaviour
{

    public Image transition;
    public string[] scenes;
    public AudioSource audio;
    // Use this for initialization
    void Start()
    {
        transition.CrossFadeAlpha(0, 1, false);
    }


    public void FadeOut(int s)
    {
        transition.CrossFadeAlpha(1, 1, false);

        StartCoroutine(changeScene(scenes[s]));

    }



    IEnumerator changeScene(string scene)
    {
        // The wait matches the one-second fade in FadeOut, so the new scene loads once the screen
        // is covered; both use scaled time.
        yield return new WaitForSeconds(1);
        audio.Stop();
        SceneManager.LoadScene(scene);
    }


}

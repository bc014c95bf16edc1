/*
 * Shows the frame rate on this object's text component, sampled every 0.2 seconds by a coroutine
 * that loops for the object's lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FPSTextScript : MonoBehaviour
{
    private TMP_Text _fpsText;

    void Start()
    {
        _fpsText = GetComponent<TMP_Text>();
        StartCoroutine(FramesPerSecond());
    }

    IEnumerator FramesPerSecond()
    {
        while (true)
        {
            // Taken from the last frame alone; 0.016 s per frame gives 62, since the cast
            // truncates.
            int fps = (int)(1f / Time.deltaTime);
            DisplayFPS(fps);
            yield return new WaitForSeconds(.2f);
        }
    }

    void DisplayFPS(float fps)
    {
        _fpsText.text = string.Format("{0} FPS", fps);
    }
}

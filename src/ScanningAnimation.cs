/*
 * Makes the attached Text blink while the object is active. Each enable shows the text and starts
 * a coroutine loop that waits start seconds once, then repeats Blink, which waits delay seconds,
 * hides the text, waits delay seconds again and shows it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScanningAnimation : MonoBehaviour
{

    public float start, delay;
    private Text _text;

    // Use this for initialization
    void Start()
    {
        _text = GetComponent<Text>();

    }

    // Blinks while shown: after start seconds, the text turns off and on every delay seconds.
    void OnEnable()
    {
        // The text is shown first, so it becomes visible again even if it was hidden mid-blink
        // when the object was disabled.
        GetComponent<Text>().enabled = true;
        StartCoroutine(Blinking());
    }

    IEnumerator Blinking()
    {
        yield return new WaitForSeconds(start);
        while (true)
        {
            // Waiting for each Blink to finish keeps one full off and on cycle at a time.
            yield return StartCoroutine(Blink());
        }
    }

    void BlinkOn()
    {
        _text.enabled = true;
    }
    void BlinkOff()
    {
        _text.enabled = false;
    }

    IEnumerator Blink()
    {
        print(gameObject.name);
        yield return new WaitForSeconds(delay);
        print("False");
        _text.enabled = false;

        yield return new WaitForSeconds(delay);
        print("True");
        _text.enabled = true;

    }




}

/*
 * Pops a text label. The label starts empty at zero scale. Each PlayAnimation call sets the text
 * and restarts a coroutine that grows the label to full size, holds it for a second, then shrinks
 * it away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UITextScaleAnimation : MonoBehaviour {

    Text myText;
    Transform myTransform;

    void Awake () {
        myTransform = GetComponent<Transform>();
        myText = GetComponent<Text>();

        myText.text = string.Empty;

        myTransform.localScale = Vector3.zero;
    }

    public void PlayAnimation (string text)
    {
        Debug.Log("PlayAnimation " + text);
        myText.text = text;

        // Stopping the coroutine by name first cancels a running pop, so rapid calls restart from
        // zero instead of stacking.
        StopCoroutine("AnimationLoop");
        StartCoroutine("AnimationLoop");
    }

    IEnumerator AnimationLoop () {
        myTransform.localScale = Vector3.zero;

        float duration = 0.15f;
        float t0 = Time.time;

        float r = 0;
        do {
            // r passes 1 at about 0.15s; at 0.075s the scale is half, and Lerp clamps any
            // overshoot.
            r = (Time.time - t0) / duration;
            myTransform.localScale = Vector3.Lerp( Vector3.zero, Vector3.one,r );
            yield return null;
        } while (r < 1);

        yield return new WaitForSeconds(1f);

         t0 = Time.time;
         r = 0;
        do {
            r = (Time.time - t0) / duration;
            myTransform.localScale = Vector3.Lerp( Vector3.one, Vector3.zero, r);
            yield return null;
        } while (r < 1);

        myTransform.localScale = Vector3.zero;
    }
}

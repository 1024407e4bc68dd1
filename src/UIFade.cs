/*
 * Fades a black Image in or out through static calls that route to the first UIFade that woke.
 * Later instances never store an image. Fading is raised while a fade coroutine runs and cleared
 * when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour {

    public static bool Fading { get; private set; }

    Image _myImage;
    static UIFade _instance = null;

    void Awake() {
        if (_instance == null) {
            _myImage = GetComponent<Image>();
            _instance = this;
        }
    }

    public static void FadeFromBlack(float delay, float duration) {
        _instance.StartCoroutine(FadeLoop(false, duration, delay));
    }

    public static void FadeToBlack(float delay, float duration) {
        _instance.StartCoroutine(FadeLoop(true, duration, delay));
    }

    static IEnumerator FadeLoop(bool toBlack, float duration, float delay) {
        // The image snaps to the start alpha before the delay, so a fade from black shows solid
        // black while waiting.
        _instance._myImage.color = new Color(0, 0, 0, toBlack ? 0 : 1);
        Fading = true;
        yield return new WaitForSecondsRealtime(delay);
        float t0 = Time.time;

        float r = 0;
        do {
            // The delay uses real time but the ramp uses scaled Time.time. With duration 2, at
            // 0.5s r is 0.25.
            r = (Time.time - t0) / duration;
            _instance._myImage.color = new Color(0, 0, 0, toBlack ? r : 1 - r);
            yield return null;
        } while (r < 1);
        // r can pass 1 on the last frame, so the final alpha is set exactly here.
        _instance._myImage.color = new Color(0, 0, 0, toBlack ? 1 : 0);
        Fading = false;
    }
}

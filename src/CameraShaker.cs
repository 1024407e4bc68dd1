/*
 * Shakes the object by setting its local position to a random offset of up to amount on x and y
 * each frame for _duration seconds. The shake centres on the position recorded in Awake and ends
 * back there. Calling Shake again stops the running shake and starts a new one.
 */
using System.Collections;
using UnityEngine;

public class CameraShaker : MonoBehaviour {

    [SerializeField] float _duration = 0.2f;

    Vector3 _origin;

    void Awake () {
        _origin = transform.localPosition;
    }

    public void Shake (float amount) {
        StopCoroutine("ShakeLoop");
        StartCoroutine("ShakeLoop", amount);
    }

    IEnumerator ShakeLoop (float amount) {
        float t0 = Time.time;
        while (Time.time - t0 < _duration) {
            transform.localPosition = _origin + new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0);
            yield return null;
        }
        transform.localPosition = _origin;
    }
}

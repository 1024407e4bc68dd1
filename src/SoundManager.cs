/*
 * Plays a sound effect by loading the given clip into efxSource and then starting playback.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource efxSource;

    void Start()
    {
    }

    void Update()
    {
    }

    public void PlaySingle(AudioClip clip)
    {
        efxSource.clip = clip;
        efxSource.Play();
    }

}

/*
 * Makes a pickup fall slowly. When a trigger touches it, a Player-tagged object gets the power-up
 * animation, a sound and a small camera shake.
 */
using UnityEngine;

public class PickUp : MonoBehaviour
{
    public AudioClip fx_levelup;

  AudioSource myAudioSource;
  Rigidbody2D rb;

  Transform myTransform;

    // Use this for initialization
    void Start()
    {
      myAudioSource = GetComponent<AudioSource>();
      myTransform = GetComponent<Transform>();
      rb = GetComponent<Rigidbody2D>();

      rb.mass = 0.001f;
      rb.gravityScale = 0.1f;
      // Being kinematic, the pickup is not moved by physics; Update moves it instead.
      rb.isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The step is not scaled by time, so the fall speed follows the frame rate; at 60 fps the
        // pickup drops 0.6 units per second.
        myTransform.position = new Vector2(myTransform.position.x, myTransform.position.y-0.01f);
    }

    void OnTriggerEnter2D(Collider2D coll) {
      if(coll.gameObject.tag == "Player"){
        coll.gameObject.GetComponent<CharacterAnimator>().currentAnimation = CharacterAnimator.CharacterAnimation.Powerup;
        myAudioSource.clip = fx_levelup;
        // PlayClipAtPoint plays from its own temporary source, so the sound continues after this
        // object is destroyed.
        AudioSource.PlayClipAtPoint(myAudioSource.clip, myTransform.position);
        Camera.main.GetComponent<CameraShaker>().Shake(0.05f);
      }
      // Any trigger contact destroys the pickup, not only a Player.
      Destroy(gameObject) ;
    }

}

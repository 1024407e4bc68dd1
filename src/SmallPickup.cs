/*
 * Falls a fixed 0.01 units each frame as a kinematic body. When the player enters its trigger, it
 * plays the level-up clip and destroys itself.
 */
using UnityEngine;

public class SmallPickup : MonoBehaviour {

    // Use this for initialization
    public AudioClip fx_levelup;

    private AudioSource myAudioSource;
    private Rigidbody2D rb;

    private Transform myTransform;

    void Start () {
        myAudioSource = GetComponent<AudioSource>();
        myTransform = GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
        rb.mass = 0.001f;
        rb.gravityScale = 0.1f;
        rb.isKinematic = true;
    }
	
	// Update is called once per frame
	void Update () {
        myTransform.position = new Vector2(myTransform.position.x, myTransform.position.y - 0.01f);
	}

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            myAudioSource.clip = fx_levelup;
            // PlayClipAtPoint plays the clip from a temporary object, so the sound continues after
            // this object is destroyed.
            AudioSource.PlayClipAtPoint(myAudioSource.clip, myTransform.position);
            Destroy(this.gameObject);
        }
    }
}

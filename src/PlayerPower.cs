/*
 * Moves a player projectile right by 0.1 units each frame as a kinematic body, and removes it
 * after one second or when it touches an enemy.
 */
using UnityEngine;

public class PlayerPower : MonoBehaviour {

    private Rigidbody2D rigBody;
    public Sprite[] projectileSprites;


    // Use this for initialization

    float timeLeft = 1f;
    public AudioSource efxSource;
    void Start() {
        rigBody = GetComponent<Rigidbody2D>();
        efxSource = GetComponent<AudioSource>();
        rigBody.isKinematic = true;
    }

    // Update is called once per frame
    void Update() {
        // The lifetime is measured in seconds but the step per frame is fixed, so the range
        // travelled depends on frame rate.
        timeLeft -= Time.deltaTime;
        if (timeLeft<0) {
            Destroy(this);
            Destroy(gameObject);
        }
        transform.position = new Vector3(transform.position.x+0.1f, transform.position.y, 0);
    }


    void OnTriggerEnter2D(Collider2D coll) {


        if(coll.gameObject.tag == "enemy") {
            Destroy(this);
            Destroy(gameObject);
       }

    }
}

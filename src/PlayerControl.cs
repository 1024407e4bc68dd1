/*
 * Drives the player character: UI joystick button events set horizontal intent, jumping and
 * firing, and Update turns that intent plus the damage and fire timers into physics impulses and
 * an animation choice. LateUpdate then flips the sprite from the animation chosen and the movement
 * direction. Collisions and triggers feed back into shared state such as health, power, isGrounded
 * and the damaged timer. Input is acted on only while activated is true, which Activate and
 * Deactivate switch from outside. A coroutine started in Awake spawns pickups once per second
 * whenever the saved round is 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour {

    public float moveSpeed = 3f;
    public bool isGrounded = true;
    public int health = 100;
    float jumpForce = 50f;
    /// <summary>
    /// Backing field for won; changes go through the setter so the Win animation is started on the
    /// transition.
    /// </summary>
    bool m_won;

    private Transform myTransform;
    public bool won {
        set {
            // The Win animation starts only when the value changes to true; setting true twice or
            // setting false leaves the animator alone.
            if (m_won != value) {
                m_won = value;
                if (m_won) {
                    myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Win;
                }
            }
        }
        get {
            return m_won;
        }
    }

    CharacterAnimator myCharacterAnimator;
    Rigidbody2D rigBody;

    private float m_velX;
    public float velX {
        get {
            return m_velX;
        }
        set {
            m_velX = value;
        }
    }

    public int power = 0;
    public bool activated = false;
    public bool charging = false;

    public AudioClip fx_jump;
    public AudioClip fx_coin;
    [SerializeField] AudioClip[] fx_damage;
    public AudioClip fx_ground;
    public AudioClip fx_footstep;
    public AudioClip bgm;

    public AudioSource efxSource;

    [SerializeField] SpawnerPlayerPower spawner;
    [SerializeField] SpawnerPickUpPlayer pickup_spawner;

    public GameObject powerSpawner;
    public GameObject pickupSpawner;

    SpawnerPlayerPower powerSpawnerController;
    SpawnerPickUpPlayer pickupSpawnerController;

    /// <summary>
    /// Seconds left in hit-stun; while above zero the player cannot move or jump, and the Damage
    /// animation takes priority over every other one.
    /// </summary>
    float damaged = 0;
    /// <summary>
    /// Seconds left after a shot; while above zero it blocks movement and jumping and selects the
    /// fire animations.
    /// </summary>
    float fireCooldown = 0;

    float cry = 0;

    void Awake() {
        myCharacterAnimator = GetComponent<CharacterAnimator>();
        myTransform = GetComponent<Transform>();

        // Started in Awake, so the pickup loop runs from the first frame whether or not the player
        // is activated.
        StartCoroutine("SpawnPickups");
    }

    void Start () {
        rigBody = GetComponent<Rigidbody2D>();
        efxSource = GetComponent<AudioSource>();
    }

	void OnEnable() {
        // Paired with the unsubscribes in OnDisable, so a disabled player stops receiving button
        // events.
        UIJoystickButton.ButtonDownEvent += UIJoystickButton_ButtonDownEvent;
        UIJoystickButton.ButtonUpEvent += UIJoystickButton_ButtonUpEvent;
    }

    void OnDisable() {
        UIJoystickButton.ButtonDownEvent -= UIJoystickButton_ButtonDownEvent;
        UIJoystickButton.ButtonUpEvent -= UIJoystickButton_ButtonUpEvent;
    }

    void UIJoystickButton_ButtonDownEvent(UIJoystickButton button) {
        if (activated) {
            if (button.buttonName == "Left") {
                velX = -1f;
            }
            if (button.buttonName == "Right") {
                velX = 1f;
            }
            if (button.buttonName == "Jump") {
                // A jump needs ground contact and expired damage and fire timers. isGrounded stays
                // false until a floor or obstacle collision sets it back, so pressing Jump again
                // in mid-air does nothing.
                if (isGrounded && damaged <= 0 && fireCooldown <= 0) {
                    isGrounded = false;

                    rigBody.AddForce(transform.up * jumpForce, ForceMode2D.Impulse);

                    this.efxSource.clip = fx_jump;
                    this.efxSource.Play();
                }
            }
            if (button.buttonName == "Fire") {
                if (fireCooldown <= 0) {
                    // In round 1 firing only starts the cooldown, which shows FireFail, with no
                    // projectile and no power cost. Otherwise each shot costs 5 power; one coin
                    // gives 10, which is enough for two shots.
                    if (GameManager.round == 1) {
                        fireCooldown = 0.2f;
                    } else if (power > 0) {
                        power = power - 5;
                        fireCooldown = 0.2f;
                        spawner.MakeThingToSpawn();
                    }
                }
            }
        }
    }

    void UIJoystickButton_ButtonUpEvent(UIJoystickButton button) {
        if (activated) {
            // Releasing either direction stops movement, even if the other direction button is
            // still held.
            if (button.buttonName == "Left" || button.buttonName == "Right") {
                velX = 0f;
            }
        }
    }

    public void Activate() {
        activated = true;
    }

    public void Deactivate() {
        activated = false;
    }

    void Update () {
        if (activated) {
            // The timers tick down only while activated, so a deactivated player keeps any
            // remaining stun or cooldown.
            if (damaged > 0) {
                damaged -= Time.deltaTime;
            }
            if (fireCooldown > 0) {
                fireCooldown -= Time.deltaTime;
            }
            if (cry > 0) {
                cry -= Time.deltaTime;
            }


            int animationMod = (int)(Time.realtimeSinceStartup * 3) % 2;
            int megaboyAnimationMod = Mathf.Abs(animationMod);
            if (GameManager.round == 1) {
                megaboyAnimationMod += 19;
            }

            //Avanzar
            if (damaged <= 0 && fireCooldown <= 0) {
                // The impulse is scaled by frame time. At 60 fps deltaTime is about 0.0167, so a
                // velX of 1 adds about 2.13 each frame.
                rigBody.AddForce(new Vector2(velX * (Time.deltaTime * 128), 0f), ForceMode2D.Impulse);
            }

            // Animation priority is damage, then airborne (rising or falling), then grounded fire,
            // then running, then idle. Airborne fire shows the fire variant only in round 2 and
            // FireFail otherwise.
            if (damaged > 0) {
                myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Damage;
            } else if(!isGrounded){
                if (rigBody.velocity.y > 0) {
                    if (fireCooldown > 0) {
                        if (GameManager.round == 2) {
                            myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.JumpUpFire;
                        } else {
                            myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.FireFail;
                        }
                    } else {
                        myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.JumpUp;
                    }
                } else {
                    if (fireCooldown > 0) {
                        if (GameManager.round == 2) {
                            myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.JumpDownFire;
                        } else {
                            myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.FireFail;
                        }
                    } else {
                        myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.JumpDown;
                    }
                }
            } else if (fireCooldown > 0) {
                if (GameManager.round == 1) {
                    myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.FireFail;
                } else if (GameManager.round == 2) {
                    myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Fire;
                }
            } else if (velX != 0) {
                myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Run;
            } else {
                if (GameManager.round == 1) {
                    myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.IdleCrying;
                } else if (GameManager.round == 2) {
                    myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Idle;
                }
            }

            // Keeps the player inside a local x range of -1.2 to 1; z is also reset to 0.
            if (transform.localPosition.x > 1f) {
                transform.localPosition = new Vector3(1f, transform.localPosition.y, 0f);
            } else if (transform.localPosition.x < -1.2f) {
                transform.localPosition = new Vector3(-1.2f, transform.localPosition.y, 0f);
            }
        } else {//Not activated
            // While deactivated, horizontal intent is cleared, and a player with no health left
            // shows Lose, unflipped.
            velX = 0f;
            if (health <= 0) {
                myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Lose;
                myTransform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Runs after Update, so facing follows the animation chosen this frame. Fire animations always
    /// face unflipped; otherwise the sign of velX sets the x scale, and with velX at 0 the last
    /// facing is kept.
    /// </summary>
    void LateUpdate () {
        if (myCharacterAnimator.currentAnimation == CharacterAnimator.CharacterAnimation.Fire
        || myCharacterAnimator.currentAnimation == CharacterAnimator.CharacterAnimation.FireFail
        || myCharacterAnimator.currentAnimation == CharacterAnimator.CharacterAnimation.RunFire
        || myCharacterAnimator.currentAnimation == CharacterAnimator.CharacterAnimation.JumpUpFire
        || myCharacterAnimator.currentAnimation == CharacterAnimator.CharacterAnimation.JumpDownFire
        ) {
            myTransform.localScale = new Vector3(1f, 1f, 1f);
        } else {
            if (velX > 0) {
                myTransform.localScale = new Vector3(1f, 1f, 1f);
            } else if (velX < 0) {
                myTransform.localScale = new Vector3(-1f, 1f, 1f);
            }
        }
    }

    IEnumerator ResetColor () {
        yield return new WaitForSeconds(0.2f);
        myCharacterAnimator.Flash(Color.white);
    }

    IEnumerator SpawnPickups () {
        while (true) {
            yield return new WaitForSeconds(1f);

            // Reads the round from PlayerPrefs rather than GameManager, and checks it every second
            // for the life of the object.
            if (PlayerPrefs.GetInt("round")==2) {
                pickup_spawner.MakeThingToSpawn();
            }
        }
    }

    IEnumerator MeleeAttack () {
        // Hit-stun here is 0.5 s against 0.2 s for projectiles, and the knockback always pushes
        // left, whichever side the enemy touched.
        yield return new WaitForSeconds(0.05f);
        health -= 10;

        damaged = 0.5f;
        rigBody.AddForce (Vector2.left * 10f, ForceMode2D.Impulse);

        myCharacterAnimator.Flash(Color.red);
    }

    void OnCollisionEnter2D (Collision2D coll)
    {
        // Only an entire missile does damage; marking it broken at once stops the same missile
        // from counting again.
        if (coll.gameObject.tag == "projectile"
            && coll.gameObject.GetComponent<EnemyMisilBehavior>().state == EnemyMisilBehavior.State.entire)
        {
            coll.gameObject.GetComponent<EnemyMisilBehavior>().state = EnemyMisilBehavior.State.broken;
            health -= 10;

            damaged = 0.2f;

            Debug.Log("player health: " + health);

			// Random.Range with ints excludes the upper bound, so any clip in fx_damage can be
			// picked.
			this.efxSource.clip = fx_damage[Random.Range(0, fx_damage.Length)];
			this.efxSource.Play();

            myCharacterAnimator.Flash(Color.red);
        }

        if (coll.gameObject.tag == "floor" || coll.gameObject.tag == "Obstacles") {
            isGrounded = true;

			this.efxSource.clip = fx_ground;
			this.efxSource.Play();
        }

        if(coll.gameObject.tag == "enemy") {
            StartCoroutine(MeleeAttack());
        }

        if (coll.gameObject.tag == "powerup") {
            myCharacterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Powerup;

            // Removes every object tagged powerup in the scene, not only the one touched.
            GameObject[] powerupsObjects = GameObject.FindGameObjectsWithTag("powerup");
            for (int i = 0; i < powerupsObjects.Length; i++) {
                Destroy(powerupsObjects[i]);
            }

            this.efxSource.Play();
        }
    }

    void OnTriggerEnter2D(Collider2D coll) {
        if(coll.gameObject.tag == "coin") {
            // Each coin adds 10 power, enough for two shots outside round 1.
            power += 10;
            Debug.Log ("coin" );

			this.efxSource.clip = fx_coin;
			this.efxSource.Play();
        }

    }
}

/*
 * Keeps a single persistent holder for the four on-screen joystick buttons, exposes them through
 * static properties, and destroys any later copy. Each frame it mirrors the Jump and Fire1 buttons
 * and the horizontal axis onto those buttons' pressed state, so keyboard or gamepad input raises
 * the same button events as touch. SetActiveAllButtons shows or hides all four buttons at once.
 * Every static member reads through instance, so it needs the holder to exist.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIJoystick : MonoBehaviour {

    static UIJoystick instance;

    public static UIJoystickButton fireButton {
        get {
            return instance.m_fireButton;
        }
        set {
            instance.m_fireButton = value;
        }
    }
    public static UIJoystickButton jumpButton {
        get {
            return instance.m_jumpButton;
        }
        set {
            instance.m_jumpButton = value;
        }
    }
    public static UIJoystickButton rightButton {
        get {
            return instance.m_rightButton;
        }
        set {
            instance.m_rightButton = value;
        }
    }
    public static UIJoystickButton leftButton {
        get {
            return instance.m_leftButton;
        }
        set {
            instance.m_leftButton = value;
        }
    }

    [SerializeField]
    UIJoystickButton m_leftButton;
    [SerializeField]
    UIJoystickButton m_rightButton;
    [SerializeField]
    UIJoystickButton m_jumpButton;
    [SerializeField]
    UIJoystickButton m_fireButton;

    void Awake() {
        if (instance == null) {
            instance = this;
            // The holder survives scene loads, so each scene that calls SetActiveAllButtons
            // reaches the same buttons.
            DontDestroyOnLoad(instance);
        } else {
            Destroy(this.gameObject);
        }
    }

    void Update() {
        if (Input.GetButtonDown("Jump")) {
            jumpButton.pressed = true;
        } else if (Input.GetButtonUp("Jump")) {
            jumpButton.pressed = false;
        }

        if (Input.GetButtonDown("Fire1")) {
            fireButton.pressed = true;
        } else if (Input.GetButtonUp("Fire1")) {
            fireButton.pressed = false;
        }

        // This acts only when the raw axis changed since the last frame, so touch presses are not
        // overwritten every frame while the axis is idle.
        if (lastHorizontal != Input.GetAxisRaw("Horizontal")) {
            float horizontal = Input.GetAxisRaw("Horizontal");

            // A dead zone of 0.5 applies: -0.3 releases both buttons, and -0.7 presses left and
            // releases right.
            if (Mathf.Abs(horizontal) < 0.5f) {
                leftButton.pressed = false;
                rightButton.pressed = false;
            } else if(horizontal <= -0.5f) {
                leftButton.pressed = true;
                rightButton.pressed = false;
            } else if (horizontal >= 0.5f) {
                leftButton.pressed = false;
                rightButton.pressed = true;
            }
        }

        lastHorizontal = Input.GetAxisRaw("Horizontal");
    }

    float lastHorizontal = 0f;


    public static void SetActiveAllButtons(bool active){
        leftButton.active = active;
        rightButton.active = active;
        jumpButton.active = active;
        fireButton.active = active;
    }

}

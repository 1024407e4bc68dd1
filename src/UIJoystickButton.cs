/*
 * A touchable on-screen button whose pressed state swaps its sprite and raises static down and up
 * events that any listener can subscribe to. Pointer down and up change the state only while the
 * button is active. Deactivating the button releases it and hides its image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIJoystickButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{

    [SerializeField]
    Sprite unpressedSprite;
    [SerializeField]
    Sprite pressedSprite;

    public string buttonName;

    bool m_pressed = false;
    public bool pressed {
        get {
            return m_pressed;
        } set {
            // Only a real change swaps the sprite and fires an event, so setting the same value
            // again does nothing.
            if(value != m_pressed) {
                m_pressed = value;

                //Actions
                if (imageToChange) {
                    imageToChange.sprite = m_pressed ? pressedSprite : unpressedSprite;
                }

                if (m_pressed) {
                    ButtonDown(this);
                } else {
                    ButtonUp(this);
                }
            }
        }
    }

    public delegate void ButtonDownDelegate(UIJoystickButton button);
    public static event ButtonDownDelegate ButtonDownEvent;

    /// <summary>
    /// The events are static and shared by every button, so a handler receives every button's
    /// presses and must tell them apart by the argument.
    /// </summary>
    public static void ButtonDown(UIJoystickButton button) {
        if (ButtonDownEvent != null) {
            ButtonDownEvent(button);
        }
    }

    public delegate void ButtonUpDelegate(UIJoystickButton button);
    public static event ButtonUpDelegate ButtonUpEvent;

    public static void ButtonUp(UIJoystickButton button) {
        if (ButtonUpEvent != null) {
            ButtonUpEvent(button);
        }
    }


    [SerializeField] Image imageToChange;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        if (active) {

            pressed = true;
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        if (active) {

            pressed = false;
        }
    }

    bool m_active = true;
    public bool active {
        get {
            return m_active;
        } set {
            m_active= value;

            // Both branches release the button first, so toggling active while it is held raises
            // ButtonUp and does not leave it pressed.
            if (m_active) {
                pressed = false;
                imageToChange.enabled=true;
            } else {
                pressed = false;
                imageToChange.enabled = false;
            }
        }
    }
}

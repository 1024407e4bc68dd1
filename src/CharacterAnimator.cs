/*
 * Shows one character sprite on the object's Image, SpriteRenderer or both. The sprite is reloaded
 * from Resources when the character ID or animation changes, and Flash tints both for _flashTime
 * before going back to white.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CharacterAnimator : MonoBehaviour {

    public enum CharacterAnimation { Idle, IdleCrying, Run, RunFire, JumpUp, JumpDown, JumpUpFire, JumpDownFire, Fire, FireFail, Damage, Powerup, Win, Lose };

    int m_currentCharacterID;
    public int currentCharacterID {
        get {
            return m_currentCharacterID;
        }
        set {
            // Setting the same value again does not reload the sprite.
            if (m_currentCharacterID != value) {
                m_currentCharacterID = value;
                UpdateSprite();
            }
        }
    }

    CharacterAnimation m_currentAnimation;
    public CharacterAnimation currentAnimation {
        get {
            return m_currentAnimation;
        }
        set {
            if (m_currentAnimation != value) {
                m_currentAnimation = value;
                UpdateSprite();
            }
        }
    }

    [SerializeField] float _flashTime = 0.1f;

    Image _myImage;
    SpriteRenderer _spriteRenderer;

    void Awake () {
        // Both components are looked up only here, so ones added after Awake are not used.
        _myImage = GetComponent<Image>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateSprite();
    }

    void UpdateSprite () {
        // Character 2 in Run loads characters/kid_2_Run, using the enum member's name.
        Sprite sprite = Resources.Load<Sprite>("characters/kid_" + m_currentCharacterID + "_" + m_currentAnimation);

        if (_myImage != null) {
            _myImage.sprite = sprite;
        }

        if (_spriteRenderer != null) {
            _spriteRenderer.sprite = sprite;
        }
    }

    public void Flash (Color color) {
        // A new flash stops the running one, so its timer starts over.
        StopCoroutine("FlashLoop");
        StartCoroutine("FlashLoop", color);
    }

    IEnumerator FlashLoop (Color color) {
        SetColor(color);
        yield return new WaitForSeconds(_flashTime);
        SetColor(Color.white);
    }

    void SetColor (Color color) {
        if (_myImage != null) {
            _myImage.color = color;
        }

        if (_spriteRenderer != null) {
            _spriteRenderer.color = color;
        }
    }
}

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

    void Awake () {
        UpdateSprite();
    }

    void UpdateSprite () {
        Sprite sprite = Resources.Load<Sprite>("characters/kid_" + m_currentCharacterID + "_" + m_currentAnimation);

        if (GetComponent<Image>() != null) {
            GetComponent<Image>().sprite = sprite;
        }

        if (GetComponent<SpriteRenderer>() != null) {
            GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }

    public void Flash (Color color) {
        StopCoroutine("FlashLoop");
        StartCoroutine("FlashLoop", color);
    }

    IEnumerator FlashLoop (Color color) {
        SetColor(color);
        yield return new WaitForSeconds(_flashTime);
        SetColor(Color.white);
    }

    void SetColor (Color color) {
        if (GetComponent<Image>() != null) {
            GetComponent<Image>().color = color;
        }

        if (GetComponent<SpriteRenderer>() != null) {
            GetComponent<SpriteRenderer>().color = color;
        }
    }
}

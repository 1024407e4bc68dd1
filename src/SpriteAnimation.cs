/*
 * Cycles through serialized sprite frames on a fixed timer and writes each frame to the Image or
 * SpriteRenderer on the same object, whichever is present.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour {

    Image _myImage;
    SpriteRenderer _spriteRenderer;

    [SerializeField] Sprite[] _frames;
    int _counter;
    [SerializeField] float _interFrameTime = 0.1f;

    void Awake () {
        _myImage = GetComponent<Image>();
        _spriteRenderer = GetComponent<SpriteRenderer>();

        InvokeRepeating("AnimationLoop", _interFrameTime, _interFrameTime);
    }

    void AnimationLoop () {
        if (_myImage != null) {
            _myImage.sprite = _frames[_counter];
        }

        if (_spriteRenderer != null) {
            _spriteRenderer.sprite = _frames[_counter];
        }


        
        // The index wraps after the last frame, so with 4 frames it runs 0,1,2,3,0.
        _counter = (_counter+1) % _frames.Length;
    }

}

/*
 * Plays a slide show from static lists that must be filled before the scene starts. Each click or
 * key press shows the next slide, and after the last slide it loads nextScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CutSceneController : MonoBehaviour {

    public static List<Sprite> storySprites;
    public static List<string> storyTexts;
    public static string nextScene;

    [SerializeField] Image _storyImage;
    [SerializeField] Text _storyText;

    int _current;
    bool _exit;

    void Start () {
        ShowSlide(0);
    }

    void Update () {
        if (Input.GetMouseButtonDown(0) || Input.anyKeyDown) {
            // storySprites needs at least one entry, and storyTexts at least as many as
            // storySprites.
            if (_current + 1 < storySprites.Count) {
                ShowSlide(_current + 1);
            } else if (!_exit) {
                // _exit keeps later presses from loading the scene again.
                _exit = true;
                SceneManager.LoadScene(nextScene);
            }
        }
    }

    void ShowSlide (int slide) {
        _current = slide;
        _storyImage.sprite = storySprites[slide];
        _storyText.text = storyTexts[slide];
    }
}

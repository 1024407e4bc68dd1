/*
 * Runs the title screen. It hides the on-screen joystick and blinks the press-start text once a
 * two-second wait has passed. The first click or key press after one second plays a sound, and the
 * character select scene loads a second later. _exit stops the exit sequence from starting twice
 * and keeps the prompt hidden once it has begun.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleSceneController : MonoBehaviour {

    public Text pressStart;
    public Text versionText;
    public Text copyRightText;
    public Image logo;

    public Canvas UICanvas;
    private bool _exit;

    [SerializeField] AudioSource _efxSource;

	// Use this for initialization
    void Awake() {
        UIJoystick.SetActiveAllButtons(false);
    }

	void Start () {
        _animationMod = 0;
        _timeLeft = 2f;
        _exit = false;
        var textAsset = (TextAsset)Resources.Load("build_n", typeof(TextAsset));

    }
	
	int _animationMod = 0;
    float _timeLeft = 2f;

	// Update is called once per frame
    void Update() {

        if (_timeLeft >0) {
            _timeLeft -=Time.deltaTime;
        }
        // Seconds since load are multiplied by 4, truncated and taken mod 2, which toggles every
        // quarter second: 0.3s gives 1 (hidden) and 0.6s gives 0 (shown).
        _animationMod = (int)(Time.timeSinceLevelLoad * 4) % 2;
        if (_animationMod == 0 && _timeLeft<0 && !_exit) {
            pressStart.enabled = true;
        } else {
            pressStart.enabled = false;
        }

        if (Input.GetMouseButtonDown(0) ||  Input.anyKeyDown) {
            if (!_exit
            && Time.timeSinceLevelLoad>1f) {
                pressStart.GetComponent<CanvasRenderer>().SetAlpha(0f);
                pressStart.enabled = false;
                _exit = true;
                _efxSource.Play();
                Invoke("GoSelectChar", 1f);
            }
        }
    }

    void GoSelectChar() {
        // The round counter is reset to 1 before character select opens.
        PlayerPrefs.SetInt("round", 1);
        SceneManager.LoadScene("kidSelectScene");
    }
}

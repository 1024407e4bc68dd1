/*
 * Drives the character select screen. Left and Right joystick events move a selected index that
 * wraps around GameManager.totalChars. Each move runs SelectKid, which stores the index in
 * PlayerPrefs under "kid" and updates the portraits, name, backgrounds and preview animator. Jump
 * or Fire locks further input and, one second later, fills CutSceneController's static sprite and
 * text lists for the chosen kid. It then points that controller at versusScene and loads cutScene.
 * The joystick handler is subscribed in OnEnable and removed in OnDisable, so no events arrive
 * while the object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class KidSelectSceneController : MonoBehaviour
{

    public int cell;

    public bool changed;

    public float max_cooldown = 0.1f;
    public float cooldown;

    public bool starting;

    [SerializeField]
    private Image[] portraits;

    [SerializeField]
    private Image characterName;

    [SerializeField]
    private Image[] bgImages; 

    [SerializeField]
    private AudioSource fxAudioSource;

    [SerializeField]
    private AudioSource bgm;

    [SerializeField]
    private AudioClip fx_select;

    private AudioClip fx_move;

    private bool exit;

    [SerializeField]
    private CharacterAnimator previewCharacterAnimator;

    // Use this for initialization
    void Start()
    {
        // Restores normal time scale, which the one-second Invoke of GoCutScene depends on,
        // because Invoke runs on scaled time.
        Time.timeScale = 1;

        // This clip is not serialized, so it is loaded by name from Resources.
        fx_move = Resources.Load<AudioClip>("sfx_menu_move4");

        UIJoystick.SetActiveAllButtons(true);

        // Matches cell's default of 0, so the first Left or Right press moves from the highlighted
        // kid.
        SelectKid(0);

    }
    void SelectKid(int kid_id)
    {
        fxAudioSource.PlayOneShot(fx_move);

        PlayerPrefs.SetInt("kid", kid_id);
        cooldown = max_cooldown;


        for (int i = 0; i < GameManager.totalChars; i++)
        {
            if (i == kid_id)
            {
                // Sprite paths are built from the index; for example, kid 2 selected loads
                // "selection/kid_2_selection_on".
                portraits[i].sprite = Resources.Load<Sprite>("selection/kid_" + i + "_selection_on");
                // The selected portrait sits at y 60 and the others at y 70, and each one keeps
                // its own x.
                portraits[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(portraits[i].GetComponent<RectTransform>().anchoredPosition.x, 60);
                characterName.sprite = Resources.Load<Sprite>("selection/kid_" + i + "_selection_name");
                characterName.SetNativeSize();

                // All background images get the same sprite for the selected kid.
                for (int j = 0; j < bgImages.Length; j++)
                {
                    bgImages[j].sprite = Resources.Load<Sprite>("selection/kid_" + i + "_selection_bg");
                }
            }
            else
            {
                portraits[i].sprite = Resources.Load<Sprite>("selection/kid_" + i + "_selection_off");
                portraits[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(portraits[i].GetComponent<RectTransform>().anchoredPosition.x, 70);
            }
        }

        Debug.Log(kid_id);

        previewCharacterAnimator.currentCharacterID = kid_id;
    }


    private void OnEnable()
    {
        UIJoystickButton.ButtonDownEvent += UIJoystickButton_ButtonDownEvent;
    }

    private void OnDisable()
    {
        UIJoystickButton.ButtonDownEvent -= UIJoystickButton_ButtonDownEvent;
    }

    private void UIJoystickButton_ButtonDownEvent(UIJoystickButton button)
    {
        // Once a choice is confirmed, exit ignores all later presses, so a repeated Fire cannot
        // schedule GoCutScene twice.
        if (!exit)
        {
            if (button.buttonName == "Left")
            {
                // Wraps backwards; with totalChars of 4, moving left from 0 gives 3.
                cell = (cell - 1) < 0 ? GameManager.totalChars - 1 : (cell - 1);
                SelectKid(cell);
            }
            else
            if (button.buttonName == "Right")
            {
                // Wraps forwards; with totalChars of 4, moving right from 3 gives (4) % 4 = 0.
                cell = (cell + 1) % GameManager.totalChars;
                SelectKid(cell);
            }

            if (button.buttonName == "Jump" || button.buttonName == "Fire")
            {
                fxAudioSource.PlayOneShot(fx_select);
                exit = true;

                Invoke("GoCutScene", 1f);
            }
        }
    }


    private void GoCutScene()
    {
        UIJoystick.SetActiveAllButtons(false);
        PlayerPrefs.SetInt("round", 1);

        // Fresh lists replace any earlier story, and the static fields keep the content across the
        // scene load.
        CutSceneController.storySprites = new List<Sprite>();
        // Adds two sprites; for kid 0 these are "kid_0_intro_1" and "kid_0_intro_2".
        for (int i = 1; i <= 2; i++)
        {
            CutSceneController.storySprites.Add(Resources.Load<Sprite>("kid_" + GameManager.kid + "_intro_" + i));
        }

        CutSceneController.storyTexts = new List<string>();

        // Each kid from 0 to 3 gets two texts that pair with the two sprites; for any other value
        // the text list stays empty.
        if(GameManager.kid == 0){
            CutSceneController.storyTexts.Add(("Timmy jugaba alegremente una noche de lunes." + "En ese mismo instante su padre Stanley apareció.").ToUpper());
            CutSceneController.storyTexts.Add("Stanley, ebrio y violento, volvía de un terrible día de trabajo. Decidió entonces, descargarse con su hijo.".ToUpper());

        }else if(GameManager.kid == 1){
            CutSceneController.storyTexts.Add("Kami estaba haciendo una disertación para todo su curso.".ToUpper());
          CutSceneController.storyTexts.Add("Pero al primer error, el profesor Floyd comenzó a burlarse de ella frente a todos.".ToUpper());
        }else if(GameManager.kid == 2){
            CutSceneController.storyTexts.Add("Jako jugaba a los superheroes en el supermercado.".ToUpper());
            CutSceneController.storyTexts.Add("Pero luego de tanto juego, su mamá perdió la paciencia.".ToUpper());
        }else if(GameManager.kid == 3){
            CutSceneController.storyTexts.Add("Sally estaba emocionada por mostrarle a su papá sus nuevos pasos de ballet.".ToUpper());
            CutSceneController.storyTexts.Add("Pero una vez más, el Sr. Swanson estaba demasiado ocupado para prestarle atención a su hija.".ToUpper());
        }

        // Tells the cut scene which scene to load after it finishes.
        CutSceneController.nextScene = "versusScene";

        SceneManager.LoadScene("cutScene");
    }


}

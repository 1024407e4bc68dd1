/*
 * Runs the screen shown after a loss, where the player may leave an email before round two. Awake
 * wires the three buttons and starts a countdown that ticks once a second. Choosing to add an
 * email hides the countdown, cancels it and shows the form. Send posts the address as JSON in a
 * coroutine and Later skips it. Either way the code then stores round 2 in PlayerPrefs and loads
 * fightScene. If the countdown runs out while Later is still enabled, the continue scene is loaded
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GetMailSceneController : MonoBehaviour
{

    [SerializeField]
    private CharacterAnimator _characterAnimator;

    [Header("Countdown")]
    [SerializeField]
    private GameObject _countdownContainer;
    [SerializeField]
    private Button _addMailButton;
    private GameObject countdownText;

    [Space(5)]
    [Header("Email")]

    [SerializeField]
    private GameObject _enterEmailContainer;
    private static List<Sprite>[] countdown_frames;

    [SerializeField]
    private Text _helpText;


    [SerializeField]
    private InputField _emailInputField;
    [SerializeField]
    private Button _sendButton;
    [SerializeField]
    private Button _laterButton;
    [SerializeField]
    private Text _sendingText;
    [SerializeField]
    private GameObject _formContainer;

    [SerializeField]
    private AudioClip _countdown;
    [SerializeField]
    private AudioClip _clickFX;
    private AudioSource _sfxAudioSource;

    /// <summary>
    /// Starts at 10, so CountdownLoop plays a tick for 9 down to 0 and acts on the first value
    /// below zero, about eleven seconds after Awake.
    /// </summary>
    private int _countDown = 10;

    private void Awake()
    {
        _addMailButton.onClick.AddListener(ShowEmailForm);
        _sendButton.onClick.AddListener(() =>
        {
            // Locking all three inputs stops a second click from starting another send. The
            // disabled Later button also keeps CountdownLoop from leaving the scene.
            _laterButton.interactable = false;
            _emailInputField.interactable = false;
            _sendButton.interactable = false;

            StartCoroutine("SendEmail");
            _sfxAudioSource.PlayOneShot(_clickFX);
        });
        _laterButton.onClick.AddListener(() =>
        {
            _laterButton.interactable = false;
            _emailInputField.interactable = false;
            _sendButton.interactable = false;

            Invoke("GoRound2", 1f);
            _sfxAudioSource.PlayOneShot(_clickFX);
        });

        // The first call comes one second after Awake and then one every second, until
        // ShowEmailForm cancels it.
        InvokeRepeating("CountdownLoop", 1, 1);

        _enterEmailContainer.SetActive(false);
        _countdownContainer.SetActive(true);

        // Builds the uppercased appeal text around the selected kid's display name from
        // GetKidName.
        _helpText.text = "Ayuda a que todos los niños sigan siendo niños.\r\n\r\nIngresa tus datos para ayudar a ".ToUpper() + GetKidName(GameManager.kid).ToUpper() + " " + "a ganar la batalla contra el maltrato infantil".ToUpper();
        // Created in Awake, so it exists before any button listener or CountdownLoop plays a sound
        // through it.
        _sfxAudioSource = gameObject.AddComponent<AudioSource>();  
    }


    IEnumerator SendEmail()
    {
        _sendingText.gameObject.SetActive(true);
        _formContainer.SetActive(false);

        var request = UnityWebRequest.Put("https://mail-store.example/emails.json", string.Format(@"{{""email"": ""{0}""}}", _emailInputField.text));
        // Put supplies an upload handler that holds the raw body, and changing the method
        // afterwards sends that same body as a POST.
        request.method = "POST";
        request.SetRequestHeader("Content-Type", "application/json; charset=utf-8");
        Debug.Log(System.Text.Encoding.UTF8.GetString(request.uploadHandler.data));

        yield return request.Send();

        // Errors and success are only logged; the thank-you and the move to round 2 below run in
        // both cases.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.downloadHandler.text);
        }
        else
        {
            Debug.Log("Form upload complete!");
        }

        _sendingText.text = "¡Gracias!".ToUpper();
        Invoke("GoRound2", 1f);
        _sfxAudioSource.PlayOneShot(_clickFX);
    }

    void GoRound2()
    {
        PlayerPrefs.SetInt("round", 2);
        SceneManager.LoadScene("fightScene");
    }

    private void Start()
    {
        _characterAnimator.currentCharacterID = GameManager.kid;
        _characterAnimator.currentAnimation = CharacterAnimator.CharacterAnimation.Lose;
        UIJoystick.SetActiveAllButtons(false);
    }


    /** Public Events **/
    public void ShowEmailForm()
    {
        _countdownContainer.SetActive(false);
        _enterEmailContainer.SetActive(true);

        // Stops the countdown so its timeout cannot leave the scene while the form is open.
        CancelInvoke("CountdownLoop");

        _sendingText.gameObject.SetActive(false);

        _emailInputField.Select();
        _emailInputField.ActivateInputField();
        _sfxAudioSource.PlayOneShot(_clickFX);
    }


    /** Helpers **/
    public static string GetKidName(int kid)
    {

        // Maps 0 to 3 to display names and uppercases all of them except index 2; any other value
        // yields an empty string.
        if (kid == 0)
        {
            return "timmy".ToUpper();
        }
        else
        {
            if (kid == 1)
            {
                return "kami lee".ToUpper();

            }
            else
            {
                if (kid == 2)
                {
                    return "capt.jako";
                }
                else
                {
                    if (kid == 3)
                    {
                        return "sally swan".ToUpper();
                    }
                    else
                    {
                        return string.Empty.ToUpper();
                    }

                }

            }

        }
    }



    void CountdownLoop()
    {
        _countDown--;
        if (_countDown < 0)
        {
            // Leaves only while Later is still enabled, that is, while the player has pressed
            // neither Send nor Later.
            if (_laterButton.interactable)
            {
                SceneManager.LoadScene("continueScene");
                Invoke("GoContinueScene", 4f);
            }
        }
        else
        {
            _sfxAudioSource.PlayOneShot(_countdown);
        }
    }

    private void GoContinueScene()
    {
        SceneManager.LoadScene("continueScene");
    }

  }

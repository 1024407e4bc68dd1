/*
 * Shows the versus screen for the chosen kid. It loads portrait, info and background sprites from
 * Resources by names built from GameManager.kid, then loads the fight scene after three seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VersusSceneManagerController : MonoBehaviour {

    [SerializeField] Image kidPortrait;
    [SerializeField] Image enemyPortrait;
    [SerializeField] Image vsScreen;
    [SerializeField] Image[] bgImages;

	void Start () {
        UIJoystick.SetActiveAllButtons(false);

        kidPortrait.sprite = Resources.Load<Sprite>("vs/kid_" + GameManager.kid + "_vs");
        enemyPortrait.sprite = Resources.Load<Sprite>("vs/vs-enemy_" + GameManager.kid + "_portrait_0");
        vsScreen.sprite = Resources.Load<Sprite>("vs/kid_" + GameManager.kid + "_vs_info");
        // The Image is resized to the pixel dimensions of the newly loaded sprite.
        vsScreen.SetNativeSize();
        for (int i = 0; i < bgImages.Length; i++) {
            bgImages[i].sprite = Resources.Load<Sprite>("selection/kid_" + GameManager.kid + "_selection_bg");
        }

        Invoke("NextScene", 3f);
	}
	
    void NextScene() {
        SceneManager.LoadScene("fightScene");
    }
}

/*
 * Runs one fight round: it reads the chosen character index and the round number from PlayerPrefs,
 * sets up the stage, the name sprites and the announcements, and then a coroutine plays the round
 * and fight banners before it activates both fighters. Each frame, Update copies the fighters'
 * health and the player's power into fill bars. When either health reaches zero during the fight,
 * it stops both fighters, clears coins and projectiles, shows a banner and raises the exit flag.
 * On later frames that flag picks the next scene from the round and the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class GameManager : MonoBehaviour
{
    public static int totalChars = 4;

    /// <summary>
    /// Writes 0 first if no value is stored, so the first run uses character 0. The value indexes
    /// the platforms, the name sprite arrays and the stage and outro resource names.
    /// </summary>
    public static int kid{
        get
        {
            if (!PlayerPrefs.HasKey("kid")) PlayerPrefs.SetInt("kid", 0);
            return PlayerPrefs.GetInt("kid");
        }
    }

    /// <summary>
    /// Defaults to 1 and is stored the same way. Update and the music pitch only test for 1, so any
    /// other value takes their round-two path, while the intro banner and the coin spawn test for
    /// exactly 2.
    /// </summary>
    public static int round {
        get
        {
            if (!PlayerPrefs.HasKey("round")) PlayerPrefs.SetInt("round", 1);
            return PlayerPrefs.GetInt("round");
        }
    }

    /// <summary>
    /// The intro coroutine moves the state from waiting to fighting, and Update moves it to ended.
    /// The end checks run only while fighting, so each round ends once.
    /// </summary>
    public enum GameState { waiting, fighting, ended };

    public GameState currentState;

#region UI
    [SerializeField]
    private CharacterAnimator characterAnimator;

    public Image playerHealthBar,enemyHealthBar,playerPowerBar,outlinePlayerPower, round_text_up, round_text_hp, player_name_png, enemy_name_png;
    public Sprite[] round_text_up_sprites, round_text_hp_sprites, player_name_png_sprites, enemy_name_png_sprites, announcement_sprites;
    public GameObject background;
    public GameObject player, enemy;
    public GameObject SpawnerPlayersPower;
    public Text roundText;
    public Image announcementImage;
    public Text txt_kid_name, txt_enemy_name;

#endregion

#region BATTLE STATE
    private PlayerControl playerControl;
    private EnemyControl enemyControl;

      public GameObject[] platforms;
      private Color backgroundFade;
#endregion

#region INITIALIZE BATTLE
    [SerializeField]
    private AudioClip round1,round2,fight;
    [SerializeField]
    private AudioSource fxAudioSource;
    [SerializeField]
    private AudioSource bgMusicAudioSource;
    /// <summary>
    /// Raised on the frame the fight ends and cleared once a scene change is queued, so each Invoke
    /// is scheduled only once.
    /// </summary>
    private bool exit;
    [SerializeField]
    private Text roundHP;
    [SerializeField]
    private GameObject prefabCoin;
#endregion

    void Start()
    {
        characterAnimator.currentCharacterID = kid; 

        round_text_hp.sprite = round_text_up_sprites[0];
        round_text_hp.sprite = round_text_up_sprites[1];
        player_name_png.sprite = player_name_png_sprites[2];
        enemy_name_png.sprite = enemy_name_png_sprites[2];

        UIJoystick.SetActiveAllButtons(true);

        //Delete the rest of pj
        for (int i = 0; i < platforms.Length; i++)
        {
          // Only the platform whose index equals kid stays active, so the array needs one entry
          // for each character index.
          if (i == kid) platforms[i].SetActive(true);
          else platforms[i].SetActive(false);

        }

        // In round one the power bar and its outline stay hidden.
        if (PlayerPrefs.GetInt("round") == 1)
        {
          outlinePlayerPower.enabled = false;
          playerPowerBar.enabled = false;
        }

        announcementImage.enabled = false;

        player_name_png.sprite = player_name_png_sprites[kid];
        enemy_name_png.sprite = enemy_name_png_sprites[kid];
        // Round n picks sprite n-1; for example, round 2 uses index 1.
        round_text_hp.sprite = round_text_up_sprites[PlayerPrefs.GetInt("round") - 1];
        // The stage is loaded from Resources by name; for example, kid 2 loads "2_stage".
        background.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(kid+"_stage");
        /* Start Battle */
        Time.timeScale = 1;

        playerControl = player.GetComponent<PlayerControl>();
        // The player stays inactive during the intro banners; StartingFightUIAnimations activates
        // it.
        playerControl.Deactivate();
        enemyControl = enemy.GetComponent<EnemyControl>();

        // In round two the background music plays 1.2 times faster.
        bgMusicAudioSource.pitch = (round == 1) ? 1 : 1.2f;
        StartCoroutine(StartingFightUIAnimations());
        //Si es round 2, instanciar una moeda para el player
        if (round == 2) Instantiate(prefabCoin, new Vector3(player.transform.position.x, 1.14f, player.transform.position.z), Quaternion.identity);
        UIFade.FadeFromBlack(0, 1.5f);
      }

      /// <summary>
      /// In round one, banner 0 shows at once; in round two, the coroutine first waits 5.5 s and
      /// then shows banner 1. After 1.3 s it shows banner 4 with the fight sound, and 1 s later it
      /// hides it and starts the fight. The fight therefore begins about 2.3 s after Start in round
      /// one and about 7.8 s after it in round two.
      /// </summary>
      IEnumerator StartingFightUIAnimations()
      {
          if(round == 2){
              yield return new WaitForSeconds(5.5f);
              announcementImage.sprite = announcement_sprites[1];
          }else{
              announcementImage.sprite = announcement_sprites[0];
          }

          announcementImage.enabled = true;
          fxAudioSource.PlayOneShot(round == 1 ? round1 : round2);

          yield return new WaitForSeconds(1.3f);
          announcementImage.sprite = announcement_sprites[4];

          fxAudioSource.PlayOneShot(fight);

          yield return new WaitForSeconds(1f);

          announcementImage.enabled = false;

          currentState = GameState.fighting;
          playerControl.Activate();
          enemyControl.Activate();
      }

      /// <summary>
      /// Shows banner 2 one second after the call and hides it 8 s later.
      /// </summary>
      IEnumerator StartLoseUIAnimations()
      {

          yield return new WaitForSeconds(1f);

          announcementImage.enabled = true;
          announcementImage.sprite = announcement_sprites[2];


          yield return new WaitForSeconds(8f);

          announcementImage.enabled = false;
      }

      /// <summary>
      /// Uses the same timing as the lose banner, but shows banner 3.
      /// </summary>
      IEnumerator StartWinUIAnimations()
      {

          yield return new WaitForSeconds(1f);

          announcementImage.enabled = true;
          announcementImage.sprite = announcement_sprites[3];


          yield return new WaitForSeconds(8f);

          announcementImage.enabled = false;

      }

    /// <summary>
    /// Invoke calls this by its name string, so renaming it breaks the call in Update.
    /// </summary>
    private void GoGetMail(){

        SceneManager.LoadScene("getMailScene");

    }

    private void GoContinueScene()
    {
        SceneManager.LoadScene("continueScene");
    }


    /// <summary>
    /// Fills the static lists of CutSceneController before loading cutScene, so that scene can read
    /// them. It loads four outro sprites named from kid, for example kid_1_outro_1 to
    /// kid_1_outro_4, and four upper-cased texts per character. A kid outside 0 to 3 leaves the
    /// text list empty.
    /// </summary>
    private void GoCutScene(){

      CutSceneController.storySprites = new List<Sprite>();
      for (int i = 1; i <= 4; i++)
      {
        CutSceneController.storySprites.Add(Resources.Load<Sprite>("kid_" + kid + "_outro_" + i));
      }

      CutSceneController.storyTexts = new List<string>();

      if(kid == 0){
        CutSceneController.storyTexts.Add("Gracias a tu ayuda, se logró detener este escenario de violencia antes de que fuera muy tarde.\rCon la ayuda de las redes comunitarias del barrio de Timmy,\rFundación Aurora logró detener una serie de malos tratos.".ToUpper());
        CutSceneController.storyTexts.Add("Pudimos brindarle apoyo a Timmy y a miles de niños que son víctimas de violencia.".ToUpper());
        CutSceneController.storyTexts.Add("Y pudimos ayudar a personas como Stanley a ser mejores padres.\rCreemos fielmente que una crianza con ternura no sólo ayuda a los niños, sino también a los padres y a las madres.".ToUpper());
        CutSceneController.storyTexts.Add("Podemos convertir esta ficción en realidad.\rCon tu ayuda, no existen batallas imposibles.".ToUpper());
      }else if (kid == 1)
      {
        CutSceneController.storyTexts.Add("Fundación Aurora pudo llegar a los niños de la clase, quienes lograron reconocer que algo andaba mal.\rEntendieron que no es justo que, ni el profesor ni ninguna otra persona, trate mal a su compañera.".ToUpper());
        CutSceneController.storyTexts.Add("Los compañeros y compañeras de Kami le brindaron apoyo.\rGracias a los talleres que han recibido de Fundación Aurora,\rhan desarrollado su empatía y compasión por sus amigos.".ToUpper());
        CutSceneController.storyTexts.Add("Y pudimos ayudar a personas como Floyd a ser mejores profesores.\rNos importa mucho reconocer y cuidar las emociones y los impulsos\rnegativos de los adultos para no lastimarse ni lastimar a otros.".ToUpper());
        CutSceneController.storyTexts.Add("Podemos convertir esta ficción en realidad.\rCon tu ayuda, no existen batallas imposibles.".ToUpper());
      }else if (kid == 2)
      {
        CutSceneController.storyTexts.Add("Gracias a tu ayuda, Fundación Aurora pudo llegar a millones de personas que identificaron la situación de violencia e intervinieron a tiempo.".ToUpper());
        CutSceneController.storyTexts.Add("Brindando también apoyo a Jako.".ToUpper());
        CutSceneController.storyTexts.Add("Todo esto para ayudar a la madre de Jako a entender que gritarle a su hijo también es un acto de violencia.\rEn Fundación Aurora nos importa que cultiven una crianza tierna que les brinde\rherramientas para acompañarse y ser fuertes ante las adversidades.".ToUpper());
        CutSceneController.storyTexts.Add("Podemos convertir esta ficción en realidad.\rCon tu ayuda, no existen batallas imposibles.".ToUpper());
      }else if(kid == 3){
        CutSceneController.storyTexts.Add("Gracias a tu ayuda, Fundación Aurora pudo llegar a millones de adultos, entre ellos el Sr. Swanson.".ToUpper());
        CutSceneController.storyTexts.Add("Pudimos hacerle entender que ignorar a su hija también es un acto de violencia.\rLogramos compartirle que el tiempo que permanece muy ocupado en el celular es percibido por su hija como un acto de desinterés, lo que la hace sufrir en silencio.".ToUpper());
        CutSceneController.storyTexts.Add("Y lo pudimos ayudar a ser un mejor padre.\rPorque conocemos que cada equivocación es una oportunidad para cuidar tiernamente de los adultos y de los niños.".ToUpper());
        CutSceneController.storyTexts.Add("Podemos convertir esta ficción en realidad.\rCon tu ayuda, no existen batallas imposibles.".ToUpper());
      }

        // Tells the cut scene which scene to load when it ends.
        CutSceneController.nextScene = "congratsScene";

        SceneManager.LoadScene("cutScene");
    }


      void Update()
      {
            if (exit)
            {
                // After round one, the mail scene loads 8 s later, whatever the result.
                if (round == 1)
                {
                    Invoke("GoGetMail", 8);
                    StartCoroutine(StartLoseUIAnimations());
                    exit = false;
                }
                else
                {
                    // After a later round that is lost, this waits until UIFade reports no fade in
                    // progress, checking again each frame. It then hides the joystick buttons and
                    // schedules the continue scene for 4 s later.
                    if (playerControl.health <= 0)
                    {

                        if (!UIFade.Fading)
                        {
                            Debug.Log("Fading to continue scene");
                            UIJoystick.SetActiveAllButtons(false);
                            Invoke("GoContinueScene", 4f);
                            exit = false;
                        }

                    }
                    else
                    {
                        // After a later round that is won, the joystick buttons are hidden and the
                        // outro cut scene is scheduled for 4 s later.
                        UIJoystick.SetActiveAllButtons(false);
                        Invoke("GoCutScene", 4f);
                        exit = false;
                    }
                }
      }

      // Values are divided by 100 to fit the 0 to 1 fill range; for example, health 40 gives a
      // fill of 0.4.
      playerHealthBar.fillAmount = playerControl.health/100f;
      playerPowerBar.fillAmount = playerControl.power/100f;
      enemyHealthBar.fillAmount = enemyControl.health/100f;

      // If both healths reach zero on the same frame, the player's loss wins. The fighting check
      // lets only the first such frame end the round.
      if (playerControl.health <= 0 && currentState == GameState.fighting)
      {
        DestroyCoins();
        currentState = GameState.ended;
        playerControl.Deactivate();
        enemyControl.Deactivate();
        StartCoroutine(StartLoseUIAnimations());
        exit = true;

      } else if (enemyControl.health <= 0 && currentState == GameState.fighting)
      {
        DestroyCoins();
        // Marks the player as the winner before both fighters are deactivated.
        playerControl.won = true;
        currentState = GameState.ended;
        playerControl.Deactivate();
        enemyControl.Deactivate();
        StartCoroutine(StartWinUIAnimations());
        exit = true;
      }
    }

    /// <summary>
    /// Removes every object tagged projectile or coin when the fight ends. FindGameObjectsWithTag
    /// returns only active objects, so inactive ones remain.
    /// </summary>
    void DestroyCoins(){
      GameObject[] coins =  GameObject.FindGameObjectsWithTag("projectile");
      for (int i=0; i<coins.Length; i++){
        Destroy(coins[i]);
      }
      coins =  GameObject.FindGameObjectsWithTag("coin");
        for (int i=0; i<coins.Length; i++){
          Destroy(coins[i]);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test loads a scene through Play's set-ups and drives it with input and game time, as a player would.
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a reset engine with the
    /// scenes registered again.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Scenes.Register();
    }

    /// <summary>
    /// Returns null when no object has the component.
    /// </summary>
    static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    static Image Image(string name) => GameObject.Find(name).GetComponent<Image>();
    static void Touch(string name) => Engine.Touch(GameObject.Find(name), 0.1f);
    /// <summary>
    /// The null checks skip objects that have no AudioSource or no clip.
    /// </summary>
    static bool LevelUpSounding() => Engine.Objects.Any(o => o.GetComponent<AudioSource>()?.clip?.name == "sfx/levelup");

    /// <summary>
    /// Round and kid are stored before the load, so the fight scene starts with them.
    /// </summary>
    static void Fight(int round, int kid)
    {
        PlayerPrefs.SetInt("round", round);
        PlayerPrefs.SetInt("kid", kid);
        Engine.LoadScene("fightScene");
    }

    [Fact]
    public void TitleIgnoresTheFirstSecondThenOpensKidSelectionForRound1()
    {
        Engine.LoadScene("titleScene");
        // This key falls inside the first second, so the title ignores it.
        Engine.Key("x", 0.1f);
        Engine.Run(2);
        Assert.Equal("titleScene", Engine.SceneName);
        Engine.Key("mouse 0", 0.1f);
        Engine.Run(1.1f);
        Assert.Equal("kidSelectScene", Engine.SceneName);
        Assert.Equal(1, GameManager.round);
    }

    [Fact]
    public void KidSelectionWrapsRoundAndConfirmsTheKidsIntro()
    {
        Engine.LoadScene("kidSelectScene");
        Engine.Run(0.1f);
        // From kid 0, left wraps round to kid 3.
        Engine.Key("left", 0.1f);
        Assert.Equal(3, GameManager.kid);
        Assert.Equal("selection/kid_3_selection_on", Image("Portrait3").sprite.name);
        Assert.Equal("selection/kid_0_selection_off", Image("Portrait0").sprite.name);
        Assert.Equal("characters/kid_3_Idle", Image("Preview").sprite.name);
        // From kid 3, right wraps back to kid 0. The touch below goes left again, so the kid
        // confirmed is 3.
        Touch("Right");
        Assert.Equal(0, GameManager.kid);
        Touch("Left");
        Engine.Key("space", 0.1f);
        Engine.Run(1);
        Assert.Equal("cutScene", Engine.SceneName);
        Assert.Equal(new[] { "kid_3_intro_1", "kid_3_intro_2" }, CutSceneController.storySprites.Select(s => s.name));
        Assert.Equal(2, CutSceneController.storyTexts.Count);
        Assert.Equal("versusScene", CutSceneController.nextScene);
    }

    [Fact]
    public void CutSceneShowsEachSlideThenLoadsTheNextScene()
    {
        CutSceneController.storySprites = new List<Sprite> { Resources.Load<Sprite>("one"), Resources.Load<Sprite>("two") };
        CutSceneController.storyTexts = new List<string> { "UNO", "DOS" };
        CutSceneController.nextScene = "versusScene";
        Engine.LoadScene("cutScene");
        Engine.Run(0.1f);
        Assert.Equal("UNO", GameObject.Find("StoryText").GetComponent<Text>().text);
        // Any key or click moves to the next slide. A press on the last slide loads nextScene.
        Engine.Key("x", 0.1f);
        Assert.Equal("DOS", GameObject.Find("StoryText").GetComponent<Text>().text);
        Assert.Equal("two", Image("Story").sprite.name);
        Engine.Key("mouse 0", 0.1f);
        Assert.Equal("versusScene", Engine.SceneName);
    }

    [Fact]
    public void VersusShowsTheKidThenOpensTheFightAfter3Seconds()
    {
        PlayerPrefs.SetInt("round", 1);
        PlayerPrefs.SetInt("kid", 2);
        Engine.LoadScene("versusScene");
        // At 2.9 s the fight has not opened yet. The next 0.2 s crosses the 3 s mark.
        Engine.Run(2.9f);
        Assert.Equal("vs/kid_2_vs", Image("KidPortrait").sprite.name);
        Assert.Equal("vs/vs-enemy_2_portrait_0", Image("EnemyPortrait").sprite.name);
        Engine.Run(0.2f);
        Assert.Equal("fightScene", Engine.SceneName);
    }

    [Fact]
    public void Round1CannotBeWonAndLosingOpensTheMailScreen()
    {
        Fight(1, 1);
        Engine.Run(2.5f);
        var kid = Find<PlayerControl>();
        var kidSprite = kid.GetComponent<SpriteRenderer>();
        Assert.Equal("characters/kid_1_IdleCrying", kidSprite.sprite.name);
        // In round 1 firing fails: the sprite changes but no Power is made.
        Engine.Key("ctrl", 0.1f);
        Assert.Equal("characters/kid_1_FireFail", kidSprite.sprite.name);
        Assert.Null(GameObject.Find("Power(Clone)"));
        while (kid.health == 100) Engine.Frame();
        Assert.Equal(0, kidSprite.color.g);
        Engine.Run(0.2f);
        // Each hit takes 10 health, so the bar's fill is health / 100.
        Assert.Equal(90, kid.health);
        Assert.Equal(0.9f, Image("KidHealth").fillAmount);
        Assert.Equal(1, kidSprite.color.g);
        // Over the next 14 s the kid's health falls to 0 while the enemy stays untouched, so this
        // round can never be won.
        Engine.Run(14);
        Assert.Equal(0, kid.health);
        Assert.Equal(100, Find<EnemyControl>().health);
        Engine.Run(1.1f);
        Assert.Equal("lose", Image("Announcement").sprite.name);
        Assert.Equal("characters/kid_1_Lose", kidSprite.sprite.name);
        Engine.Run(2);
        Assert.Empty(GameObject.FindGameObjectsWithTag("projectile"));
        Engine.Run(5);
        Assert.Equal("getMailScene", Engine.SceneName);
    }

    [Fact]
    public void ABrokenMisilDoesNotHurt()
    {
        Fight(1, 0);
        Engine.Run(4);
        var misil = Find<EnemyMisilBehavior>();
        // A misil forced into the broken state is removed without taking any health.
        misil.state = EnemyMisilBehavior.State.broken;
        Engine.Run(0.1f);
        Assert.False(misil);
        Assert.Equal(100, Find<PlayerControl>().health);
    }

    [Fact]
    public void MailScreenLaterStartsRound2()
    {
        PlayerPrefs.SetInt("round", 1);
        Engine.LoadScene("getMailScene");
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("Later"));
        Touch("AddMail");
        Touch("Later");
        Engine.Run(1);
        Assert.Equal("fightScene", Engine.SceneName);
        Assert.Equal(2, GameManager.round);
    }

    [Fact]
    public void MailScreenCountdownRunningOutOpensContinue()
    {
        Engine.LoadScene("getMailScene");
        Engine.Run(10.9f);
        Assert.Equal("getMailScene", Engine.SceneName);
        Engine.Run(0.2f);
        Assert.Equal("continueScene", Engine.SceneName);
    }

    [Fact]
    public void Round2CoinsGivePowerAndPowerShotsWinTheEnding()
    {
        Fight(2, 3);
        Engine.Run(2.5f);
        var kid = Find<PlayerControl>();
        var enemy = Find<EnemyControl>();
        // Round 2 starts the kid with 10 power, which fills the bar to 10 / 100 = 0.1.
        Assert.Equal(10, kid.power);
        Assert.Equal(0.1f, Image("KidPower").fillAmount);
        Assert.True(LevelUpSounding());
        Engine.Run(5.5f);
        Assert.False(LevelUpSounding());
        // A pickup is dropped 0.5 above the kid, and collecting it plays the level-up sound again.
        Object.Instantiate(kid.pickupSpawner.GetComponent<SpawnerPickUpPlayer>().SpawnerGO, kid.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
        Engine.Run(0.5f);
        Assert.True(LevelUpSounding());
        int power = kid.power;
        Engine.Key("ctrl", 0.1f);
        // A power shot costs 5 power and takes 10 health from the enemy.
        Assert.Equal(power - 5, kid.power);
        Engine.Run(0.3f);
        Assert.Equal(90, enemy.health);
        Assert.Equal(0.9f, Image("EnemyHealth").fillAmount);

        // With no power nothing is fired, and power does not go below 0.
        kid.power = 0;
        Engine.Key("ctrl", 0.1f);
        Assert.Null(GameObject.Find("Power(Clone)"));
        Assert.Equal(0, kid.power);

        // Exactly 5 power is still enough for one shot, which takes the enemy from 10 health to 0
        // and wins.
        kid.power = 5;
        enemy.health = 10;
        Engine.Key("ctrl", 0.1f);
        Engine.Run(0.3f);
        Assert.Equal(0, enemy.health);
        Assert.True(kid.won);
        Engine.Run(1);
        Assert.Equal("win", Image("Announcement").sprite.name);
        Engine.Run(3.1f);
        Assert.Equal("cutScene", Engine.SceneName);
        // After a win, four outro slides play before congratsScene.
        Assert.Equal(Enumerable.Range(1, 4).Select(i => "kid_3_outro_" + i), CutSceneController.storySprites.Select(s => s.name));
        Assert.Equal("congratsScene", CutSceneController.nextScene);
    }

    [Fact]
    public void Round2LosingOpensContinue()
    {
        var log = new List<string>();
        Engine.Output = log.Add;
        Fight(2, 0);
        Engine.Run(8);
        Find<PlayerControl>().health = 10;
        Engine.Run(3);
        Assert.Equal(0, Find<PlayerControl>().health);
        Assert.Equal("fightScene", Engine.SceneName);
        Engine.Run(4.1f);
        Assert.Equal("continueScene", Engine.SceneName);
        // The fade to continue is logged only once, even though the kid stays at 0 health for
        // several seconds.
        Assert.Single(log, line => line.EndsWith("Fading to continue scene"));
        Engine.Output = null;
    }

    [Fact]
    public void CameraShakeMovesTheCameraThenPutsItBack()
    {
        Fight(2, 0);
        var shaker = Camera.main.GetComponent<CameraShaker>();
        shaker.Shake(0.05f);
        Engine.Run(0.05f);
        Assert.NotEqual(0, Camera.main.transform.position.x);
        // While shaking, the camera's x stays within ±0.05. Once the shake is over it is exactly 0
        // again.
        Assert.InRange(Camera.main.transform.position.x, -0.05f, 0.05f);
        Engine.Run(0.3f);
        Assert.Equal(0, Camera.main.transform.position.x);
    }
}

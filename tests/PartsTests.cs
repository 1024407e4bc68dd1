/*
 * Tests each scene script on its own: every test loads a throwaway "parts" scene whose builder
 * adds the script under test plus the components or fields it needs. It then drives simulated time
 * with Engine.Run or Engine.Key and checks what changed. Load hands back the component through a
 * closure variable, which is filled only when LoadScene runs the builder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The parts the scripts offer for scenes to use, each set up in a scene of its own as a scene file would.
public class PartsTests
{
    /// <summary>
    /// xUnit builds a fresh instance for each test, so resetting here keeps engine state from one
    /// test out of the next.
    /// </summary>
    public PartsTests()
    {
        Engine.Reset();
        Scenes.Register();
    }

    static T Load<T>(Action<T> fill) where T : MonoBehaviour
    {
        T part = null;
        Engine.RegisterScene("parts", () =>
        {
            part = new GameObject("Part").AddComponent<T>();
            fill(part);
        });
        Engine.LoadScene("parts");
        return part;
    }

    static Sprite[] Sprites(params string[] names) => names.Select(Resources.Load<Sprite>).ToArray();

    [Fact]
    public void SpriteAnimationLoopsItsFrames()
    {
        Image image = null;
        Load<SpriteAnimation>(part =>
        {
            image = part.gameObject.AddComponent<Image>();
            Engine.SetField(part, "_frames", Sprites("a", "b", "c"));
        });
        var shown = new List<string>();
        // Four steps of 0.1 s show a, b, c and then a again; the fourth frame proves the animation
        // wraps back to the first sprite.
        for (int i = 0; i < 4; i++) { Engine.Run(0.1f); shown.Add(image.sprite.name); }
        Assert.Equal(new[] { "a", "b", "c", "a" }, shown);
    }

    [Fact]
    public void TextScaleAnimationPopsTheTextInHoldsItAndStartsOverOnASecondCall()
    {
        Text text = null;
        var part = Load<UITextScaleAnimation>(p => text = p.gameObject.AddComponent<Text>());
        Assert.Equal(0, part.transform.localScale.x);
        part.PlayAnimation("ROUND 1");
        Engine.Run(0.2f);
        Assert.Equal("ROUND 1", text.text);
        Assert.Equal(1, part.transform.localScale.x);
        // A second call snaps the scale back to 0 at once, restarting the pop rather than
        // continuing from 1.
        part.PlayAnimation("FIGHT");
        Assert.Equal(0, part.transform.localScale.x);
        Engine.Run(1.1f);
        Assert.Equal(1, part.transform.localScale.x);
        Engine.Run(0.3f);
        Assert.Equal(0, part.transform.localScale.x);
    }

    [Fact]
    public void FadeDarkensToBlackAfterTheDelayAndBack()
    {
        Image image = null;
        Load<UIFade>(p => image = p.gameObject.AddComponent<Image>());
        // With delay 0.5 and duration 1, alpha is still 0 at 0.5 s, about 0.5 at 1.0 s, and fully
        // opaque once Fading ends by 1.6 s; precision 1 compares to one decimal place.
        UIFade.FadeToBlack(0.5f, 1);
        Engine.Run(0.5f);
        Assert.True(UIFade.Fading);
        Assert.Equal(0, image.color.a, 1);
        Engine.Run(0.5f);
        Assert.Equal(0.5f, image.color.a, 1);
        Engine.Run(0.6f);
        Assert.False(UIFade.Fading);
        Assert.Equal(1, image.color.a);
        UIFade.FadeFromBlack(0, 1);
        Engine.Run(1.1f);
        Assert.Equal(0, image.color.a);
    }

    [Fact]
    public void SoundManagerPlaysTheClipOnItsSource()
    {
        var printed = new List<string>();
        Engine.Output = printed.Add;
        var part = Load<SoundManager>(p => p.efxSource = p.gameObject.AddComponent<AudioSource>());
        part.PlaySingle(Resources.Load<AudioClip>("sfx/coin"));
        // Cleared before asserting so later output is not captured into this list.
        Engine.Output = null;
        Assert.Equal("sfx/coin", part.efxSource.clip.name);
        Assert.Contains("[0.00] sound sfx/coin", printed);
    }

    [Fact]
    public void SpawnerPutsCopiesAboveTheStage()
    {
        var part = Load<SpawnerScript>(p => p.SpawnerGO = Engine.MakePrefab(new GameObject("Thing")));
        // Five spawns, so every copy must land with x in [-1, 1] and y in [2, 3].
        for (int i = 0; i < 5; i++) part.MakeThingToSpawn();
        var things = Engine.Objects.Where(o => o.name == "Thing(Clone)").ToArray();
        Assert.Equal(5, things.Length);
        Assert.All(things, t => Assert.InRange(t.transform.position.x, -1, 1));
        Assert.All(things, t => Assert.InRange(t.transform.position.y, 2, 3));
    }

    [Fact]
    public void Load1stLevelOpensTheFightOnSpaceOnly()
    {
        PlayerPrefs.SetInt("round", 1);
        Load<Load1stLevel>(p => { });
        // Pressing x leaves the scene unchanged; only space moves to fightScene.
        Engine.Key("x", 0.1f);
        Assert.Equal("parts", Engine.SceneName);
        Engine.Key("space", 0.1f);
        Assert.Equal("fightScene", Engine.SceneName);
    }
}

/*
 * Builds each scene in code when it is loaded. Register ties scene names to builder methods, and
 * two of those builders create nothing. The other builders create GameObjects, add the game's
 * scripts and wire their fields. Add and the helpers Picture, Label, Button and Sound each make a
 * fresh GameObject carrying one component. Public fields are assigned directly, and private
 * serialized ones are set by name through Engine.SetField. Prefab makes the templates that
 * spawners and scripts copy.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Sets up each scene as its scene file would: creates the GameObjects, adds the scripts and fills
// their serialized fields. Sprites and clips are the stand-in's blank placeholders, named for what they show.
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("titleScene", Title);
        Engine.RegisterScene("kidSelectScene", KidSelect);
        Engine.RegisterScene("cutScene", CutScene);
        Engine.RegisterScene("versusScene", Versus);
        Engine.RegisterScene("fightScene", Fight);
        Engine.RegisterScene("getMailScene", GetMail);
        // continueScene and congratsScene get builders that add no objects.
        Engine.RegisterScene("continueScene", () => { });
        Engine.RegisterScene("congratsScene", () => { });
    }

    static void Title()
    {
        // The title, kid select, versus, fight and mail builders each make the joystick first,
        // while the cut scene and the two empty scenes have none.
        Joystick();
        var canvas = Add<Canvas>("Canvas");
        var title = Add<TitleSceneController>("TitleScene");
        title.UICanvas = canvas;
        title.logo = Picture("Logo", canvas, "title/logo");
        title.pressStart = Label("PressStart", canvas, "PRESIONA START");
        title.versionText = Label("Version", canvas, "V1.0");
        title.copyRightText = Label("CopyRight", canvas, "© FUNDACIÓN AURORA");
        // _efxSource is private, so it is set by name, and the string has to match the field name
        // exactly.
        Set(title, "_efxSource", Sound("Sound", "sfx/start"));
    }

    // The on-screen joystick; UIJoystick keeps the first one and a later scene's copy removes itself.
    static void Joystick()
    {
        var joystick = Add<UIJoystick>("Joystick");
        // Each name is used three ways: as the button's buttonName, lowercased as the stem of its
        // sprite paths, and in its joystick field. Jump loads joystick/jump and
        // joystick/jump_pressed and fills m_jumpButton.
        foreach (var name in new[] { "Left", "Right", "Jump", "Fire" })
        {
            var button = Add<UIJoystickButton>(name, joystick);
            button.buttonName = name;
            // The Image goes on the button's own object, and its starting sprite also serves as
            // the unpressed sprite.
            var image = button.gameObject.AddComponent<Image>();
            image.sprite = Art("joystick/" + name.ToLower());
            Set(button, "imageToChange", image);
            Set(button, "unpressedSprite", image.sprite);
            Set(button, "pressedSprite", Art("joystick/" + name.ToLower() + "_pressed"));
            Set(joystick, "m_" + name.ToLower() + "Button", button);
        }
    }

    static void KidSelect()
    {
        Joystick();
        var canvas = Add<Canvas>("Canvas");
        var select = Add<KidSelectSceneController>("KidSelectScene");
        // bgImages gets an array holding a single background picture.
        Set(select, "bgImages", new[] { Picture("Background", canvas, null) });
        // Four portraits, Portrait0 to Portrait3, all start without a sprite.
        Set(select, "portraits", Enumerable.Range(0, 4).Select(i => Picture("Portrait" + i, canvas, null)).ToArray());
        Set(select, "characterName", Picture("Name", canvas, null));
        // The Image is on Preview before the animator is added, because CharacterAnimator looks up
        // its Image only in Awake.
        Set(select, "previewCharacterAnimator", Picture("Preview", canvas, null).gameObject.AddComponent<CharacterAnimator>());
        // This source starts with no clip, and fx_select is handed over as a separate clip.
        Set(select, "fxAudioSource", Sound("Sound", null));
        Set(select, "bgm", Sound("Music", "music/select"));
        Set(select, "fx_select", Clip("sfx/select"));
    }

    static void CutScene()
    {
        var canvas = Add<Canvas>("Canvas");
        var cutScene = Add<CutSceneController>("CutScene");
        // Only the image and text are built here; CutSceneController takes its slides from its
        // static lists.
        Set(cutScene, "_storyImage", Picture("Story", canvas, null));
        Set(cutScene, "_storyText", Label("StoryText", canvas, ""));
    }

    static void Versus()
    {
        Joystick();
        var canvas = Add<Canvas>("Canvas");
        var versus = Add<VersusSceneManagerController>("VersusScene");
        Set(versus, "bgImages", new[] { Picture("Background", canvas, null) });
        Set(versus, "kidPortrait", Picture("KidPortrait", canvas, null));
        Set(versus, "enemyPortrait", Picture("EnemyPortrait", canvas, null));
        Set(versus, "vsScreen", Picture("Info", canvas, null));
    }

    // The stage: a floor at y -0.5, the kid standing on it at the left, the enemy at the right.
    static void Fight()
    {
        Joystick();
        // The camera is tagged MainCamera and placed at z -10, back from the sprites at z 0.
        var camera = Add<Camera>("Main Camera", null, 0, 0, "MainCamera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        // CameraShaker records localPosition in Awake as its rest point, so the position is set
        // before the shaker is added.
        camera.gameObject.AddComponent<CameraShaker>();
        var background = Add<SpriteRenderer>("Background");
        // A box 6 wide and 1 tall, centred at y -1, has its top at -0.5. It is tagged floor and
        // has no Rigidbody2D.
        Add<BoxCollider2D>("Floor", null, 0, -1, "floor").size = new Vector2(6, 1);
        // The four platforms are sprites only and carry no collider.
        var platforms = Enumerable.Range(0, 4).Select(i => Add<SpriteRenderer>("Platform" + i)).ToArray();
        for (int i = 0; i < 4; i++) platforms[i].sprite = Art("stage/platform_" + i);

        // The kid's box is 0.5 tall, so a centre at y -0.25 puts its bottom at -0.5, on the
        // floor's top.
        var kid = Add<PlayerControl>("Kid", null, -0.8f, -0.25f, "Player");
        var animator = kid.gameObject.AddComponent<CharacterAnimator>();
        kid.gameObject.AddComponent<SpriteRenderer>();
        var body = kid.gameObject.AddComponent<Rigidbody2D>();
        body.mass = 3;
        // Each second of falling adds 9.81 × 14 ≈ 137 to the kid's downward speed. Mass does not
        // change the fall, only how far an impulse moves it: an impulse of 6 adds 2 to velocity.
        body.gravityScale = 14;
        kid.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.5f);
        kid.efxSource = kid.gameObject.AddComponent<AudioSource>();
        kid.fx_jump = Clip("sfx/jump");
        kid.fx_coin = Clip("sfx/coin");
        kid.fx_ground = Clip("sfx/ground");
        kid.fx_footstep = Clip("sfx/footstep");
        // fx_damage is private and takes an array of two clips.
        Set(kid, "fx_damage", new[] { Clip("sfx/damage_1"), Clip("sfx/damage_2") });

        // The Power template is a 0.2 trigger box with a kinematic body, left Untagged.
        var power = Prefab<PlayerPower>("Power", "fight/power", 0.2f, "Untagged");
        power.gameObject.AddComponent<AudioSource>();
        // PowerSpawner is a child of the kid at x +0.2, so its position follows the kid's.
        var powerSpawner = Add<SpawnerPlayerPower>("PowerSpawner", kid, 0.2f, 0);
        powerSpawner.SpawnerGO = power.gameObject;
        var coin = Prefab<PickUp>("Coin", "fight/coin", 0.15f, "coin");
        coin.gameObject.AddComponent<AudioSource>();
        coin.fx_levelup = Clip("sfx/levelup");
        var pickupSpawner = Add<SpawnerPickUpPlayer>("PickupSpawner");
        pickupSpawner.SpawnerGO = coin.gameObject;
        // The kid gets each spawner twice: the component in a private field and its GameObject in
        // a public one.
        Set(kid, "spawner", powerSpawner);
        Set(kid, "pickup_spawner", pickupSpawner);
        kid.powerSpawner = powerSpawner.gameObject;
        kid.pickupSpawner = pickupSpawner.gameObject;

        // The misil is solid, a non-trigger box with no Rigidbody2D, tagged projectile.
        var misil = Prefab<EnemyMisilBehavior>("Misil", "fight/misil", 0.15f, "projectile", solid: true);
        // The enemy sits at (1.3, -0.2) with a box but no Rigidbody2D, tagged enemy.
        var enemy = Add<EnemyControl>("Enemy", null, 1.3f, -0.2f, "enemy");
        enemy.gameObject.AddComponent<SpriteRenderer>().sprite = Art("fight/enemy");
        enemy.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.6f);
        // EnemyControl copies this template at its own position each time it throws.
        Set(enemy, "misilPrefab", misil.gameObject);

        var canvas = Add<Canvas>("Canvas");
        Picture("Fade", canvas, "ui/black").gameObject.AddComponent<UIFade>();
        var game = Add<GameManager>("GameManager");
        Set(game, "characterAnimator", animator);
        game.background = background.gameObject;
        game.player = kid.gameObject;
        game.enemy = enemy.gameObject;
        game.SpawnerPlayersPower = powerSpawner.gameObject;
        game.platforms = platforms.Select(p => p.gameObject).ToArray();
        game.playerHealthBar = Picture("KidHealth", canvas, "fight/health_bar");
        game.enemyHealthBar = Picture("EnemyHealth", canvas, "fight/health_bar");
        game.playerPowerBar = Picture("KidPower", canvas, "fight/power_bar");
        game.outlinePlayerPower = Picture("KidPowerOutline", canvas, "fight/power_outline");
        game.round_text_up = Picture("RoundUp", canvas, null);
        game.round_text_hp = Picture("Round", canvas, null);
        game.player_name_png = Picture("KidName", canvas, null);
        game.enemy_name_png = Picture("EnemyName", canvas, null);
        game.announcementImage = Picture("Announcement", canvas, null);
        game.roundText = Label("RoundText", canvas, "");
        game.txt_kid_name = Label("KidNameText", canvas, "");
        game.txt_enemy_name = Label("EnemyNameText", canvas, "");
        Set(game, "roundHP", Label("RoundHP", canvas, ""));
        // Both round fields get the same array object, so changing an entry through one field
        // shows through the other.
        game.round_text_up_sprites = game.round_text_hp_sprites = new[] { Art("fight/round_1"), Art("fight/round_2") };
        // Name sprites run from index 0 to 3, so index 2 loads fight/kid_2_name.
        game.player_name_png_sprites = Enumerable.Range(0, 4).Select(i => Art("fight/kid_" + i + "_name")).ToArray();
        game.enemy_name_png_sprites = Enumerable.Range(0, 4).Select(i => Art("fight/enemy_" + i + "_name")).ToArray();
        // Announcement sprites are in index order: round 1, round 2, lose, win, fight. Each is
        // loaded from the Resources root by that bare name.
        game.announcement_sprites = new[] { "round 1", "round 2", "lose", "win", "fight" }.Select(Art).ToArray();
        Set(game, "round1", Clip("sfx/round_1"));
        Set(game, "round2", Clip("sfx/round_2"));
        Set(game, "fight", Clip("sfx/fight"));
        Set(game, "fxAudioSource", Sound("Sound", null));
        Set(game, "bgMusicAudioSource", Sound("Music", "music/fight"));
        // The round coin is its own template, a SmallPickup with the coin sprite, separate from
        // the PickUp coin.
        var roundCoin = Prefab<SmallPickup>("RoundCoin", "fight/coin", 0.15f, "coin");
        roundCoin.gameObject.AddComponent<AudioSource>();
        roundCoin.fx_levelup = Clip("sfx/levelup");
        Set(game, "prefabCoin", roundCoin.gameObject);
    }

    static void GetMail()
    {
        Joystick();
        var canvas = Add<Canvas>("Canvas");
        var mail = Add<GetMailSceneController>("GetMailScene");
        Set(mail, "_characterAnimator", Picture("Kid", canvas, null).gameObject.AddComponent<CharacterAnimator>());
        // AddMail is a child of the countdown picture, so it is inactive in hierarchy whenever
        // _countdownContainer is.
        var countdown = Picture("Countdown", canvas, "mail/countdown");
        Set(mail, "_countdownContainer", countdown.gameObject);
        Set(mail, "_addMailButton", Button("AddMail", countdown, "mail/add_mail"));
        // Add sets the parent on the plain Transform, and the RectTransform then takes over that
        // parent and position.
        var email = Add<RectTransform>("EmailContainer", canvas);
        Set(mail, "_enterEmailContainer", email.gameObject);
        Set(mail, "_helpText", Label("Help", email, ""));
        // The input and the send and later buttons sit in the form. The help and sending labels
        // sit directly in the email container.
        var form = Add<RectTransform>("Form", email);
        Set(mail, "_formContainer", form.gameObject);
        Set(mail, "_emailInputField", Add<InputField>("Email", form));
        Set(mail, "_sendButton", Button("Send", form, "mail/send"));
        Set(mail, "_laterButton", Button("Later", form, "mail/later"));
        Set(mail, "_sendingText", Label("Sending", email, "ENVIANDO..."));
        Set(mail, "_countdown", Clip("sfx/countdown"));
        Set(mail, "_clickFX", Clip("sfx/click"));
    }

    /// <summary>
    /// Makes a GameObject with a tag, a parent and a local position, then adds T and returns it. A
    /// null or destroyed parent leaves the object at the root.
    /// </summary>
    static T Add<T>(string name, Component parent = null, float x = 0, float y = 0, string tag = "Untagged") where T : Component
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.parent = parent ? parent.transform : null;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    // A thing the game copies, out of the scene: a solid box, or a trigger box with a kinematic body.
    static T Prefab<T>(string name, string sprite, float size, string tag, bool solid = false) where T : Component
    {
        var thing = Add<T>(name, null, 0, 0, tag);
        thing.gameObject.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        // A trigger gets a kinematic body because the stub physics checks only pairs where at
        // least one box has a Rigidbody2D. Being kinematic keeps gravity off it.
        if (!solid) thing.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
        var box = thing.gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = !solid;
        Engine.MakePrefab(thing.gameObject);
        return thing;
    }

    static Image Picture(string name, Component parent, string sprite)
    {
        var image = Add<Image>(name, parent);
        // A null path leaves the Image with no sprite instead of loading anything.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    static Text Label(string name, Component parent, string text)
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Button(string name, Component parent, string sprite) => Picture(name, parent, sprite).gameObject.AddComponent<Button>();

    static AudioSource Sound(string name, string clip)
    {
        var source = Add<AudioSource>(name);
        source.clip = clip == null ? null : Clip(clip);
        return source;
    }

    static Sprite Art(string path) => Resources.Load<Sprite>(path);
    static AudioClip Clip(string path) => Resources.Load<AudioClip>(path);
    /// <summary>
    /// Field names go as strings, so a mismatch is not caught when compiling.
    /// </summary>
    static void Set(object target, string field, object value) => Engine.SetField(target, field, value);
}

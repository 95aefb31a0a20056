// The engine's part: builds in code the scene that Unity would load from its scene file, and runs its frames.
using System;
using System.Globalization;
using Assets.Plugins.Core;
using Assets.Plugins.Core.GiftsControllers;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// One frame of a 60-per-second clock, about 0.0167 s; Wait advances time only in whole frames
    /// of this length.
    /// </summary>
    public const float Step = 1f / 60;
    private static UIAtlas _atlas;

    public static void Build()
    {
        // Number text then uses a dot whatever the machine's locale, so float.TryParse of a wait
        // argument such as 0.5 and the ToString formats in Look agree.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Drops the objects of any earlier build and resets the clock and quit flags, so Build can
        // run more than once in one process.
        Engine.Clear();
        Screen.width = 480;
        Screen.height = 800;
        NGUITools.screenSize = new Vector2(480, 800);
        _atlas = new UIAtlas();
        // Every sprite name used below must be registered before its sprite is made; each entry
        // maps a name to its width and height in pixels.
        Add(80, 80, "music_on", "music_off", "like", "no_ads", "other_game", "sun", "moon", "star");
        for (int i = 1; i <= 3; i++)
            Add(80, 80, "amount_" + i, "amount_" + i + "_active", "speed_" + i, "speed_" + i + "_active");
        Add(480, 800, "sun_sky", "moon_sky");
        Add(480, 200, "play", "ground", "rainbow");
        Add(120, 80, "airplane", "car", "helicopter");
        Add(100, 140, "balloon_1", "balloon_2", "balloon_3");
        // pop_00 to pop_19; the two digits keep the ordinal sort of the pop animation in frame
        // order, where pop_10 would otherwise come before pop_2.
        for (int i = 0; i < 20; i++)
            Add(100, 140, "pop_" + i.ToString("00"));
        for (int i = 0; i < 4; i++)
            Add(120, 80, "g11_1_" + i, "g11_2_" + i);

        // The root is active, so each behaviour added under it gets Awake and OnEnable inside
        // AddComponent, before the fields below are filled in; Start waits for the first
        // Engine.Frame.
        var root = new GameObject("UI Root");
        var start = root.AddComponent<StartScreenController>();
        start.NotificationsString = new[] { "The balloons miss you!", "Come back and pop some balloons!" };
        start.NoAdsKey = "no_ads";
        start.AppLikeUrl = "market://details?id=com.example.balloons";
        start.OtherAppUrl = "market://search?q=pub:Example";
        var fps = Child(root, "FpsLabel", -180, 380);
        fps.AddComponent<Uifps>().FpsLabel = fps.AddComponent<UILabel>();

        var back = root.AddComponent<GameBackController>();
        var sky = Child(root, "Background");
        // The sky pieces get paused two-second fades to alpha 0; the controller holds the tweens,
        // not the sprites.
        back.SunSkyAlpha = Fade(Sprite(sky, "SunSky", "sun_sky", 0, 0));
        back.MoonSkyAlpha = Fade(Sprite(sky, "MoonSky", "moon_sky", 0, 0));
        // Sun from (-120, 250) and Moon from (120, 250) each get a paused move straight down to y
        // -450.
        back.SunPosition = Set(Button(sky, "Sun", "sun", -120, 250, back.OnSunClick));
        back.MoonPosition = Set(Button(sky, "Moon", "moon", 120, 250, back.OnMoonClick));
        back.StarsRoot = Child(sky, "Stars");
        // Three stars at (-150, 300), (0, 260) and (150, 220); no field keeps their fades, which
        // are reached only through StarsRoot.
        for (int i = 0; i < 3; i++)
            Fade(Sprite(back.StarsRoot, "Star", "star", i * 150 - 150, 300 - i * 40));
        back.SunGround = Fade(Sprite(sky, "SunGround", "ground", 0, -300));
        back.RainbowRotation = Tween<TweenRotation>(Sprite(sky, "Rainbow", "rainbow", 0, -150));
        back.RainbowRotation.to = new Vector3(0, 0, -90);
        // A 480 by 20 collider with no sprite at y -400, met only by overlap tests or a click on
        // Back.
        Child(sky, "Back", 0, -400).AddComponent<Collider>().size = new Vector3(480, 20);

        start.StartPanel = Child(root, "StartPanel");
        var panel = start.StartPanel;
        panel.AddComponent<Adv>();
        // Each lambda passes the button's own object name to the row's shared handler.
        start.ManyButton = Button(panel, "ManyButton", "amount_3", 120, 200, () => start.OnCountButtonClick("ManyButton"));
        start.NormalButton = Button(panel, "NormalButton", "amount_2", 0, 200, () => start.OnCountButtonClick("NormalButton"));
        start.FewButton = Button(panel, "FewButton", "amount_1", -120, 200, () => start.OnCountButtonClick("FewButton"));
        start.FastButton = Button(panel, "FastButton", "speed_3", 120, 80, () => start.OnSpeedButtonClick("FastButton"));
        start.MediumButton = Button(panel, "MediumButton", "speed_2", 0, 80, () => start.OnSpeedButtonClick("MediumButton"));
        start.SlowButton = Button(panel, "SlowButton", "speed_1", -120, 80, () => start.OnSpeedButtonClick("SlowButton"));
        start.ManyButtonB = start.ManyButton.GetComponent<UIButton>();
        start.NormalButtonB = start.NormalButton.GetComponent<UIButton>();
        start.FewButtonB = start.FewButton.GetComponent<UIButton>();
        start.FastButtonB = start.FastButton.GetComponent<UIButton>();
        start.MediumButtonB = start.MediumButton.GetComponent<UIButton>();
        start.SlowButtonB = start.SlowButton.GetComponent<UIButton>();
        Button(panel, "PlayButton", "play", 0, -100, start.OnPlayButtonClick);
        start.SoundButton = Button(panel, "SoundButton", "music_on", 180, 330, start.OnSoundButtonClick);
        start.SoundButtonB = start.SoundButton.GetComponent<UIButton>();
        var bottom = Child(panel, "BottomButtons", 0, -330);
        // Reposition spaces the active children 120 apart about the centre: three buttons go to
        // -120, 0 and 120, two to -60 and 60; until then all sit at 0, 0.
        start.BottomButtons = bottom.AddComponent<UIGrid>();
        start.BottomButtons.cellWidth = 120;
        Button(bottom, "LikeButton", "like", 0, 0, start.OnLikeButtonClick);
        start.NoAdvButton = Button(bottom, "NoAdvButton", "no_ads", 0, 0, start.OnRemoveAdsButtonClick).gameObject;
        Button(bottom, "OtherGameButton", "other_game", 0, 0, start.OnOtherGameButtonClick);

        start.GamePanel = Child(root, "GamePanel");
        var game = start.GamePanel.AddComponent<GameController>();
        start.Game = game;
        game.BallonsRoot = Child(start.GamePanel, "BallonsRoot").transform;
        // Like Back, a 480 by 20 collider with no sprite, here at y 550, above 400, which is half
        // the 800 screen height.
        Child(start.GamePanel, "TopBlock", 0, 550).AddComponent<Collider>().size = new Vector3(480, 20);

        var prefabs = new GameObject("Prefabs");
        // Inactive, so nothing beneath it wakes, updates or takes part in overlaps or clicks;
        // Instantiate gives each copy no parent, so an active copy wakes at once.
        prefabs.SetActive(false);
        game.BalloonsPrefab = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Collide sizes its box from the sprite's width and height, so it comes after Sprite.
            var balloon = Collide(Sprite(prefabs, "Balloon" + (i + 1), "balloon_" + (i + 1), 0, 0));
            var controller = balloon.gameObject.AddComponent<BalloonController>();
            controller.Balloon = balloon;
            controller.SpriteAnimation = balloon.gameObject.AddComponent<UISpriteAnimation>();
            // Setting namePrefix rebuilds the frame list from the sprite's atlas at once, so all
            // twenty pop_ sprites must be added first; with loop off the pop plays once.
            controller.SpriteAnimation.namePrefix = "pop_";
            controller.SpriteAnimation.loop = false;
            controller.Clip = new AudioClip("pop");
            balloon.gameObject.AddComponent<AudioSource>();
            game.BalloonsPrefab[i] = balloon.gameObject;
        }

        // Of the four gifts only the car gets a collider, so only it can be clicked or meet
        // overlaps.
        var airplane = Sprite(prefabs, "Airplane", "airplane", 0, 0);
        airplane.gameObject.AddComponent<AirplaneController>().GiftSprite = airplane;
        var car = Collide(Sprite(prefabs, "Car", "car", 0, 0));
        car.gameObject.AddComponent<CarController>().GiftSprite = car;
        var helicopter = Sprite(prefabs, "Helicopter", "helicopter", 0, 0);
        helicopter.gameObject.AddComponent<HelicopterController>().GiftSprite = helicopter;
        var ufo = Sprite(prefabs, "Ufo", "g11_1_0", 0, 0);
        var flight = ufo.gameObject.AddComponent<UISpriteAnimation>();
        flight.namePrefix = "g11_1_";
        // Ten frames a second over the four g11_1_ sprites gives one cycle every 0.4 s, repeated
        // because loop stays at its default of on.
        flight.framesPerSecond = 10;
        ufo.gameObject.AddComponent<UfoController>().SpriteAnimation = flight;
        game.GiftsPrefab = new[] { airplane.gameObject, car.gameObject, helicopter.gameObject, ufo.gameObject };
    }

    public static void Wait(float seconds)
    {
        // Math.Round sets the frame count: 0.5 s gives 30 frames, 0.01 s gives round(0.6) = 1, and
        // 0.008 s gives none; the loop stops early once the game has quit.
        for (int i = 0; i < Math.Round(seconds / Step) && !Engine.HasQuit; i++)
            Engine.Frame(Step);
    }

    private static void Add(float width, float height, params string[] names)
    {
        foreach (var name in names)
            _atlas.Sprites[name] = new Vector2(width, height);
    }

    private static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static UISprite Sprite(GameObject parent, string name, string spriteName, float x, float y)
    {
        var sprite = Child(parent, name, x, y).AddComponent<UISprite>();
        sprite.SetSprite(_atlas, spriteName);
        return sprite;
    }

    private static UISprite Collide(UISprite sprite)
    {
        sprite.gameObject.AddComponent<Collider>().size = new Vector3(sprite.width, sprite.height);
        return sprite;
    }

    private static UISprite Button(GameObject parent, string name, string spriteName, float x, float y,
        EventDelegate.Callback onClick)
    {
        var sprite = Collide(Sprite(parent, name, spriteName, x, y));
        // The collider lets Engine.Click find the object by name and send it OnClick, which the
        // UIButton answers by running onClick while it is enabled.
        sprite.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
        return sprite;
    }

    // Tweens in the scene wait until they are played.
    private static T Tween<T>(UISprite sprite) where T : UITweener, new()
    {
        var tween = sprite.gameObject.AddComponent<T>();
        // Disabled, the tween gets no Update until PlayForward or PlayReverse enables it; two
        // seconds replaces the default of one.
        tween.enabled = false;
        tween.duration = 2;
        return tween;
    }

    private static TweenAlpha Fade(UISprite sprite)
    {
        var tween = Tween<TweenAlpha>(sprite);
        tween.to = 0;
        return tween;
    }

    // From up in the sky to below the horizon.
    private static TweenPosition Set(UISprite sprite)
    {
        var tween = Tween<TweenPosition>(sprite);
        // from is read now, so the sprite's place must already be set, as Sprite does through
        // Child.
        tween.from = sprite.transform.localPosition;
        tween.to = new Vector3(tween.from.x, -450);
        return tween;
    }
}

/*
 * Tests that play the balloon game through the host's Engine and Scene API by clicking buttons by
 * name, pressing keys and waiting simulated time. They then check transforms, sprite names, saved
 * preferences and the lines the host writes to the console. The constructor prepares a fresh scene
 * for every test, and the static helpers find the start screen, its buttons and the live balloons.
 * PopFor narrows the gift prefabs to a single kind so each gift test can follow a known path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Plugins.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Each test builds the scene as the example does and plays it through the host API.
public class JobTests
{
    /// <summary>
    /// Holds everything written to the console during one test, so assertions can search it for
    /// host log lines such as the banner and notification messages.
    /// </summary>
    private readonly StringWriter _out = new StringWriter();

    public JobTests()
    {
        // Must run before the scene is built, so the start screen's own output is captured too.
        Console.SetOut(_out);
        // With no saved reminder id, the start screen has nothing to cancel unless a test sets the
        // key and rebuilds, as the first test does.
        PlayerPrefs.DeleteKey("NotificationId1");
        Scene.Build();
        // One frame runs the start screen's setup before any test clicks or waits.
        Engine.Frame(Scene.Step);
    }

    private static StartScreenController Start
    {
        get { return StartScreenController.I; }
    }

    private static UIButton[] StartButtons
    {
        // Passing true includes inactive buttons, so the back-key test can check every button's
        // enabled state.
        get { return Start.StartPanel.GetComponentsInChildren<UIButton>(true); }
    }

    private static BalloonController[] Balloons
    {
        // Sorting by sprite depth puts the oldest balloon first: the rise test shows each newer
        // balloon one depth higher, and index 0 is the topmost and leaves first.
        get { return Object.FindObjectsOfType<BalloonController>().OrderBy(b => b.Balloon.depth).ToArray(); }
    }

    /// <summary>
    /// Positions are local to the parent, so balloons and gifts are compared in the same parent
    /// space.
    /// </summary>
    private static Vector3 At(Component component)
    {
        return component.transform.localPosition;
    }

    [Fact]
    public void StartScreenCancelsASavedReminderShowsAdsAndTheDefaults()
    {
        Assert.DoesNotContain("cancelled", _out.ToString());
        PlayerPrefs.SetInt("NotificationId1", 7);
        // Rebuilding after storing id 7 makes the start screen find the saved reminder, cancel it
        // and delete the key.
        Scene.Build();
        Engine.Frame(Scene.Step);
        Assert.Contains("notification 7 cancelled", _out.ToString());
        Assert.False(PlayerPrefs.HasKey("NotificationId1"));
        Assert.True(Start.ShowAds && Start.NoAdvButton.activeSelf);
        Assert.Equal(-120, StartButtons.Single(b => b.name == "LikeButton").transform.localPosition.x);
        Assert.Contains("BannerAd TopBanner shown", _out.ToString());
        Assert.Equal("amount_2_active speed_2_active", Start.NormalButtonB.normalSprite + " " + Start.MediumButton.spriteName);
        Assert.True(Start.StartPanel.activeSelf && !Start.GamePanel.activeSelf);
    }

    [Fact]
    public void CountButtonHighlightsTheChosenAmount()
    {
        Engine.Click("FewButton");
        Assert.Equal("amount_3 amount_2 amount_1_active",
            Start.ManyButton.spriteName + " " + Start.NormalButtonB.normalSprite + " " + Start.FewButtonB.normalSprite);
    }

    [Fact]
    public void SpeedButtonHighlightsTheChosenSpeed()
    {
        Engine.Click("FastButton");
        Assert.Equal("speed_3_active speed_2 speed_1",
            Start.FastButtonB.normalSprite + " " + Start.MediumButton.spriteName + " " + Start.SlowButtonB.normalSprite);
    }

    [Theory]
    [InlineData("ManyButton", "FastButton", 0.25f, 100f)]
    [InlineData("FewButton", "SlowButton", 1.5f, 30f)]
    public void PlaySpawnsBalloonsAtTheChosenIntervalAndSpeed(string count, string speed, float interval, float rise)
    {
        Engine.Click(count);
        Engine.Click(speed);
        Engine.Click("PlayButton");
        Assert.True(Start.GamePanel.activeSelf && !Start.StartPanel.activeSelf);
        Assert.Contains("BannerAd TopBanner hidden", _out.ToString());
        Scene.Wait(3);
        var balloons = Balloons;
        // Over 3 s at 0.25 s this allows 11 to 12 balloons; at 1.5 s it allows 1 to 2.
        Assert.InRange(balloons.Length, 3 / interval - 1, 3 / interval);
        var y = At(balloons[0]).y;
        Scene.Wait(1);
        // Precision 0 compares after rounding, so one second must move the oldest balloon up by
        // about 100 or 30 units.
        Assert.Equal(rise, At(balloons[0]).y - y, 0);
    }

    [Fact]
    public void BalloonsRiseFromBelowApartAndLeaveAtTheTop()
    {
        Engine.Click("FastButton");
        Engine.Click("PlayButton");
        Scene.Wait(9);
        var balloons = Balloons;
        // Nine seconds in, the newest balloon is still near its spawn height below the screen.
        Assert.InRange(At(balloons.Last()).y, -470, -395);
        for (int i = 1; i < balloons.Length; i++)
        {
            Assert.Equal(balloons[i - 1].Balloon.depth + 1, balloons[i].Balloon.depth);
            Assert.True(Math.Abs(At(balloons[i]).x - At(balloons[i - 1]).x) >= 50);
        }

        Assert.True(At(balloons[0]).y > 350);
        Scene.Wait(1.5f);
        // A destroyed Unity object converts to false, so this shows the oldest balloon has left
        // while the next remains.
        Assert.False(balloons[0]);
        Assert.True(balloons[1]);
    }

    [Fact]
    public void PoppingABalloonOnceLetsOutAGiftWhereItWasThenRemovesIt()
    {
        Engine.Click("PlayButton");
        Scene.Wait(1);
        var balloon = Balloons.Single();
        // The engine click must hit the balloon. The extra direct OnClick then shows that a second
        // pop plays no second sound.
        Assert.True(Engine.Click(balloon.name));
        balloon.OnClick();
        Assert.Single(Regex.Matches(_out.ToString(), "sound pop at volume 1"));
        Assert.False(balloon.collider.enabled);
        Scene.Wait(0.5f);
        // No gift tween exists 0.5 s after the pop, but one exists by 0.7 s, and it starts where
        // the balloon was.
        Assert.Empty(GameController.I.BallonsRoot.GetComponentsInChildren<TweenPosition>());
        Scene.Wait(0.2f);
        var gift = GameController.I.BallonsRoot.GetComponentsInChildren<TweenPosition>().Single();
        Assert.Equal(At(balloon), gift.from);
        Scene.Wait(0.2f);
        Assert.False(balloon);
    }

    // Pops the highest balloon of a fast game that gives only this gift; returns the gift's tween.
    private static TweenPosition PopFor(string gift)
    {
        // Leaving only the named prefab means any gift that is let out is of that kind.
        GameController.I.GiftsPrefab = GameController.I.GiftsPrefab.Where(g => g.name == gift).ToArray();
        Engine.Click("FastButton");
        Engine.Click("PlayButton");
        // Four seconds on fast speed lets the oldest balloon rise well up before it is popped.
        Scene.Wait(4);
        Balloons[0].OnClick();
        // 0.7 s matches the delay after which the pop test first sees the gift tween.
        Scene.Wait(0.7f);
        return GameController.I.BallonsRoot.GetComponentsInChildren<TweenPosition>().Single();
    }

    [Fact]
    public void AirplaneGoesDownThenOffSideways()
    {
        var airplane = PopFor("Airplane");
        var from = airplane.from;
        Scene.Wait(1);
        // The airplane drops exactly 100 units in its first second.
        Assert.Equal(from.y - 100, At(airplane).y);
        Scene.Wait(1);
        Assert.True(Math.Abs(At(airplane).x - from.x) > 50);
        Scene.Wait(1);
        Assert.False(airplane);
    }

    [Fact]
    public void CarFallsUntilItMeetsTheGroundThenDrivesOff()
    {
        var car = PopFor("Car");
        var from = car.from;
        Scene.Wait(1.5f);
        // The car settles between -355 and -350 and loses its collider before driving off.
        Assert.InRange(At(car).y, -355, -350);
        Assert.False(car.collider.enabled);
        Scene.Wait(1);
        Assert.True(Math.Abs(At(car).x - from.x) > 50);
        Scene.Wait(1.5f);
        Assert.False(car);
    }

    [Fact]
    public void HelicopterGoesDownThenUpAndAwayTilted()
    {
        var helicopter = PopFor("Helicopter");
        var from = helicopter.from;
        Scene.Wait(0.9f);
        // At 0.9 s the helicopter is over 80 units down. By 2.0 s it is above its start and tilted
        // more than 10 degrees.
        Assert.True(At(helicopter).y < from.y - 80);
        Scene.Wait(1.1f);
        Assert.True(At(helicopter).y > from.y);
        Assert.True(Math.Abs(helicopter.transform.localRotation.eulerAngles.z) > 10);
        Scene.Wait(1);
        Assert.False(helicopter);
    }

    [Fact]
    public void UfoGoesUpThenShowsItsLeavingFramesAndIsGone()
    {
        var ufo = PopFor("Ufo");
        var from = ufo.from;
        Scene.Wait(3);
        // After 3 s the UFO is exactly 300 units up and shows a leaving frame.
        Assert.Equal(from.y + 300, At(ufo).y);
        Assert.StartsWith("g11_2_", ufo.GetComponent<UISprite>().spriteName);
        Scene.Wait(0.5f);
        Assert.False(ufo);
    }

    [Fact]
    public void BackKeyDuringAGameReturnsToTheStartScreenWithAdsAndDoesNotQuit()
    {
        Engine.Click("PlayButton");
        Scene.Wait(2);
        var buttonsOffWhileOpen = false;
        // Records whether all start buttons were disabled at the moment the interstitial ad
        // opened.
        Start.InterAd.OnAdOpened += id => buttonsOffWhileOpen = StartButtons.All(b => !b.enabled);
        // Clearing the output means the banner check below only matches text written after the
        // back key.
        _out.GetStringBuilder().Clear();
        Engine.PressKey(KeyCode.Escape, Scene.Step);
        Assert.False(Engine.HasQuit);
        Assert.True(Start.StartPanel.activeSelf && !Start.GamePanel.activeSelf);
        Assert.Empty(GameController.I.BallonsRoot.GetComponentsInChildren<BalloonController>(true));
        Assert.Contains("BannerAd TopBanner shown", _out.ToString());
        Assert.True(buttonsOffWhileOpen);
        Assert.All(StartButtons, b => Assert.True(b.enabled));
    }

    [Fact]
    public void BackKeyOnTheStartScreenQuitsAndSchedulesAReminder()
    {
        Engine.PressKey(KeyCode.Escape, Scene.Step);
        Assert.True(Engine.HasQuit);
        // Group 1 captures the notification id and group 2 its text. The id must be the one saved
        // under the same key the constructor deletes.
        var reminder = Regex.Match(_out.ToString(), @"notification (\d+) in 20 s: Balloons Pop: (.+)");
        Assert.Contains(reminder.Groups[2].Value.Trim(), Start.NotificationsString);
        Assert.Equal(int.Parse(reminder.Groups[1].Value), PlayerPrefs.GetInt("NotificationId1"));
    }

    [Fact]
    public void SoundButtonSwitchesTheSoundOffAndOn()
    {
        Engine.Click("SoundButton");
        // Checks both the volume and the button sprite, once through the UIButton and once through
        // its sprite name.
        Assert.Equal("0 music_off", AudioListener.volume + " " + Start.SoundButtonB.normalSprite);
        Engine.Click("SoundButton");
        Assert.Equal("1 music_on", AudioListener.volume + " " + Start.SoundButton.spriteName);
    }

    [Fact]
    public void LinksOpenTheStoreAddresses()
    {
        Engine.Click("LikeButton");
        Engine.Click("OtherGameButton");
        Assert.Contains("open " + Start.AppLikeUrl + Environment.NewLine + "open " + Start.OtherAppUrl, _out.ToString());
    }

    [Fact]
    public void RemoveAdsAsksForTheNoAdsPurchaseWhichIsNotPaid()
    {
        Engine.Click("NoAdvButton");
        Assert.Contains("purchase of no_ads not paid", _out.ToString());
        // An unpaid purchase leaves ads on and the remove-ads button visible.
        Assert.True(Start.ShowAds && Start.NoAdvButton.activeSelf);
    }

    [Fact]
    public void SunAndMoonSwitchDayAndNightOnATapAndEvery15Seconds()
    {
        var sky = Object.FindObjectsOfType<GameBackController>().Single();
        // The first star stands in for the star field: alpha 1 means night and 0 means day.
        var star = sky.StarsRoot.GetComponentsInChildren<UISprite>()[0];
        Engine.Click("Sun");
        Scene.Wait(4.1f);
        Assert.False(sky.SunPosition.gameObject.activeSelf);
        Assert.Equal(250, At(sky.MoonPosition).y);
        Assert.Equal(1, star.alpha);
        Engine.Click("Moon");
        Scene.Wait(4.1f);
        Assert.False(sky.MoonPosition.gameObject.activeSelf);
        Assert.Equal(250, At(sky.SunPosition).y);
        Assert.Equal(0, star.alpha);
        // This is 17.1 s after the moon tap, more than 15, so the sky has switched back to night
        // on its own.
        Scene.Wait(13);
        Assert.False(sky.SunPosition.gameObject.activeSelf);
    }

    [Fact]
    public void FrameRateLabelReads60AfterASecond()
    {
        Scene.Wait(1);
        // With simulated 60-frame-per-second steps, one second gives a label with one decimal
        // place.
        Assert.Equal("fps: 60.0", Object.FindObjectsOfType<Uifps>().Single().FpsLabel.text);
    }
}

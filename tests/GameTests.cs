// One test for each thing the game does, through the scenes that example/ builds, then the rules
// and error paths these rest on. The engine's state is shared, so the tests run one at a time,
// each from cleared prefs and a fresh scene load.
using System;
using System.IO;
using System.Linq;
using Firebase.Auth;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the game through Load, Tap and Seconds, then reads the scene, PlayerPrefs and
/// the captured console output; xUnit builds a new instance for every test, so this setup runs
/// before each one.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Holds everything written to the console since this instance was made, so Printed, Count and
    /// Sounds only see the current test's lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // The console is redirected before any scene loads, so the lines logged during Load are
        // captured too.
        Console.SetOut(output);
        // Called before any Load, which picks scenes by their index.
        Scenes.Register();
    }

    /// <summary>Loads a scene; a fresh launch clears the saved prefs and signs out first.</summary>
    void Load(int scene, bool fresh = true)
    {
        // Any Splash still present is destroyed before the new scene loads, so the lookups that
        // follow only find this load's objects.
        foreach (Splash kept in Object.FindObjectsOfType<Splash>())
            Object.Destroy(kept.gameObject);
        // With fresh false, the prefs and sign-ins carry over, which is how the tests act out a
        // second launch of the app.
        if (fresh)
        {
            PlayerPrefs.DeleteAll();
            FirebaseAuth.DefaultInstance.SignOut();
            PlayGamesPlatform.Instance.SignOut();
        }
        // Static fields outlive a scene load, so these two are reset by hand: firing is allowed
        // and no protector is running.
        Spawner.fireActive = true;
        HelperManager.protectorActive = false;
        // The number of user_check lines before loading; a rise above it shows that this load's
        // sign-in has finished.
        int signIns = Count("user_check");
        SceneManager.LoadScene(scene);
        Application.RunFrame();
        if (scene == 1)
        {
            // the sign-in goes on in the next frames; it ends with this event
            for (int frame = 0; frame < 5 && Count("user_check") == signIns; frame++)
                Application.RunFrame();
            // If five frames give no new user_check, the test fails here rather than later with a
            // less clear error.
            Assert.True(Count("user_check") > signIns);
        }
    }

    /// <summary>
    /// Runs frames until the summed Time.deltaTime reaches the span; at a deltaTime of 0.02,
    /// Seconds(0.5f) runs 25 frames, and a span of zero or less runs none.
    /// </summary>
    static void Seconds(float seconds)
    {
        for (float passed = 0; passed < seconds; passed += Time.deltaTime)
            Application.RunFrame();
    }

    string Output() => output.ToString();

    bool Printed(string text) => Output().Contains(text);

    /// <summary>
    /// Counts lines, not occurrences, so a line holding the text twice counts once.
    /// </summary>
    int Count(string text) => Output().Split('\n').Count(line => line.Contains(text));

    /// <summary>
    /// Any reply from Scenes.Click that does not start with "tapped" fails the test at the tap
    /// itself.
    /// </summary>
    static void Tap(string button) => Assert.StartsWith("tapped", Scenes.Click(button));

    /// <summary>
    /// GetComponentInChildren also looks at the named object itself; a name GameObject.Find does
    /// not find gives null, so the call throws.
    /// </summary>
    static string TextOf(string name) => GameObject.Find(name).GetComponentInChildren<Text>().text;

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// The name of the first active popup in PopupManager.popups, or null when none is active.
    /// </summary>
    static string Shown() => Find<PopupManager>().popups.FirstOrDefault(popup => popup.activeSelf)?.name;

    /// <summary>Fires and lets the pin land.</summary>
    static void FireAndLand()
    {
        Tap("btn_fire");
        // Half a second is the time the tests give a fired pin to reach the rotator and attach to
        // it.
        Seconds(0.5f);
    }

    [Fact]
    public void NewGameFillsTheQueueAndParksAPin()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        Colors colors = new Colors();
        Assert.Equal("0", TextOf("txt_score"));
        Assert.Equal(3, spawner.slot_arr.Count);
        for (int i = 0; i < 3; i++)
        {
            // Each new queue value is 2 or 4.
            Assert.Contains(spawner.slot_arr[i], new[] { 2, 4 });
            Assert.Equal("" + spawner.slot_arr[i], TextOf("Slot" + i));
            Assert.Equal(colors.getColor(spawner.slot_arr[i]), GameObject.Find("Slot" + i).GetComponent<Renderer>().material.color);
            Assert.Equal(0, spawner.moveSlot_arr[i].transform.localScale.x);
        }
        GameObject pin = GameObject.Find("Pin_0");
        // The waiting pin sits aside at x -100 until it is fired.
        Assert.Equal(-100, pin.transform.position.x);
        Assert.Equal("" + spawner.slot_arr[0], TextOf("Pin_0"));
        // The queue slots start at an x scale of 0 and reach 1 within 2.5 seconds.
        Seconds(2.5f);
        Assert.All(spawner.moveSlot_arr, slot => Assert.Equal(1, slot.transform.localScale.x));
    }

    [Fact]
    public void FireReleasesThePinWhichLandsOnTheRotator()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        // These two are kept because firing shifts the queue: they move up to the first two
        // places, and the second becomes Pin_1's label.
        int second = spawner.slot_arr[1], third = spawner.slot_arr[2];
        Tap("btn_fire");
        GameObject pin = GameObject.Find("Pin_0");
        // Just after the tap the pin is at x 0 with physics on; it stops being simulated once it
        // is parented to the Rotator.
        Assert.Equal(0, pin.transform.position.x);
        Assert.True(pin.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(new[] { second, third }, spawner.slot_arr.Take(2));
        Assert.Equal("" + second, TextOf("Pin_1"));
        Seconds(0.5f);
        Assert.Equal("Rotator", pin.transform.parent.name);
        Assert.False(pin.GetComponent<Rigidbody2D>().simulated);
        Assert.Equal(1, Statics.PinCount);
        // fireActive is true again after the landing, which is what lets the next shot through.
        Assert.True(Spawner.fireActive);
    }

    [Fact]
    public void FireIsRefusedWhileGameOverOrWhileThePinBeforeFlies()
    {
        Load(1);
        Tap("btn_fire");
        // This second tap comes while the first pin is still in flight, so it is refused and no
        // Pin_2 exists; after the landing the same tap succeeds.
        Tap("btn_fire");
        Assert.Null(GameObject.Find("Pin_2"));
        Seconds(0.5f);
        Tap("btn_fire");
        Assert.NotNull(GameObject.Find("Pin_2"));
        Seconds(0.5f);
        // gameOver alone blocks firing, even though the landing has set fireActive again.
        Find<Controller>().gameOver = true;
        Tap("btn_fire");
        Assert.Null(GameObject.Find("Pin_3"));
    }

    [Fact]
    public void TheFiftyFirstTripleMatchOffersAClaim()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        int matches = 0;
        // Fire is called directly with fireActive forced on, so no frames run; the loop stops at
        // the first popup shown or after a 52nd match.
        while (Shown() == null && matches <= 51)
        {
            Spawner.fireActive = true;
            spawner.Fire();
            // A single distinct value means all three queued values are equal, and the test counts
            // that as a match.
            if (spawner.slot_arr.Distinct().Count() == 1)
                matches++;
        }
        // The popup must appear right after the 51st match, not earlier.
        Assert.Equal(51, matches);
        Assert.Contains(Shown(), new[] { "claim_blaster", "claim_joker" });
    }

    [Fact]
    public void RestartStartsAFreshGame()
    {
        Load(1);
        FireAndLand();
        Controller controller = Find<Controller>();
        // A game over and a score set by hand act out a finished game.
        controller.gameOver = true;
        controller.txt_score.text = "12";
        Tap("restartButton");
        Assert.False(controller.gameOver);
        Assert.Equal("0", TextOf("txt_score"));
        Assert.All(Find<Spawner>().moveSlot_arr, slot => Assert.Equal(0, slot.transform.localScale.x));
        // The landed Pin_0 is still there and a new Pin_0 waits, so two pins share the name.
        Assert.Equal(2, Object.FindObjectsOfType<Pin>().Count(pin => pin.name == "Pin_0"));
        Tap("btn_fire");
        // The numbering restarts as well: the next shot creates Pin_1.
        Assert.NotNull(GameObject.Find("Pin_1"));
    }

    [Fact]
    public void ShareWritesAPngAndHandsItToTheShareSheet()
    {
        Load(1);
        // Old PNGs are deleted first, so that Single finds only the file this share wrote.
        foreach (string old in Directory.GetFiles(Application.temporaryCachePath, "*.png"))
            File.Delete(old);
        Tap("shareButton");
        Application.RunFrame();
        string png = Directory.GetFiles(Application.temporaryCachePath, "*.png").Single();
        // The file is recognised by the first four bytes of the PNG signature.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        Assert.True(Printed("Share sheet: " + png));
        Assert.True(Printed("Can you beat my score?"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Load(1);
        Tap("rateButton");
        Assert.True(Printed("OpenURL: market://details?id=com.example.app"));
    }

    [Fact]
    public void LeaderboardSignsInFirstAndARefusalCanBeTriedAgain()
    {
        Load(1);
        Tap("leaderboardButton");
        // The first tap finds the player already signed in by Load, so the board shows at once.
        Assert.Equal(1, Count("leaderboard YOUR_LEADERBOARD_ID shown"));
        PlayGamesPlatform.Instance.SignOut();
        PlayGamesPlatform.refuseSignIn = true;
        Tap("leaderboardButton");
        // The flag is cleared before the asserts, so a failing assert cannot leave it set for
        // later tests.
        PlayGamesPlatform.refuseSignIn = false;
        Assert.True(Printed("[SignIn] Authentication failed."));
        Assert.Equal(1, Count("leaderboard YOUR_LEADERBOARD_ID shown"));
        Tap("leaderboardButton");
        // With the refusal lifted, the next tap signs in and shows the board again, so the earlier
        // refusal does not block it.
        Assert.Equal(2, Count("leaderboard YOUR_LEADERBOARD_ID shown"));
    }

    [Fact]
    public void HelperButtonsShowTheirPopups()
    {
        Load(1);
        FireAndLand();
        Tap("btn_blaster");
        Assert.Equal("blaster_use", Shown());
        Tap("btn_joker");
        Assert.Equal("joker_use", Shown());
        Tap("btn_protector");
        Assert.Equal("protector_watch", Shown());
        HelperManager.protectorActive = true;
        Tap("btn_protector");
        // With a protector active, the protector button shows the use popup instead of the watch
        // popup.
        Assert.Equal("protector_use", Shown());
        Tap("btn_protector_use");
        Assert.Null(Shown());
        Tap("btn_protector");
        // After the use, the same button shows no popup.
        Assert.Null(Shown());
    }

    [Fact]
    public void UsingABlasterOrAJokerMarksTheQueueHeadAndSpendsOne()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        FireAndLand();
        Tap("btn_blaster");
        Tap("btn_blaster_use");
        // A value of -1 at the queue head marks a blaster and appears on the waiting Pin_1; the
        // saved count drops from the 3 of a first launch to 2.
        Assert.Equal(-1, spawner.slot_arr[0]);
        Assert.Equal("-1", TextOf("Pin_1"));
        Assert.Equal(2, PlayerPrefs.GetInt("pref_helper_blaster", 0));
        FireAndLand();
        Tap("btn_joker");
        Tap("btn_joker_use");
        // A value of -2 marks a joker in the same way.
        Assert.Equal(-2, spawner.slot_arr[0]);
        Assert.Equal("-2", TextOf("Pin_2"));
        Assert.Equal(2, PlayerPrefs.GetInt("pref_helper_joker", 0));
    }

    [Fact]
    public void ABlasterUseWithNoneSavedChangesNothing()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        // The count is set after Load, because a fresh launch saves 3.
        PlayerPrefs.SetInt("pref_helper_blaster", 0);
        FireAndLand();
        int head = spawner.slot_arr[0];
        Tap("btn_blaster");
        Tap("btn_blaster_use");
        Assert.Equal(head, spawner.slot_arr[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("pref_helper_blaster", 0));
    }

    [Fact]
    public void UseButtonsFollowThePinsOnTheRotators()
    {
        Load(1);
        PopupManager popup = Find<PopupManager>();
        // For 0, 1 and 2 landed pins: blaster and protector use need one pin on the rotator, and
        // joker use needs two.
        for (int pins = 0; pins <= 2; pins++)
        {
            Tap("btn_joker");
            Assert.Equal(pins >= 1, popup.btn_blaster_use.interactable);
            Assert.Equal(pins >= 1, popup.btn_protector_use.interactable);
            Assert.Equal(pins >= 2, popup.btn_joker_use.interactable);
            FireAndLand();
        }
    }

    [Fact]
    public void FirstLaunchSetsUpHelpersAndSignsIn()
    {
        Load(1);
        // The default of -1 tells a missing key apart from a saved zero.
        Assert.Equal(3, PlayerPrefs.GetInt("pref_helper_blaster", -1));
        Assert.Equal(0, PlayerPrefs.GetInt("pref_helper_protector", -1));
        Assert.Equal(3, PlayerPrefs.GetInt("pref_helper_joker", -1));
        string id = PlayerPrefs.GetString("user_id");
        Assert.Equal(FirebaseAuth.DefaultInstance.CurrentUser.UserId, id);
        Assert.Equal(id, PlayerPrefs.GetString("name"));
        // Only the start of the record is matched: an empty name, the id and a score of 0.
        Assert.True(Printed("Users/" + id + " = {\"name\":\"\",\"id\":\"" + id + "\",\"score\":0"));
        Assert.True(Social.localUser.authenticated);
        Assert.True(Printed("score 0 reported to YOUR_LEADERBOARD_ID"));
    }

    [Fact]
    public void ARefusedSignInIsNotAskedAgainOnTheNextLaunch()
    {
        // The refusal is set before Load, so the first launch's sign-in fails.
        PlayGamesPlatform.refuseSignIn = true;
        Load(1);
        PlayGamesPlatform.refuseSignIn = false;
        // The default of 1 means a missing key would fail the check; only a saved 0 passes.
        Assert.Equal(0, PlayerPrefs.GetInt("request_sign_in", 1));
        Assert.Equal(1, Count("[SignIn]"));
        // A marker value: if the second launch set the helpers up again, it would be overwritten
        // with 3.
        PlayerPrefs.SetInt("pref_helper_blaster", 1);
        Load(1, fresh: false);
        Assert.Equal(2, Count("user_check"));
        // user_check appears twice but [SignIn] only once, so the second launch ran its check
        // without trying to sign in.
        Assert.Equal(1, Count("[SignIn]"));
        Assert.False(Social.localUser.authenticated);
        Assert.Equal(1, PlayerPrefs.GetInt("pref_helper_blaster", -1));
    }

    [Fact]
    public void LeaderboardScoreIsReportedOnlyWhenSignedIn()
    {
        PlayGamesPlatform.Instance.SignOut();
        // Without a sign-in, the score is only logged as failed, with the score and board
        // appended.
        AuthLogin.LogScoreInGameService(70, "board");
        Assert.True(Printed("[Leaderboard] -Authentication failed.70:board"));
        Assert.False(Printed("reported"));
        // The empty callback signs the player in directly for the second report.
        PlayGamesPlatform.Instance.localUser.Authenticate(success => { });
        AuthLogin.LogScoreInGameService(70, "board");
        Assert.True(Printed("score 70 reported to board"));
        Assert.True(Printed("[Leaderboard] -Sum:70 :success"));
    }

    [Fact]
    public void AdsLoadAndAWatchedVideoGrantsAProtector()
    {
        Load(1);
        Assert.True(Printed("[Admob] HandleAdLoaded event received"));
        // Each kind of ad loads once at startup.
        Assert.Equal(1, Count("[Admob] HandleInterstitialLoaded"));
        Assert.Equal(1, Count("[Admob] HandleRewardBasedVideoLoaded"));
        Tap("btn_protector");
        Tap("btn_protector_watch");
        Assert.Equal("protector", PopupManager.rewardFor);
        Assert.True(HelperManager.protectorActive);
        Assert.Null(Shown());
        // The video loads again after it has been watched.
        Assert.Equal(2, Count("[Admob] HandleRewardBasedVideoLoaded"));
        Find<_Admob>().interstitial.Show();
        // Showing the interstitial also starts a new load.
        Assert.Equal(2, Count("[Admob] HandleInterstitialLoaded"));
        // The protector ends within 31 seconds of being granted.
        Seconds(31);
        Assert.False(HelperManager.protectorActive);
    }

    [Fact]
    public void EachRewardGrantsItsHelper()
    {
        Load(1);
        // the scene loaded again: the video's handlers of the first load are gone with it
        Load(1, fresh: false);
        _Admob admob = Find<_Admob>();
        // Each row gives a reward key, the pref it raises and by how much; the x3 rewards add 3 to
        // the same prefs.
        foreach ((string reward, string pref, int added) in new[] { ("blaster", "pref_helper_blaster", 1), ("joker", "pref_helper_joker", 1), ("blasterx3", "pref_helper_blaster", 3), ("jokerx3", "pref_helper_joker", 3) })
        {
            // The count is read again for each row, so the rows build on each other without
            // upsetting each check.
            int before = PlayerPrefs.GetInt(pref, 0);
            PopupManager.rewardFor = reward;
            admob.rewardBasedVideo.Show();
            Assert.Equal(before + added, PlayerPrefs.GetInt(pref, 0));
        }
    }

    [Fact]
    public void ClaimPopupVideoGrantsItsHelper()
    {
        Load(1);
        Find<PopupManager>().showPopup("claim", "joker");
        Tap("btn_claim_joker");
        Assert.Equal("joker", PopupManager.rewardFor);
        // Four is the 3 of a first launch plus the 1 claimed.
        Assert.Equal(4, PlayerPrefs.GetInt("pref_helper_joker", 0));
    }

    [Fact]
    public void SoundsPlayByNameAndRise()
    {
        Load(1);
        AudioController audio = Find<AudioController>();
        audio.Play("3");
        Assert.True(Printed("Sound: 3"));
        // A name that is not known makes Play throw NullReferenceException.
        Assert.Throws<NullReferenceException>(() => audio.Play("none"));
        for (int i = 0; i < 8; i++)
            audio.playSound();
        // Skip(1) drops the "3" played above; playSound climbs from 1 to 7 and wraps back to 1 on
        // the eighth call.
        Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "1" }, Sounds().Skip(1));
        // Playing Fail resets the climb, so the next playSound plays 1 again.
        audio.Play("Fail");
        audio.playSound();
        Assert.Equal("1", Sounds().Last());
        for (int i = 0; i < 200; i++)
            audio.PlayRand();
        // Skip(11) drops the 11 sounds played earlier; 7 must come up at least once in the 200
        // random plays.
        Assert.Contains("7", Sounds().Skip(11));
    }

    /// <summary>
    /// Trim removes the carriage return that splitting on \n alone would leave behind.
    /// </summary>
    string[] Sounds() => Output().Split('\n').Where(line => line.StartsWith("Sound: ")).Select(line => line.Substring(7).Trim()).ToArray();

    [Fact]
    public void SplashFadesAndLoadsTheGame()
    {
        Load(0);
        CanvasScaler scaler = Find<CanvasScaler>();
        Assert.Equal(1080, scaler.referenceResolution.x);
        Assert.Equal(1920, scaler.referenceResolution.y);
        Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, scaler.uiScaleMode);
        // The game scene is not there yet; within two seconds the splash image is disabled and
        // MainGame exists.
        Assert.Null(GameObject.Find("MainGame"));
        Seconds(2);
        Assert.NotNull(GameObject.Find("MainGame"));
        Assert.False(GameObject.Find("img_splash").GetComponent<Image>().enabled);
    }

    [Fact]
    public void SplashThatLoadsNothingShowsTheVersion()
    {
        // Added as scene 2: a splash built with false, which loads no game.
        SceneManager.buildSettings.Add(() => Scenes.Splash(false));
        Load(2);
        Seconds(2);
        // Only the "Ver. 1.0 " prefix is checked.
        Assert.StartsWith("Ver. 1.0 ", TextOf("txt_version"));
        Assert.Null(GameObject.Find("MainGame"));
    }

    [Fact]
    public void PinCounterShowsTheLandedPins()
    {
        Load(1);
        FireAndLand();
        FireAndLand();
        Assert.Equal("2", TextOf("txt_pin_count"));
    }

    [Fact]
    public void EachTileValueHasItsColour()
    {
        Colors colors = new Colors();
        // The values 2, 4, ... up to 65536 (2^1 to 2^16) must each map to their own colour.
        int[] values = Enumerable.Range(1, 16).Select(k => 1 << k).ToArray();
        Assert.Equal(16, values.Select(colors.getColor).Distinct().Count());
        Assert.Equal(colors.c65536, colors.getColor(65536));
        // The value 3, not a power of two, gets the same colour as 65536.
        Assert.Equal(colors.c65536, colors.getColor(3));
    }

    /// <summary>
    /// Two empty Singleton subclasses, so each check has its own Instance.
    /// </summary>
    class Solo : Singleton<Solo>
    {
    }

    class Early : Singleton<Early>
    {
    }

    [Fact]
    public void SingletonKeepsTheFirstInstance()
    {
        Load(0);
        Solo first = new GameObject("first").AddComponent<Solo>();
        new GameObject("second").AddComponent<Solo>();
        // The second instance removes its whole GameObject, not just the component.
        Assert.Null(GameObject.Find("second"));
        Assert.Same(first, Solo.Instance);
        // read before its Awake, the placed instance is found in the scene and then kept
        Early early = null;
        SceneManager.buildSettings.Add(() =>
        {
            new GameObject("early").AddComponent<Early>();
            early = Early.Instance;
        });
        Load(2);
        Assert.NotNull(GameObject.Find("early"));
        // After Awake has run, the instance read early is still the one kept.
        Assert.Same(early, Early.Instance);
    }
}

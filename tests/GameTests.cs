/*
 * Plays the game's MainMenu and GamePlay scenes end to end under xUnit. Each test empties
 * PlayerPrefs, starts a scene, then clicks UI methods by object name, advances game time, fires
 * triggers and collisions, and asserts on active objects, labels, PlayerPrefs and captured console
 * output. The helpers build on each other: Start seeds prefs, Play adds the objective's OK and the
 * intro countdown, and Win adds the kills that finish a level. The constructor sends Console
 * output into the shared log, which tests search for ad and URL messages, and Dispose fails any
 * test whose log mentions an exception.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene that the start builds, with PlayerPrefs emptied, and plays it as a
/// player and the engine would: taps, keys, touches and time.
/// </summary>
public class GameTests : System.IDisposable
{
    /// <summary>
    /// Unity names instantiated copies with a "(Clone)" suffix. The bus is Bus1 because
    /// TCS_GameplayHandler takes vehicles[SelectedPlayer - 1], and SelectedPlayer defaults to 1
    /// once prefs are emptied.
    /// </summary>
    const string Bus = "Bus1(Clone)", Enemy = "Enemy1(Clone)", InterstitialShown = "Interstitial shown";
    /// <summary>
    /// Holds all console output for one test. Tests that check only later output clear it first
    /// with GetStringBuilder().Clear().
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one. Show runs before
    /// Console.SetOut, so anything it prints stays out of this test's log.
    /// </summary>
    public GameTests()
    {
        // As at a fresh start, the process-wide rewarded video holds no ad yet.
        if (GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded())
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance.Show();
        System.Console.SetOut(log);
        // These static flags outlive scene loads, so a bus unlocked in one test would otherwise
        // carry into the next.
        GamePlayScript.isBus2Unlocked = GamePlayScript.isBus3Unlocked = GamePlayScript.isBus4Unlocked = false;
    }

    // A script's exception, which the engine only logs, fails the test.
    public void Dispose() { Assert.DoesNotContain("Exception", log.ToString()); }

    /// <summary>
    /// Prefs are set in the given order, so a repeated key keeps its last value. They are all
    /// written before the scene starts, so scripts that read prefs while loading see them.
    /// </summary>
    static void Start(int scene, params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Scenes.Start(scene);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so On is false for both inactive and absent
    /// objects.
    /// </summary>
    static GameObject O(string name) { return GameObject.Find(name); }
    static bool On(string name) { return O(name) is not null; }
    /// <summary>
    /// A missing object or Text component throws here, which fails the test.
    /// </summary>
    static string Label(string name) { return O(name).GetComponent<Text>().text; }
    static float EnemyFill(string name) { return O(name).GetComponent<EnemyHealthController>().HealthImage.fillAmount; }
    static float BusFill() { return O(Bus).GetComponent<PlayerHealthController>().HealthImage.fillAmount; }
    static bool Drives(string name) { return O(name).GetComponent<RCC_CarControllerV3>().canControl; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// A false result from Host.Click fails the test at the call, not at some later assertion.
    /// </summary>
    static void Click(string name, string method, object arg = null) { Assert.True(Host.Click(name, method, arg)); }

    // The level from its objective's OK to the end of the intro countdown.
    static void Play(int level, params (string, int)[] prefs)
    {
        // CurrentLevel is appended last, so it overrides any CurrentLevel the caller passes in
        // prefs.
        Start(Scenes.GamePlay, prefs.Append(("CurrentLevel", level)).ToArray());
        Click("GamePlay", "OkButtonClicked");
        // ArenaIntroHandsOverAfterTheCountdown shows the handover between 4.9 s and 5.1 s after
        // OK, so 5 s ends just past it.
        Host.Run(5);
    }

    // Three weapon hits on every AI car, past the 10 s cooldown, kill them all.
    static void Win(int level, params (string, int)[] prefs)
    {
        // Win passes prefs through Start, so only keys written during play remain afterwards.
        Play(level, prefs);
        for (int round = 0; round < 3; round++)
        {
            // Trigger results are not asserted, so names with no car at this level, such as Enemy3
            // to Enemy5 on level 2, don't stop the loop.
            for (int i = 1; i <= 5; i++)
                Host.Trigger("Weapon", "Enemy" + i + "(Clone)");
            Host.Run(10.5);
        }
        Assert.True(On("GameComplete"));
    }

    // GameOverAD and GameCompleteAD end the level alike.
    void EndsWith(string dialogue)
    {
        // Only instance members can read the log, so this helper is not static.
        Assert.True(On(dialogue));
        Assert.False(On("TimeBar"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(InterstitialShown, log.ToString());
    }

    /// <summary>
    /// LevelStartsFrozenUntilObjectiveOk shows the timer at 02:00, so 120 s after OK it reaches
    /// zero.
    /// </summary>
    static void Fail()
    {
        Click("GamePlay", "OkButtonClicked");
        Host.Run(120);
        Assert.True(On("GameFail"));
    }

    [Fact]
    public void ConsentPopup()
    {
        Start(Scenes.MainMenu);
        Assert.Equal(0, PlayerPrefs.GetInt("GDRPEnable", -1));
        Click("GDRPPopup", "AcceptedButtonClicked");
        Assert.Equal(new[] { false, true, false, true }, new[] { "AcceptButton", "AfterAccept", "OkButton", "AfterOk" }.Select(On));
        Click("GDRPPopup", "OnPrivacyButtonClicked");
        // Opening the privacy page is seen only through the line it logs.
        Assert.Contains("OpenURL https://privacy.example/policy", log.ToString());
        Click("GDRPPopup", "OnOkButtonClicked");
        Assert.False(On("GDRPPopup"));
        Assert.Equal(1, PlayerPrefs.GetInt("GDRPEnable"));
        Scenes.Start(Scenes.MainMenu);
        Assert.Equal(1, PlayerPrefs.GetInt("GDRPEnable"));
    }

    [Fact]
    public void BusSelection()
    {
        // 12500 is shown as "12,500". With Bus3UnLocked set, the third bus shows Select and an
        // empty price. The fourth shows 15,000 and no LeftButton, which marks it as the last.
        Start(Scenes.MainMenu, ("UserCash", 12500), ("Bus3UnLocked", 1));
        Assert.Equal("12,500", Label("UserCash"));
        Assert.False(On("RightButton"));
        Click("PlayerSelection", "LeftButtonClicked");
        Assert.True(On("Bus2") && On("Lock") && On("RightButton"));
        Assert.False(On("Bus1") || On("Select"));
        Assert.Equal("5,000 Coins", Label("BusPrice"));
        Click("PlayerSelection", "LeftButtonClicked");
        Assert.True(On("Bus3") && On("Select"));
        Assert.Equal("", Label("BusPrice"));
        Click("PlayerSelection", "LeftButtonClicked");
        Assert.Equal("15,000 Coins", Label("BusPrice"));
        Assert.False(On("LeftButton"));
        Click("PlayerSelection", "RightButtonClicked");
        // totalLocks is written only after the scene has started. Level3 then turning interactable
        // on Select shows the level list is rebuilt from prefs at that point.
        PlayerPrefs.SetInt("totalLocks", 3);
        Click("PlayerSelection", "SelectButtonClicked");
        Assert.Equal(3, PlayerPrefs.GetInt("SelectedPlayer"));
        Assert.True(O("Level3").GetComponent<Button>().interactable);
    }

    [Fact]
    public void BusPurchaseWithCoins()
    {
        // 4,500 is under Bus2's 5,000 price, so the first unlock changes nothing. addCash adds
        // 500, making exactly 5,000, so the purchase leaves 0.
        Start(Scenes.MainMenu, ("UserCash", 4500));
        Click("PlayerSelection", "LeftButtonClicked");
        Click("PlayerSelection", "UnlockButtonClicked");
        Assert.Equal(4500, PlayerPrefs.GetInt("UserCash"));
        Assert.False(PlayerPrefs.HasKey("Bus2UnLocked"));
        Assert.True(On("Lock"));
        Click("PlayerSelection", "addCash");
        Click("PlayerSelection", "UnlockButtonClicked");
        // The -1 default proves UserCash was written as 0, not removed.
        Assert.Equal(0, PlayerPrefs.GetInt("UserCash", -1));
        Assert.Equal("0", Label("UserCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bus2UnLocked"));
        Assert.False(On("Lock"));
        Assert.Equal("", Label("BusPrice"));
        // Leaving the second bus and coming back checks that the unlock lasts past a redisplay.
        Click("PlayerSelection", "RightButtonClicked");
        Click("PlayerSelection", "LeftButtonClicked");
        Assert.False(On("Lock"));
    }

    [Fact]
    public void AddCash()
    {
        Start(Scenes.MainMenu);
        Assert.Equal("0", Label("UserCash"));
        Click("PlayerSelection", "addCash");
        Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
        Assert.Equal("500", Label("UserCash"));
    }

    [Fact]
    public void LevelListUnlockAllAndBack()
    {
        // By default only Level1 is open. Unlock-all opens all nine, hides UnlockLevels and sets
        // totalLocks to 9, while the interstitial waits for Back.
        Start(Scenes.MainMenu);
        Assert.True(O("Level1").GetComponent<Button>().interactable && !On("Lock1"));
        Assert.False(O("Level2").GetComponent<Button>().interactable || !On("Lock2"));
        Click("LevelSelection", "UnlockAllLevels");
        Assert.All(Enumerable.Range(1, 9), i => Assert.True(O("Level" + i).GetComponent<Button>().interactable && !On("Lock" + i)));
        Assert.False(On("UnlockLevels"));
        Assert.Equal(9, PlayerPrefs.GetInt("totalLocks"));
        Assert.DoesNotContain(InterstitialShown, log.ToString());
        Click("LevelSelection", "BackButtonClicked");
        Assert.Contains(InterstitialShown, log.ToString());
    }

    /// <summary>
    /// totalLocks 10 opens just the nine buttons there are. InAppAllLevels opens all nine and,
    /// unlike totalLocks, hides UnlockLevels.
    /// </summary>
    [Theory]
    [InlineData("totalLocks", 3, 3)]
    [InlineData("totalLocks", 10, 9)]
    [InlineData("InAppAllLevels", 1, 9)]
    public void LevelListOpensLevelsFromPrefs(string key, int value, int open)
    {
        Start(Scenes.MainMenu, (key, value));
        // A level counts as open only when its button is interactable and its lock is hidden; each
        // level i must be open exactly when i <= open.
        Assert.All(Enumerable.Range(1, 9), i => Assert.Equal(i <= open, O("Level" + i).GetComponent<Button>().interactable && !On("Lock" + i)));
        Assert.Equal(key != "InAppAllLevels", On("UnlockLevels"));
    }

    [Fact]
    public void LevelPickLoadsGamePlayWithTheSelectedBus()
    {
        // SelectedPlayer 3 picks vehicles[2], whose copy is Bus3(Clone).
        Start(Scenes.MainMenu, ("SelectedPlayer", 3));
        Click("LevelSelection", "LevelButtonClicked", 2);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Contains(InterstitialShown, log.ToString());
        Assert.Equal("GamePlay", Scene());
        Assert.True(On("Bus3(Clone)"));
    }

    [Fact]
    public void LevelStartsFrozenUntilObjectiveOk()
    {
        // Time.timeScale is 0 until OK, so the 3 s run leaves the timer at 02:00. One second after
        // OK it reads 01:59.
        Start(Scenes.GamePlay, ("CurrentLevel", 2));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0/2", Label("EnemiesLeft"));
        Assert.Equal(new[] { false, true, false }, new[] { "Layout1", "Layout2", "Layout3" }.Select(On));
        Host.Run(3);
        Assert.Equal("02:00", Label("TimeText"));
        Click("GamePlay", "OkButtonClicked");
        Assert.Equal(1, Time.timeScale);
        Assert.False(On("Objective"));
        Host.Run(1);
        Assert.Equal("01:59", Label("TimeText"));
    }

    [Theory]
    [InlineData(3, "0/3", "Layout3")]
    [InlineData(8, "0/5", "Layout2")]
    [InlineData(10, "0/5", "Layout1")]
    public void KillTargetIsCappedAtFiveAndLayoutFollowsLevel(int level, string label, string layout)
    {
        // The kill target caps at five: level 3 needs 3, and levels 8 and 10 need 5. The layout
        // cases tested are 3 to Layout3, 8 to Layout2 and 10 to Layout1.
        Start(Scenes.GamePlay, ("CurrentLevel", level));
        Assert.Equal(label, Label("EnemiesLeft"));
        Assert.All(new[] { "Layout1", "Layout2", "Layout3" }, name => Assert.Equal(name == layout, On(name)));
    }

    [Fact]
    public void TimerRunsOutIntoTheFailDialogue()
    {
        // With no CurrentLevel, the level runs on the scene's default. After 119 s it reads 00:01,
        // and one more second brings GameFail.
        Start(Scenes.GamePlay);
        Click("GamePlay", "OkButtonClicked");
        Host.Run(119);
        Assert.Equal("00:01", Label("TimeText"));
        Assert.False(On("GameFail"));
        Host.Run(1);
        EndsWith("GameFail");
    }

    [Fact]
    public void CombatWeaponKillsAndContactHurts()
    {
        // On level 2 one weapon hit leaves 0.6 of the bar, and three hits 10.5 s apart kill the
        // car. Its particle is gone within 1.1 s. Contact then costs the bus 10 of 150, about
        // 0.933, and costs the car 10 health.
        Play(2);
        Assert.True(Host.Trigger("Weapon", Enemy));
        Assert.Equal(0.6f, EnemyFill(Enemy), 3);
        Host.Run(10.5);
        Host.Trigger("Weapon", Enemy);
        Host.Run(10.5);
        Host.Trigger("Weapon", Enemy);
        Assert.False(On(Enemy));
        Assert.True(On("Particle(Clone)"));
        Host.Run(1.1);
        Assert.False(On("Particle(Clone)"));
        Assert.Equal("1/2", Label("EnemiesLeft"));
        Assert.True(Host.Collide(Bus, "Enemy2(Clone)"));
        Assert.Equal(1 - 10f / 150, BusFill(), 3);
        Assert.Equal(0.9f, EnemyFill("Enemy2(Clone)"), 3);
        Assert.Equal(90, O("Enemy2(Clone)").GetComponent<EnemyHealthHandler>().Health);
    }

    /// <summary>
    /// A hit takes 40% on level 2 and 35% on level 4.
    /// </summary>
    [Theory]
    [InlineData(2, 0.6f)]
    [InlineData(4, 0.65f)]
    public void WeaponDamageDependsOnLevel(int level, float fill)
    {
        Play(level);
        Host.Trigger("Weapon", Enemy);
        Assert.Equal(fill, EnemyFill(Enemy), 3);
    }

    [Fact]
    public void HitCooldowns()
    {
        // Example with the bus at 150. At t=0 a contact takes 10 from each. At t=2 every cooldown
        // still runs. At t=3.5 the bus drops to 130. At t=6 the handler drops to 80, but the bus's
        // last hit was only 2.5 s ago. At t=9.5 the bus reaches 120. At t=10.5 the controller's 10
        // s has passed, so the fill drops to 0.8.
        Play(1);
        var handler = O(Enemy).GetComponent<EnemyHealthHandler>();
        // Player 3 s, EnemyHealthHandler 5 s, EnemyHealthController 10 s.
        foreach (var (wait, bus, handlerHealth, enemy) in new[] { (0, 140, 90, 0.9f), (2, 140, 90, 0.9f), (1.5, 130, 90, 0.9f), (2.5, 130, 80, 0.9f), (3.5, 120, 80, 0.9f), (1, 120, 80, 0.8f) })
        {
            Host.Run(wait);
            Host.Collide(Bus, Enemy);
            Assert.Equal(bus / 150f, BusFill(), 3);
            Assert.Equal(handlerHealth, handler.Health);
            Assert.Equal(enemy, EnemyFill(Enemy), 3);
        }
    }

    [Fact]
    public void PlayerDeathShowsFailDialogueAndGameOverCanvas()
    {
        // The 3.1 s gap clears the 3 s player cooldown. Fifteen contacts of 10 each empty the
        // 150-point bar.
        Play(1);
        for (int i = 0; i < 15; i++)
        {
            Host.Collide(Bus, Enemy);
            Host.Run(3.1);
        }
        Assert.True(On("GameFail") && On("GameOverCanvas"));
        Assert.False(On(Bus) || On("GameplayCanvas"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(InterstitialShown, log.ToString());
    }

    [Fact]
    public void LevelCompleteRewardsThenShowsTheDialogue()
    {
        // Each 10.5 s wait comes before a hit, so the first lands after the intro and each later
        // one clears the cooldown. Winning level 2 with totalLocks 2 raises it to 3 and adds 1000
        // to UserCash, from 100 to 1100. The dialogue appears between 3.4 s and 3.6 s later.
        Play(2, ("totalLocks", 2), ("UserCash", 100));
        for (int hit = 0; hit < 3; hit++)
        {
            Host.Run(10.5);
            Host.Trigger("Weapon", Enemy);
            Host.Trigger("Weapon", "Enemy2(Clone)");
        }
        Assert.True(O("Cup").GetComponent<Animator>().enabled && On("CupCollect"));
        Assert.True(O("Platform").GetComponent<Animator>().GetBool("PlatformEngaged"));
        Assert.Equal(3, PlayerPrefs.GetInt("totalLocks"));
        Assert.Equal(1100, PlayerPrefs.GetInt("UserCash"));
        Host.Run(3.4);
        Assert.Equal("2/2", Label("EnemiesLeft"));
        Assert.False(On("GameComplete"));
        Assert.DoesNotContain(InterstitialShown, log.ToString());
        Host.Run(0.2);
        EndsWith("GameComplete");
    }

    [Fact]
    public void TotalLocksAdvanceOnlyFromTheHighestOpenLevel()
    {
        // Level 2 is below the highest open level, 5, so totalLocks stays.
        Win(2, ("totalLocks", 5));
        Assert.Equal(5, PlayerPrefs.GetInt("totalLocks"));
    }

    [Theory]
    [InlineData(3, "Bus2UnLocked")]
    [InlineData(4, null)]
    [InlineData(5, "Bus3UnLocked")]
    [InlineData(7, "Bus4UnLocked")]
    public void BusesUnlockAtLevelsThreeFiveAndSeven(int level, string key)
    {
        // Win empties prefs first, so any Bus key comes from this win alone. Level 3 writes
        // Bus2UnLocked, level 4 writes none, level 5 Bus3UnLocked and level 7 Bus4UnLocked.
        Win(level);
        Assert.Equal(key == null ? new string[0] : new[] { key }, Host.Prefs.Select(p => p.Key).Where(k => k.StartsWith("Bus")));
    }

    [Fact]
    public void CompleteDialogueNextLoadsTheNextLevel()
    {
        // Next stores level 2 and reloads GamePlay, whose target of two confirms the new level.
        Win(1);
        Click("GameComplete", "NextButtonClicked");
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("GamePlay", Scene());
        Assert.Equal("0/2", Label("EnemiesLeft"));
    }

    [Fact]
    public void NextPastLevelNineGoesHome()
    {
        // The log is cleared so that the interstitial from the complete dialogue can't satisfy the
        // later check. Next stores 10 but returns to MainMenu.
        Win(9);
        log.GetStringBuilder().Clear();
        Click("GameComplete", "NextButtonClicked");
        Assert.Equal(10, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.Equal("MainMenu", Scene());
        Assert.Contains(InterstitialShown, log.ToString());
    }

    [Fact]
    public void FailDialogueRestartAndHome()
    {
        // Restart keeps CurrentLevel 3, shown by the 0/3 target and the reopened objective.
        Start(Scenes.GamePlay, ("CurrentLevel", 3));
        Fail();
        Click("GameFail", "RestartButtonClicked");
        Assert.Equal("GamePlay", Scene());
        Assert.True(On("Objective") && !On("GameFail"));
        Assert.Equal("0/3", Label("EnemiesLeft"));
        Fail();
        log.GetStringBuilder().Clear();
        Click("GameFail", "HomeButtonClicked");
        Assert.Equal("MainMenu", Scene());
        Assert.Contains(InterstitialShown, log.ToString());
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        // Escape pauses like the pause button and shows an interstitial. Home from a pause leaves
        // timeScale at 1 in the menu.
        Start(Scenes.GamePlay);
        Click("GamePlay", "OkButtonClicked");
        Host.Press(KeyCode.Escape);
        Assert.True(On("PauseDialogue"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(InterstitialShown, log.ToString());
        Click("Pause", "ResumeButtonClicked");
        Assert.False(On("PauseDialogue"));
        Assert.Equal(1, Time.timeScale);
        Click("Pause", "PauseButtonClicked");
        Click("Pause", "RestartButtonClicked");
        Assert.True(On("Objective") && !On("PauseDialogue"));
        Click("Pause", "PauseButtonClicked");
        Click("Pause", "HomeButtonClicked");
        Assert.Equal("MainMenu", Scene());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ArenaIntroHandsOverAfterTheCountdown()
    {
        // Level 7 has five AI cars, one per AISpawn point.
        var cars = Enumerable.Range(1, 5).Select(i => "Enemy" + i + "(Clone)").ToArray();
        // Shuffled points: three loads all in the inspector's order would be a 1 in 1.7 million chance.
        Assert.Contains(false, Enumerable.Range(0, 3).Select(_ =>
        {
            Start(Scenes.GamePlay, ("CurrentLevel", 7));
            // Only x is compared. Contains(false) passes if any of the three loads differs from
            // the inspector order.
            return Enumerable.Range(1, 5).All(i => O(cars[i - 1]).transform.position.x == O("AISpawn" + i).transform.position.x);
        }).ToList());
        Assert.All(cars, car => Assert.False(Drives(car)));
        // The sorted x lists match, so every spawn point holds one car even when the order is
        // shuffled.
        Assert.Equal(Enumerable.Range(1, 5).Select(i => O("AISpawn" + i).transform.position.x).OrderBy(x => x),
            cars.Select(car => O(car).transform.position.x).OrderBy(x => x));
        Assert.Same(O(Bus).transform, Object.FindObjectOfType<RCC_AIWaypointsContainer>().target);
        Assert.True(On("IntroCamera") && !On("VehicleCamera") && !On("GameplayCanvas"));
        Click("GamePlay", "OkButtonClicked");
        // At 4.9 s after OK nothing is handed over; by 5.1 s every car drives and the gameplay
        // camera and canvas replace the intro.
        Host.Run(4.9);
        Assert.False(Drives(Bus) || On("VehicleCamera"));
        Host.Run(0.2);
        Assert.All(cars.Append(Bus), car => Assert.True(Drives(car)));
        Assert.True(On("VehicleCamera") && On("GameplayCanvas"));
        Assert.False(On("IntroCamera") || On("SkipButton"));
    }

    [Fact]
    public void SkipIntroHandsOverAtOnce()
    {
        // One second into the intro, SkipIntro hands over at once, the same as the full countdown
        // does.
        Start(Scenes.GamePlay);
        Click("GamePlay", "OkButtonClicked");
        Host.Run(1);
        Click("Arena", "SkipIntro");
        Assert.True(Drives(Bus) && Drives(Enemy) && On("VehicleCamera") && On("GameplayCanvas"));
        Assert.False(On("IntroCamera") || On("SkipButton"));
    }

    [Fact]
    public void HudAndOptions()
    {
        // On level 1 the energy and NoS bars start full, with no points and the over-speed bar
        // off. OptionsMenu toggles: the first call pauses audio and time, and the second undoes
        // both.
        Play(1);
        Assert.Equal(1, O("EnergyBar").GetComponent<Slider>().value);
        Assert.Equal(1, O("NosBar").GetComponent<Slider>().value);
        Assert.Equal("0", Label("Points"));
        Assert.False(O("OverSpeedBar").GetComponent<Animator>().GetBool("BarEnabled"));
        Click("HUD", "OptionsMenu");
        Assert.True(On("OptionsMenu") && AudioListener.pause);
        Assert.Equal(0, Time.timeScale);
        // In this game EnableSound stores PlayerVolume 1 and shows the SoundOff icon. After
        // RestartScene the volume is 0 and the icon stays, since prefs survive the reload.
        Click("HUD", "EnableSound");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerVolume"));
        Assert.Equal("SoundOff", O("SoundIcon").GetComponent<Image>().sprite.name);
        Click("HUD", "OptionsMenu");
        Assert.False(On("OptionsMenu") || AudioListener.pause);
        Assert.Equal(1, Time.timeScale);
        // The bus is moved away so that ResetCar's return to SpawnPoint can be seen.
        O(Bus).transform.position = new Vector3(30, 0, 30);
        Click("HUD", "ResetCar");
        Assert.Equal(O("SpawnPoint").transform.position, O(Bus).transform.position);
        Click("HUD", "RestartScene");
        Assert.True(On("Objective"));
        Assert.Equal(0, AudioListener.volume);
        Click("HUD", "OptionsMenu");
        Assert.Equal("SoundOff", O("SoundIcon").GetComponent<Image>().sprite.name);
        Click("HUD", "MainMenu");
        Assert.Equal("MainMenu", Scene());
    }

    [Fact]
    public void TiltInfoShowsForAChopper()
    {
        // GamePlay is built as usual, then vehicles[0] gets a ChopperController. Emptied prefs
        // default SelectedPlayer to 1, so that vehicle is the one used.
        Start(Scenes.MainMenu);
        Host.Register("GamePlay", () =>
        {
            Scenes.BuildGamePlay();
            Object.FindObjectOfType<TCS_GameplayHandler>().vehicles[0].AddComponent<ChopperController>();
        });
        Assert.False(On("TiltInfo"));
        Click("LevelSelection", "LevelButtonClicked", 1);
        Assert.True(On("TiltInfo"));
    }

    [Fact]
    public void AdsBannerInMenuInterstitialAndRewardedVideo()
    {
        // The menu loads a banner, Back shows an interstitial and the video button shows a
        // rewarded video. After the log is cleared, loading GamePlay loads no banner.
        Start(Scenes.MainMenu);
        Assert.Contains("HandleAdLoaded event received", log.ToString());
        Click("LevelSelection", "BackButtonClicked");
        Assert.Contains(InterstitialShown, log.ToString());
        Click("PlayerSelection", "VideoButtonClicked");
        Assert.Contains("Rewarded video shown", log.ToString());
        log.GetStringBuilder().Clear();
        Scenes.Start(Scenes.GamePlay);
        Assert.DoesNotContain("HandleAdLoaded event received", log.ToString());
    }

    [Fact]
    public void NoAdsStopsBannerAndInterstitialsButNotTheRewardedVideo()
    {
        // With No_Ads at 1 the banner and interstitials stay off, but the rewarded video still
        // shows.
        Start(Scenes.MainMenu, ("No_Ads", 1));
        Click("LevelSelection", "BackButtonClicked");
        Click("PlayerSelection", "VideoButtonClicked");
        Assert.DoesNotContain("HandleAdLoaded event received", log.ToString());
        Assert.DoesNotContain(InterstitialShown, log.ToString());
        Assert.Contains("Rewarded video shown", log.ToString());
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the game does and the rules it rests on, played on the start's scenes with its
/// commands, as a player and the Android side would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// The trigger under the bike's body, paired with a level object in touch commands.
    /// </summary>
    const string Body = "bike(Clone)/body/body_trigger";
    /// <summary>
    /// The clone scene 2 builds for level 0, which Play picks; another level shows up as
    /// levelN(Clone), as level1 and level12 do below.
    /// </summary>
    const string Level = "level0(Clone)";
    /// <summary>
    /// Gathers everything printed since the constructor, because the stubs report native calls,
    /// OpenURL and Quit by printing them.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>Each test starts as a fresh run: empty prefs, the game's statics as at launch, scene 0.</summary>
    public JobTests()
    {
        // Redirected before Host.Start so that the start's own prints, such as the banner request,
        // are caught too.
        Console.SetOut(output);
        // Clears the prefs held in memory for this run; a playerprefs.txt already on disk is only
        // overwritten at the next Save.
        PlayerPrefs.DeleteAll();
        GameController.CRASH_COUNT = 0;
        LevelSelector.SELECTED_LEVEL = 0;
        HouseBannerAdLoader.BANNER_AD_IMAGE_PATH = HouseBannerAdLoader.BANNER_AD_URL = null;
        // isFirstStart is private, so reflection puts it back to true; without this, the
        // constructor's start would not count as the first one and the banner-request test would
        // fail.
        typeof(HouseBannerAdLoader).GetField("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        // Engine.quit is static, so a quit from an earlier test would otherwise stay set.
        Engine.quit = false;
        Host.Start(1280);
    }

    /// <summary>
    /// Returns the whole buffer and not just this call's output, so Contains also matches earlier
    /// prints; tests clear the StringBuilder when they need only what comes later.
    /// </summary>
    string Run(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
        return output.ToString();
    }

    /// <summary>
    /// The short wait lets the level scene run its first frames before a test looks at it.
    /// </summary>
    void Play() { Run("click Canvas/start/btn_play", "click Canvas/levels/plates/plate0", "wait 0.1"); }

    void Touch(string target) { Run("touch " + Body + " " + Level + "/" + target); }

    /// <summary>A crash and its respawn time; the Android side answers an OnGameBreak with its callback.</summary>
    void Crash()
    {
        // CRASH_COUNT + 1 is the count once this crash has happened, and only even counts wait for
        // the Android callback: from 0 the crash is the first (odd, no callback), and from 1 it is
        // the second (even, callback sent).
        bool native = (GameController.CRASH_COUNT + 1) % 2 == 0;
        // Respawn takes about 3 s: the crash test finds the bike not yet moved at 2.88 s and moved
        // by 3.0 s, so 3.02 s covers it.
        Run("touch " + Body + " " + Level + "/ground", "wait 3.02");
        if (native) Run("GameController OnGameBreakCallback");
    }

    /// <summary>
    /// A path Find can't reach gives null, so the GetComponent call then throws
    /// NullReferenceException.
    /// </summary>
    static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }

    static string Label(string path) { return Get<Text>(path).text; }

    /// <summary>
    /// Also false for deactivated objects: a collected coin still exists but is no longer found.
    /// </summary>
    static bool Shown(string path) { return GameObject.Find(path) != null; }

    [Fact]
    public void MenuOpensOnTheStartMenuAndAsksForTheBanner()
    {
        Assert.True(Shown("Canvas/start"));
        Assert.False(Shown("Canvas/levels"));
        Assert.True(Shown("Canvas/start/btn_rate_us"));
        Assert.Contains("NativeHandler.showAdmobBannerAd()", output.ToString());
        // A later start resets the crash count to 0.
        GameController.CRASH_COUNT = 3;
        Host.Start(1280);
        Assert.Equal(0, GameController.CRASH_COUNT);
    }

    [Fact]
    public void PlayShowsTheLevelSelect()
    {
        // The click prints onMenuBreak for the Android side and swaps the start panel for the
        // level panel.
        Assert.Contains("NativeHandler.onMenuBreak()", Run("click Canvas/start/btn_play"));
        Assert.False(Shown("Canvas/start"));
        Assert.True(Shown("Canvas/levels"));
    }

    [Fact]
    public void PlatesShowTheStoredProgressAndPageByAWholePage()
    {
        // Two stars and 125 seconds for level 0, shown as 02:05 (2 × 60 + 5); a level with no
        // stored time shows --:--.
        PrefsHelper.SetLevelStars(0, 2);
        PrefsHelper.SetLevelTime(0, 125);
        PrefsHelper.UnlockLevel(1);
        Run("click Canvas/start/btn_play");
        string plate = "Canvas/levels/plates/plate";
        Assert.Equal(new[] { "1", "02:05", "2", "--:--" },
            new[] { Label(plate + "0/lbl_level"), Label(plate + "0/lbl_time"), Label(plate + "1/lbl_level"), Label(plate + "1/lbl_time") });
        // Earned stars are gold (1, 0.843, 0) and the rest stay white.
        Assert.Equal(new Color(1f, 0.843f, 0f), Get<Image>(plate + "0/star1").color);
        Assert.Equal(Color.white, Get<Image>(plate + "0/star2").color);
        Assert.True(Shown(plate + "0/disabled"));
        Assert.False(Shown(plate + "1/disabled"));
        // A page holds 12 plates: the next page shows levels 13 to 24, and going back from the
        // first page stays on level 1.
        Run("click Canvas/levels/btn_next");
        Assert.Equal("13", Label(plate + "0/lbl_level"));
        Assert.Equal("24", Label(plate + "11/lbl_level"));
        Run("click Canvas/levels/btn_previous");
        Assert.Equal("1", Label(plate + "0/lbl_level"));
        Run("click Canvas/levels/btn_previous");
        Assert.Equal("1", Label(plate + "0/lbl_level"));
    }

    [Fact]
    public void APlateClickPlaysItsLevel()
    {
        Play();
        // A plate click loads scene 2, which builds the chosen level.
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Shown(Level));
        Host.Start(1280);
        Run("click Canvas/start/btn_play", "click Canvas/levels/btn_next", "click Canvas/levels/plates/plate0");
        // Plate 0 on the second page selects the zero-based level 12.
        Assert.Equal(12, LevelSelector.SELECTED_LEVEL);
        Assert.True(Shown("level12(Clone)"));
    }

    [Fact]
    public void BackAndEscapeReturnToTheStartMenuAndEscapeThereExits()
    {
        Run("click Canvas/start/btn_play", "click Canvas/levels/btn_back");
        Assert.True(Shown("Canvas/start"));
        // Escape on the level panel only goes back to the start panel.
        Run("click Canvas/start/btn_play", "key Escape");
        Assert.True(Shown("Canvas/start"));
        Assert.False(Shown("Canvas/levels"));
        // Escape on the start panel asks the Android side via onMenuExit but does not quit;
        // quitting waits for the exit sequence, which quits at once when no banner is shown.
        Assert.Contains("NativeHandler.onMenuExit()", Run("key Escape"));
        Assert.False(Engine.quit);
        Run("Banner StartExitSequence");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ExitSequenceGrowsAShownBannerUntilItWasTapped()
    {
        // GetTempFileName creates an empty file, so the WWW stub finds it and returns a texture.
        string image = Path.GetTempFileName();
        Host.Start(1280);
        // The banner is shown after the 3 s wait, so the exit sequence doesn't quit yet and its
        // exit button is still hidden.
        Run("Banner SetBannerAdUrl http://ad.test", "Banner OnBannerAdAvailable " + image, "wait 3", "Banner StartExitSequence");
        Assert.False(Engine.quit);
        Assert.False(Shown("Banner/btn_exit"));
        Run("wait 2");
        // After 2 more seconds the banner has grown to at least 1.49 times its size, and only then
        // does its exit button quit.
        Assert.True(Get<Transform>("Banner/placeholder").localScale.x >= 1.49f);
        Run("click Banner/btn_exit");
        Assert.True(Engine.quit);
        Engine.quit = false;
        // The stored image path survives the restart, so the banner shows again; once it has been
        // tapped, the exit sequence quits straight away.
        Host.Start(1280);
        Run("wait 3", "click Banner/placeholder", "Banner StartExitSequence");
        Assert.True(Engine.quit);
        File.Delete(image);
    }

    [Fact]
    public void RateUsIsStoredAndOpensTheStore()
    {
        // Opens the store page; the next start hides the button, so the choice was stored.
        Assert.Contains("Application.OpenURL market://details?id=", Run("click Canvas/start/btn_rate_us"));
        Host.Start(1280);
        Assert.False(Shown("Canvas/start/btn_rate_us"));
    }

    [Fact]
    public void MoreGamesAndWhatsNewOpenTheirLinks()
    {
        string printed = Run("click Canvas/start/btn_more_games", "click Canvas/start/btn_whats_new");
        Assert.Contains("NativeHandler.toMoreApps()", printed);
        Assert.Contains("Application.OpenURL http://ixmelix.com", printed);
    }

    [Fact]
    public void GarageLoadsTheNextScene()
    {
        // Scene 1 is loaded and the test expects no root objects in it.
        Run("click Canvas/start/btn_garage");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Empty(Engine.roots);
    }

    [Fact]
    public void HouseBannerIsAskedForOnLaterStartsFadesInAndOpensItsLink()
    {
        // The constructor's start is the first one, and it asks for no house banner.
        Assert.DoesNotContain("requestBannerAd", output.ToString());
        Host.Start(1280);
        Assert.Contains("NativeHandler.requestBannerAd()", output.ToString());
        string image = Path.GetTempFileName();
        // Once the link and image are known, the banner fades in to full white over the 3 s wait
        // and gets a sprite.
        Run("Banner SetBannerAdUrl http://ad.test", "Banner OnBannerAdAvailable " + image, "wait 3");
        Assert.Equal(Color.white, Get<Image>("Banner/placeholder").color);
        Assert.NotNull(Get<Image>("Banner/placeholder").sprite);
        Assert.Contains("Application.OpenURL http://ad.test", Run("click Banner/placeholder"));
        // Cleared so the check below sees only the third start, which already has an image and
        // asks for no new one.
        output.GetStringBuilder().Clear();
        Host.Start(1280);
        Run("wait 3");
        Assert.DoesNotContain("requestBannerAd", output.ToString());
        Assert.Equal(Color.white, Get<Image>("Banner/placeholder").color);
        // With the file deleted, the WWW stub returns no texture, so no banner is shown.
        File.Delete(image);
        // An image that can't be loaded shows no banner.
        Run("Banner OnBannerAdAvailable " + image, "wait 3");
        Assert.False(Shown("Banner/placeholder"));
    }

    [Fact]
    public void UiScalesToTheScreenWidth()
    {
        // The canvas scale is the width divided by 1280: 640 gives 0.5. At 400 it is further
        // multiplied by 1.5, which gives 0.46875.
        Host.Start(640);
        Assert.Equal(0.5f, Get<Transform>("Canvas/start").localScale.x);
        Host.Start(400);
        Assert.Equal(400f / 1280 * 1.5f, Get<Transform>("Canvas/start").localScale.x, 4);
    }

    [Fact]
    public void ALevelStartsWithItsBikeLivesAndTimer()
    {
        Play();
        Assert.True(Shown(Body));
        // Three lives; the level hides the admob banner and reports onGameEnter.
        Assert.Equal("3", Label("Canvas/lbl_lives"));
        Assert.Contains("NativeHandler.hideAdmobBannerAd()", output.ToString());
        Assert.Contains("NativeHandler.onGameEnter()", output.ToString());
        Run("wait 1.1");
        Assert.Equal("00:01", Label("Canvas/lbl_time"));
        // A later entry respawns through the callback, at the start and not at the last checkpoint.
        Touch("checkpoints/Checkpoint");
        Crash();
        output.GetStringBuilder().Clear();
        Run("GameController OnRestartClicked");
        Assert.DoesNotContain("onGameEnter", output.ToString());
        Assert.Equal(0f, Get<Transform>("bike(Clone)/body").position.x);
    }

    [Fact]
    public void TheBikeRidesOnTheButtonsJumpsAndTheCameraFollows()
    {
        Play();
        Rigidbody body = Get<Rigidbody>("bike(Clone)/body");
        // Throttle raises the forward speed and brake lowers it. Lean left gives positive z spin
        // and jump gives positive y speed.
        Run("GameController OnThrottlePressed true", "wait 0.5", "GameController OnThrottlePressed false");
        float speed = body.velocity.x;
        Assert.True(speed > 0);
        Run("GameController OnBrakePressed true", "wait 0.2", "GameController OnBrakePressed false");
        Assert.True(body.velocity.x < speed);
        Run("GameController OnLeanLeftPressed", "wait 0.1", "GameController OnLeanLeftReleased");
        Assert.True(body.angularVelocity.z > 0);
        Run("GameController OnJumpClicked");
        Assert.True(body.velocity.y > 0);
        // Moving the body to x = 40 brings the camera to within 2 units of it after 2 s.
        Run("move bike(Clone)/body 40 1 0", "wait 2");
        Assert.InRange(Get<Transform>("camera").position.x, 38f, 42f);
    }

    [Fact]
    public void ArrowKeysRideOffThePhoneBuild()
    {
        // Loads the level scene directly, without the menu; IsMobile = false turns on the arrow
        // keys.
        Application.LoadLevel(2);
        Get<GameController>("GameController").IsMobile = false;
        Run("hold UpArrow", "hold RightArrow", "wait 0.2", "release UpArrow", "release RightArrow");
        Rigidbody body = Get<Rigidbody>("bike(Clone)/body");
        Assert.True(body.velocity.x > 0);
        // Right arrow leans the bike the other way from the lean-left button, giving negative z
        // spin.
        Assert.True(body.angularVelocity.z < 0);
    }

    [Fact]
    public void ProgressBarMarksCoinsAndTheCheckpointAndFollowsThePlayer()
    {
        Play();
        // The markers are the children of slide_area: one clone for each coin and one for the
        // checkpoint. The template coin_marker stays hidden.
        Transform[] markers = Get<Transform>("Canvas/progress/slide_area").Cast<Transform>().ToArray();
        Assert.Equal(new[] { 160.0, 320, 480 }, markers.Where(m => m.gameObject.name == "coin_marker(Clone)").Select(m => Math.Round(m.localPosition.x, 3)));
        Assert.Equal(400f, markers.Single(m => m.gameObject.name == "checkpoint_marker(Clone)").localPosition.x, 3);
        Assert.False(Shown("Canvas/progress/slide_area/coin_marker"));
        Run("move bike(Clone)/body 25 1 0");
        // With the body at x = 25, the progress slider reads 0.25.
        Assert.Equal(0.25f, Get<Slider>("Canvas/progress").value, 4);
    }

    [Fact]
    public void ACollectedStarIsCountedAndHiddenWithItsMarker()
    {
        Play();
        CoinRotator coin = Get<CoinRotator>(Level + "/coins/coin0");
        Touch("coins/coin0");
        Assert.Equal(1, GameController.score.collectedStarsCount);
        Assert.False(coin.gameObject.activeSelf);
        Assert.False(coin.coinIndicator.activeSelf);
        float angle = Get<Transform>(Level + "/coins/coin1").eulerAngles.y;
        Run("wait 0.5");
        // The other coins keep turning: 30° in 0.5 s, which is 60° a second.
        Assert.Equal(angle + 30f, Get<Transform>(Level + "/coins/coin1").eulerAngles.y, 2);
    }

    [Fact]
    public void FlipsAreCountedAndShownUntilTheirAnimationEnds()
    {
        Play();
        // A +360° turn counts as a back flip and −360° as a front flip.
        Run("turn bike(Clone)/body 360");
        Assert.Equal(1, GameController.score.backFlipsCount);
        Assert.Equal("BACK FLIP!", Label("Canvas/message"));
        // StopAnimation and Deactivate are the message's animation-end calls: the first stops its
        // Animator and the second hides it.
        Run("Canvas/message StopAnimation");
        Assert.False(Get<Animator>("Canvas/message").enabled);
        Run("Canvas/message Deactivate");
        Assert.False(Shown("Canvas/message"));
        Run("turn bike(Clone)/body -360");
        Assert.Equal(1, GameController.score.frontFlipsCount);
        Assert.Equal("FRONT FLIP!", Label("Canvas/message"));
    }

    [Fact]
    public void ACheckpointKeepsItsPositionAndACopyOfTheScore()
    {
        Play();
        Touch("coins/coin0");
        Touch("checkpoints/Checkpoint");
        Touch("coins/coin1");
        // The checkpoint stores a copy of the score, so the coin taken after it still leaves the
        // stored count at 1.
        Assert.Equal(new Vector3(50, 0, 0), Checkpoint.GetLastPosition());
        Assert.Equal(1, Checkpoint.scoreAtLastPoint.collectedStarsCount);
    }

    [Fact]
    public void CrashesCostLivesRespawnAtTheCheckpointAndEndInTheFailedDialog()
    {
        Play();
        CoinRotator coin = Get<CoinRotator>(Level + "/coins/coin1");
        Touch("coins/coin1");
        Touch("checkpoints/Checkpoint");
        Touch("coins/coin2");
        // The body meets the ground twice: one bike reports its crash once.
        Run("touch " + Body + " " + Level + "/ground", "touch " + Body + " " + Level + "/ground", "wait 2.88");
        Assert.Equal(0f, Get<Transform>("bike(Clone)/body").position.x);
        Run("wait 0.12");
        Assert.Equal("2", Label("Canvas/lbl_lives"));
        // The respawn happens at the checkpoint (x = 50) with the score copied there. So coin1,
        // taken before the checkpoint, stays hidden, and coin2, taken after it, comes back.
        Assert.Equal(50f, Get<Transform>("bike(Clone)/body").position.x);
        Assert.Equal(1, GameController.score.collectedStarsCount);
        Assert.False(Shown(Level + "/coins/coin1"));
        Assert.False(coin.coinIndicator.activeSelf);
        Assert.True(Shown(Level + "/coins/coin0"));
        Assert.True(Shown(Level + "/coins/coin2"));
        Assert.DoesNotContain("onGameBreak", output.ToString());
        // Every other crash waits for the Android side's callback.
        Run("touch " + Body + " " + Level + "/ground", "wait 3.02");
        Assert.Contains("NativeHandler.onGameBreak()", output.ToString());
        Assert.Equal("2", Label("Canvas/lbl_lives"));
        Run("GameController OnGameBreakCallback");
        // The second crash keeps the lives at 2 until the Android side's callback arrives.
        Assert.Equal("1", Label("Canvas/lbl_lives"));
        // The third crash takes the lives to 0 but shows no dialog; the fourth opens it with a
        // $100 price and stops time.
        Crash();
        Assert.False(Shown("Canvas/dialog_failed"));
        PrefsHelper.SetMoney(40);
        Crash();
        Assert.True(Shown("Canvas/dialog_failed"));
        Assert.Equal("40", Label("Canvas/dialog_failed/lbl_money"));
        Assert.Equal("Continue ($100)", Label("Canvas/dialog_failed/lbl_continue"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ContinueNeedsTheMoneyThenPaysRespawnsAndCostsMoreNextTime()
    {
        Play();
        // Four crashes use up the three lives and open the failed dialog; with no money, Continue
        // only shows the message.
        for (int i = 0; i < 4; i++) Crash();
        Run("GameController OnContinueFromCheckpointClicked");
        Assert.Equal("Ups! Not enough money to do this!", Label("Canvas/dialog_failed/lbl_message"));
        PrefsHelper.SetMoney(250);
        Run("GameController OnContinueFromCheckpointClicked");
        // Continue takes $100 from 250, leaving 150. It then respawns with 0 lives and sets the
        // time scale back to 1.
        Assert.Equal(150, PrefsHelper.GetMoney());
        Assert.False(Shown("Canvas/dialog_failed"));
        Assert.True(Shown(Body));
        Assert.Equal("0", Label("Canvas/lbl_lives"));
        Assert.Equal(1f, Time.timeScale);
        Crash();
        // The next crash (the fifth) raises the price to $200.
        Assert.Equal("Continue ($200)", Label("Canvas/dialog_failed/lbl_continue"));
    }

    [Fact]
    public void FinishingCheersThenPaysSavesAndUnlocksTheNextLevel()
    {
        Play();
        Touch("coins/coin0");
        Touch("coins/coin1");
        // Two back flips and one front flip, together with the two coins collected above, give the
        // $1400 total.
        Run("turn bike(Clone)/body 360", "turn bike(Clone)/body 360", "turn bike(Clone)/body -360");
        Touch("checkpoints/finish/finish trigger");
        Assert.Equal("cheering", Get<AudioSource>("bike(Clone)").lastPlayed.name);
        Assert.False(Shown("Canvas/dialog_completed"));
        Run("wait 2");
        Assert.Equal("TOTAL: $1400", Label("Canvas/dialog_completed/lbl_total"));
        // The timer runs until the dialog opens, so 0.1 s plus the 2 s wait gives 2.1 s, shown as
        // 00:02 and stored as 2.
        Assert.Equal("TIME: 00:02", Label("Canvas/dialog_completed/lbl_time"));
        Assert.Equal(1400, PrefsHelper.GetMoney());
        Assert.Equal(2, PrefsHelper.GetLevelStars(0));
        Assert.Equal(2, PrefsHelper.GetLevelTime(0));
        Assert.True(Shown("Canvas/dialog_completed/highscore"));
        Assert.True(PrefsHelper.IsLevelUnlocked(1));
    }

    [Fact]
    public void ASlowerFinishKeepsTheBestTime()
    {
        PrefsHelper.SetLevelTime(0, 1);
        Play();
        // About 4.1 s is slower than the stored 1 s, so 1 is kept and no highscore badge is shown.
        Run("wait 2");
        Touch("checkpoints/finish/finish trigger");
        Run("wait 2");
        Assert.Equal(1, PrefsHelper.GetLevelTime(0));
        Assert.False(Shown("Canvas/dialog_completed/highscore"));
    }

    [Fact]
    public void PauseResumeRestartNextLevelAndMenu()
    {
        Play();
        Run("GameController OnPauseClicked", "wait 1");
        Assert.True(Shown("Canvas/dialog_paused"));
        // The timer stops while paused, runs again after resume and goes back to 00:00 on restart.
        Assert.Equal("00:00", Label("Canvas/lbl_time"));
        Run("GameController OnResumeClicked", "wait 1");
        Assert.False(Shown("Canvas/dialog_paused"));
        Assert.Equal("00:01", Label("Canvas/lbl_time"));
        Run("GameController OnRestartClicked");
        Assert.Equal("00:00", Label("Canvas/lbl_time"));
        Run("GameController OnNextLevelClicked");
        Assert.True(Shown("level1(Clone)"));
        // With level 35 selected, next level loads the menu scene 0 instead of a level.
        LevelSelector.SELECTED_LEVEL = 35;
        Run("GameController OnNextLevelClicked");
        Assert.Equal(0, Application.loadedLevel);
        Play();
        Run("GameController OnMenuClicked");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void MenuGoesThroughTheNativeExitOnAnOddCrashCount()
    {
        Play();
        Crash();
        // After one crash the menu button only reports onGameExit and stays in scene 2; the
        // Android callback then loads scene 0.
        Assert.Contains("NativeHandler.onGameExit()", Run("GameController OnMenuClicked"));
        Assert.Equal(2, Application.loadedLevel);
        Run("GameController OnGameExitCallback");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TheRearWheelLeavingASnapperSnapsIt()
    {
        Play();
        // The rear wheel parts from the snapper. It emits 70 particles at x = 30, plays its snap
        // sound, hides the plank and turns off its own collider.
        Run("part " + Level + "/snapper bike(Clone)/body/rear_wheel");
        Assert.Equal(70, Get<ParticleSystem>("snap_emitter").emitted);
        Assert.Equal(new Vector3(30, 0, 0), Get<Transform>("snap_emitter").position);
        Assert.Equal("snap", Get<AudioSource>(Level + "/snapper").lastPlayed.name);
        Assert.False(Shown(Level + "/snapper/plank"));
        Assert.False(Get<Collider>(Level + "/snapper").enabled);
    }

    [Fact]
    public void ProgressIsKeptForTheNextRun()
    {
        Play();
        Run("wait 1.1");
        Touch("checkpoints/finish/finish trigger");
        Run("wait 2");
        // Runs the built game as its own process in this working directory, so it reads the
        // playerprefs.txt saved at the finish.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Directory.GetCurrentDirectory()
        };
        using (Process next = Process.Start(start))
        {
            next.StandardInput.WriteLine("click Canvas/start/btn_play");
            next.StandardInput.WriteLine("show");
            // Closing input ends the command stream, so the process can exit and ReadToEnd
            // returns. The stored time is about 3.2 s (0.1 + 1.1 + 2), shown as 00:03.
            next.StandardInput.Close();
            Assert.Contains("plate0/lbl_time: 00:03", next.StandardOutput.ReadToEnd());
        }
    }
}

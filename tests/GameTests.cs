/*
 * Drives the game end to end through its text commands and checks the printed screen, live scene
 * objects, PlayerPrefs and the game's singletons after each step. Each test builds a fresh scene
 * over its own temporary PlayerPrefs file and runs one frame before any command, so static state
 * from the previous test is replaced. Helpers read the button line, count live objects carrying a
 * component and walk from the title into a chosen stage. Restart rebuilds the scene over the same
 * file, so a test can check what the game saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of ../shared/JOBS.md through the start's own scene and commands, then the rules they
// rest on. The game's singletons are static: one test at a time, each with its own PlayerPrefs.
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file with a unique name; this test's saved values go there,
    /// and Dispose deletes it.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        // Host.Call writes exceptions thrown inside scripts to standard error and lets the frame
        // go on; silencing it keeps the output quiet, so a script failure shows only through a
        // failed assertion.
        Console.SetError(TextWriter.Null);
        // Must come before Load, because the PrefsPath setter calls PlayerPrefs.Forget, and values
        // read while building must come from this test's file.
        Host.PrefsPath = prefs;
        Host.Load(Scene.Build);
        // Load builds the scene and calls Awake only; Start, physics, Update and LateUpdate first
        // run in Frame, so one frame is run before any test command.
        Host.Frame();
    }

    public void Dispose() => File.Delete(prefs);

    static GameWatcher Game => GameWatcher.I;
    static Playermove Player => Playermove.I;
    static float X => Player.transform.position.x;
    static string Screen => Program.Screen();
    /// <summary>
    /// Takes the first screen line starting with "buttons:", splits it on spaces and drops the
    /// label, so "buttons: GameStart GameStart2" gives GameStart and GameStart2; a disabled button
    /// keeps its suffix, as in "StageSelectL(off)". First throws if no such line is printed.
    /// </summary>
    static string[] Buttons => Screen.Split('\n').First(l => l.StartsWith("buttons:")).Split(' ').Skip(1).ToArray();

    static void Do(params string[] commands)
    {
        // Commands run in the given order. The counts in wait and hold are used below as frames:
        // "hold q 122" for a two-second hold and "hold escape 305" for five seconds.
        foreach (var command in commands) Program.Command(command);
    }

    /// <summary>
    /// Counts objects, not components: an object carrying two T counts once. Host.Objects leaves
    /// out destroyed and template objects and any object that is inactive or sits under an inactive
    /// parent.
    /// </summary>
    static int Count<T>() where T : Component => Host.Objects.Count(g => g.GetComponent<T>() != null);

    // From the title with stages 0..lasted unlocked, into stage `stage`.
    static void Play(int stage, int lasted = 0)
    {
        // Set before GameStart, because GameStart reads LastClearTime into LastedStage. For
        // example, Play(1, 1) unlocks stages 0 and 1, clicks StageSelectL once and shows
        // "Stage:2".
        PlayerPrefs.SetInt("LastClearTime", lasted);
        Do("click GameStart");
        for (int i = 0; i < stage; i++) Do("click StageSelectL");
        Do("click SelectStage", "wait 3");
    }

    void Restart()
    {
        // The same file is reused, so saved values outlive the rebuild, while Load ends every
        // object and resets Physics.
        Host.PrefsPath = prefs;
        Host.Load(Scene.Build);
        Host.Frame();
    }

    [Fact]
    public void TitleShowsItsTextsButtonsAndEffects()
    {
        // The title is checked after 360 frames of running, not only as it first stands.
        Do("wait 360");
        Assert.Contains("TitleNotise: 「ある実験」のための設備から、特殊な力を用いて脱出せよ！", Screen);
        Assert.Contains("VerText: Ver:0.6.0(展示版)", Screen);
        Assert.Equal(new[] { "GameStart", "GameStart2", "GameStart3" }, Buttons);
        Assert.Contains("player: hidden", Screen);
        Assert.Same(Game.audioClip1, Game.GetComponent<AudioSource>().clip);
        var effects = Host.Objects.Select(g => g.GetComponent<EffectBlock>()).Where(e => e != null).ToList();
        Assert.Equal(Game.EffectCount, effects.Count);
        Assert.Contains(effects, e => e.isShadow);
        Assert.Contains(effects, e => !e.isShadow);
        var title = Host.Objects.First(g => g.name == "TitleTilemap0").GetComponent<Tilemap>();
        Assert.Equal(1f, title.color.a);
        Do("click GameStart");
        Assert.Equal(0f, title.color.a);
    }

    [Fact]
    public void GameStartLoadsTheBestTimesAndOpensStageSelect()
    {
        // Only stage 3's minute and second are saved. Its RealTime stays 99999, and stage 0, with
        // nothing saved, reads 99 minutes.
        PlayerPrefs.SetFloat("Stage_Minute_3", 2);
        PlayerPrefs.SetFloat("Stage_Second_3", 7);
        PlayerPrefs.SetInt("LastClearTime", 4);
        Do("click GameStart");
        Assert.Equal((2f, 7f, 99999f), (MemorizeTime.I.Minute2[3], MemorizeTime.I.Second2[3], MemorizeTime.I.RealTime[3]));
        Assert.Equal(99f, MemorizeTime.I.Minute2[0]);
        Assert.Equal(4, Game.LastedStage);
        Assert.Equal(GameWatcher.GameState.StageSelect, Game.State);
        Assert.DoesNotContain("GameStart", Buttons);
    }

    [Fact]
    public void StageSelectShowsTheStageAndEscapeGoesBackToTheTitle()
    {
        PlayerPrefs.SetInt("LastClearTime", 2);
        Do("click GameStart", "click StageSelectL");
        Assert.Contains("StageTitle: StageTitleName 1", Screen);
        Assert.Contains("StageOption: Message 1", Screen);
        Assert.Contains("TitleNotise: 現在のベストタイム:99分59秒", Screen);
        // Host.Hold puts keys in pressed as well as held, and Frame clears pressed at its end, so
        // a press counts in one frame only.
        Do("hold escape 1", "wait 1");
        Assert.Equal(GameWatcher.GameState.GameTitle, Game.State);
        Assert.Contains("GameStart", Buttons);
    }

    [Fact]
    public void StageSelectStaysWithinTheUnlockedStages()
    {
        PlayerPrefs.SetInt("LastClearTime", 2);
        Do("click GameStart", "click StageSelectL", "click StageSelectL");
        Assert.Contains("StageSelectL(off)", Buttons);
        // Calls SSL directly, past the disabled button, so the limit at LastClearTime 2 is checked
        // in the method itself.
        Game.SSL();
        Do("wait 1");
        Assert.Equal(2, Game.NowSelectStage);
        Do("click StageSelectR", "click StageSelectR", "click StageSelectR");
        Assert.Equal(2, Game.NowSelectStage);
    }

    [Fact]
    public void SelectStageBuildsTheStageAndTheHud()
    {
        Play(1, 1);
        Assert.Single(GameObject.FindGameObjectsWithTag("Stage"));
        Assert.Equal((0f, 3), (X, Player.HP));
        Assert.Equal((2, 5), (Game.TutrialPattarn, Game.MNumber));
        Do("wait 60");
        // Sixty frames of play show one second on the try timer.
        Assert.Contains("TryingTime: TryTime:00m01s", Screen);
        Assert.Contains("ShadowTimer: Shadowing Time:0", Screen);
        Assert.Contains("StageNumber: Stage:2", Screen);
        Assert.Contains("PlayerMesseage: Serihu 5", Screen);
    }

    [Fact]
    public void KeysMoveAndJumpThePlayer()
    {
        Play(1, 1);
        Do("wait 30", "hold d 10");
        // Ten frames of d take x from 0 to 1 within three decimals.
        Assert.Equal(1f, X, 3);
        Do("hold w 1", "wait 15");
        Assert.True(Player.isJumping);
        Assert.True(Player.transform.position.y > 1);
        Do("wait 90");
        Assert.False(Player.isJumping);
        // After landing, the player is back at y -0.25, its resting height.
        Assert.Equal(-0.25f, Player.transform.position.y, 2);
    }

    [Fact]
    public void TheFirstStageGivesNoJump()
    {
        Play(0);
        Do("wait 30", "hold w 1", "wait 10");
        Assert.Equal(-0.25f, Player.transform.position.y, 2);
    }

    [Fact]
    public void HoldingQForTwoSecondsRebuildsTheStage()
    {
        Play(0);
        Do("hold d 20");
        Assert.Equal(1, Game.MNumber);
        // 122 frames covers the two-second hold; the two extra frames give the rebuild time to
        // run.
        Do("hold q 122", "wait 2");
        Assert.Equal((0f, 3, 0), (X, Player.HP, Game.MNumber));
        Assert.Single(GameObject.FindGameObjectsWithTag("Stage"));
        Assert.Equal(1, Count<EffectDirector>());
        Do("wait 60");
        Assert.Equal(0, Count<EffectDirector>());
    }

    [Fact]
    public void AnEnemyCostsOneHpAndASecondOfInvincibility()
    {
        Play(1, 1);
        Do("hold d 95");
        Assert.Equal(2, Player.HP);
        Assert.True(Player.muteki > 0);
        Assert.Equal(1, Count<EffectDirector>());
    }

    [Fact]
    public void HpAtZeroRebuildsTheStage()
    {
        Play(1, 1);
        // The enemy reached after 95 frames of d costs one HP, so starting at 1 brings HP to zero.
        Player.HP = 1;
        Do("hold d 95");
        Assert.InRange(X, 0, 1);
        Assert.Equal(3, Player.HP);
        Do("hold d 130", "wait 90");
        Assert.Equal((0f, 3), (X, Player.HP));
        Assert.Single(GameObject.FindGameObjectsWithTag("Stage"));
    }

    [Fact]
    public void TheShadowCrossesTheGapAndThePortalBringsThePlayer()
    {
        Play(1, 1);
        // Fifteen frames of s show 0.25 on the slider; seventeen more switch to the shadow.
        Do("hold d 85", "hold s 15");
        Assert.Contains("ShadowSlider=0.25", Screen);
        Do("hold s 17");
        Assert.True(Game.isShadow);
        Assert.Contains("translucent", Screen);
        Assert.Contains("shadow: (8.5, ", Screen);
        Do("hold d 115");
        Assert.False(Game.isShadow);
        Assert.InRange(X, 19, 21);
        Do("hold d 60");
        Assert.Equal(GameWatcher.GameState.EndStage, Game.State);
    }

    [Fact]
    public void ShadowTimeEndsInTimeOnAnEnemyAndNeverStartsInsideAShadowBlock()
    {
        Play(1, 1);
        // After the shadow starts, it still holds 170 frames later and has ended within 15 more.
        Do("hold d 85", "hold s 32", "wait 170");
        Assert.True(Game.isShadow);
        Do("wait 15");
        Assert.False(Game.isShadow);
        // Holding s over the shadow block at x 8.5 never switches to the shadow.
        Do("hold s 32", "hold a 14");
        Assert.False(Game.isShadow);
        Assert.Equal(8.5f, X, 1);
        Do("hold a 45", "hold s 40");
        Assert.True(CheckProgram.I.IsMaibotu);
        Assert.False(Game.isShadow);
    }

    [Fact]
    public void TheSwitchHoldsItsFlagWhileTouchedAndTheGateMoves()
    {
        Play(0);
        var gate = Host.Objects.Single(g => g.GetComponent<MovingGate>() != null).transform;
        float y = gate.position.y;
        Do("hold a 20", "wait 30");
        Assert.True(StageflagManeger.I.IsFlag[0]);
        Assert.True(gate.position.y > y);
        Do("hold d 20");
        Assert.False(StageflagManeger.I.IsFlag[0]);
    }

    [Fact]
    public void TheShooterFiresUntilItsSwitchIsOnAndItsBulletsVanish()
    {
        Play(0);
        int most = 0;
        // Over 300 frames with the switch off, at most one bullet is ever alive at a time.
        for (int i = 0; i < 300; i++)
        {
            Do("wait 1");
            most = Math.Max(most, Count<ENegyBullet>());
        }
        Assert.Equal(1, most);
        Do("hold a 20", "wait 40");
        for (int i = 0; i < 100; i++)
        {
            Do("wait 1");
            Assert.Equal(0, Count<ENegyBullet>());
        }
        Do("hold a 60");
        // Stops at the first HP loss, after at most 70 frames.
        for (int i = 0; i < 70 && Player.HP == 3; i++) Do("wait 1");
        Assert.Equal(2, Player.HP);
        Assert.Equal(0, Count<ENegyBullet>());
        // Without a switch it fires all the time, its bullets at its own depth: z 0 outside the shadow.
        Host.Objects.Select(g => g.GetComponent<ShooterProgram>()).First(s => s != null).IsSwiched = false;
        // Waits up to 70 frames for the first bullet to appear.
        for (int i = 0; i < 70 && Count<ENegyBullet>() == 0; i++) Do("wait 1");
        Assert.Equal(0, Host.Objects.First(g => g.GetComponent<ENegyBullet>() != null).transform.position.z);
    }

    [Fact]
    public void AMessageCheckerAdvancesTheMessageAndGoes()
    {
        Play(0);
        Do("hold d 30");
        Assert.Contains("PlayerMesseage: Serihu 1", Screen);
        Assert.Equal(0, Count<MesseageChecker>());
    }

    [Fact]
    public void TheGoalEndsTheStageAndItsRecordOutlivesARestart()
    {
        Play(0);
        Do("hold d 80");
        Assert.Contains("TitleText: StageClear!", Screen);
        Assert.Contains("StageOption: Good! New Recode!", Screen);
        Assert.Contains("PlayerMesseage: ClearSerihu 0", Screen);
        Assert.Equal(new[] { "NextStage", "RetryStage" }, Buttons);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Stage"));
        Restart();
        Do("click GameStart");
        Assert.Contains("TitleNotise: 現在のベストタイム:0分2秒", Screen);
    }

    [Fact]
    public void OnlyABetterTimeIsKept()
    {
        Play(0);
        Do("hold d 80");
        // The record from the first clear; the second clear is not faster, so this value must
        // stay.
        float best = PlayerPrefs.GetFloat("Stage_Real_0", 0);
        Do("click RetryStage", "wait 60", "hold d 80");
        Assert.Equal(GameWatcher.GameState.EndStage, Game.State);
        Assert.Equal(best, PlayerPrefs.GetFloat("Stage_Real_0", 0));
        Assert.DoesNotContain("New Recode", Screen);
    }

    [Fact]
    public void NextStageUnlocksTheNextAndRetryPlaysAgain()
    {
        Play(0);
        Do("hold d 80", "click RetryStage", "wait 2");
        Assert.Equal(GameWatcher.GameState.GameNow, Game.State);
        Assert.Equal(0f, X);
        Do("hold d 80", "click NextStage");
        Assert.Equal(1, PlayerPrefs.GetInt("LastClearTime", 0));
        Assert.Contains("StageSelectL", Buttons);
    }

    [Fact]
    public void TheUnlockStopsAtTheExhibitionCaps()
    {
        foreach (int stage in new[] { 7, 11 })
        {
            // Sets both fields to the same stage, so NextStages starts from the cap itself.
            Game.LastedStage = Game.StageNumbers = stage;
            Game.NextStages();
            Assert.Equal(stage, Game.LastedStage);
        }
        Game.LastedStage = 6;
        Game.SuperStageStriker();
        Assert.Equal(5, Game.LastedStage);
    }

    [Fact]
    public void TheSettingsPanelSavesVolumesAndControlsAndDeletesRecords()
    {
        Do("click GameStart2");
        Assert.DoesNotContain("GameStart", Buttons);
        Assert.Contains("SysButton[0]", Buttons);
        // Sets volume slider 1 to -20 and control type 2, then saves with SysButton[2].
        Do("slide SoundComporser[1] -20", "toggle ControlSet[1]", "click SysButton[2]");
        Assert.Equal(2, GamePose.I.ConType);
        PlayerPrefs.SetFloat("Stage_Real_0", 5);
        Do("click SysButton[0]", "click Gamesetting2");
        // Reading with default 1 returns 1 only when the key is gone, so this shows the record was
        // deleted, not just reset to 0.
        Assert.Equal(1f, PlayerPrefs.GetFloat("Stage_Real_0", 1));
        Assert.Contains("GameStart", Buttons);
        Assert.DoesNotContain("SysButton[3]", Buttons);
        Restart();
        // The volume and control type survive the rebuild through the PlayerPrefs file.
        Assert.Equal((-20f, 2), (GamePose.I.SoundComporser[1].value, GamePose.I.ConType));
        Do("click GameStart2", "click SysButton[1]", "wait 1");
        // SysButton[1] returns the slider to 0 and the control type to 1.
        Assert.Equal((0f, 1), (GamePose.I.SoundComporser[1].value, GamePose.I.ConType));
        Do("click GameStart2", "click SysButton[3]");
        Assert.Contains("GameStart", Buttons);
    }

    [Fact]
    public void PickingControlTypeOneAgainGivesTheLettersBack()
    {
        Play(0);
        // Under control type 2, the arrow keys move the player: ten frames of right move it one
        // unit.
        Do("hold escape 1", "toggle ControlSet[1]", "hold right 10");
        Assert.Equal(1f, X, 3);
        Do("toggle ControlSet[0]", "hold d 10");
        Assert.Equal(1, GamePose.I.ConType);
        Assert.Equal(2f, X, 3);
    }

    [Fact]
    public void HoldingEscapeFiveSecondsSkipsTheStageInTheExhibition()
    {
        Play(0);
        // 305 frames covers the five-second hold.
        Do("hold escape 305");
        Assert.Equal(GameWatcher.GameState.StageSelect, Game.State);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Stage"));
        Assert.Contains("SysButton[2]", Buttons);
        Assert.DoesNotContain("SysButton[0]", Buttons);
    }

    [Fact]
    public void GameStart3QuitsTheProgram()
    {
        Do("click GameStart3");
        Assert.True(Host.QuitRequested);
    }
}

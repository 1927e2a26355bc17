/*
 * Runs the game end to end as it would be played, feeding it commands and then reading positions,
 * texts, alphas and level indices from the live objects. The helpers chain one into the next:
 * ToPlayerSelect boots and reaches level 2, ToLevelSelect adds seat clicks and reaches level 3,
 * ToRace adds level-select options and enters the race, and ToGo waits out the countdown. Each
 * command acts on the state left by the one before, so the order of commands is part of every
 * test. AudioSource.played is a static list, so a test that checks it can also see clips recorded
 * by earlier tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh through example/, as the README's start command runs it, and feeds it commands.
public class GameTests
{
    /// <summary>
    /// Commands go to Game.Run one at a time and in the given order; a "frames N" command between
    /// clicks is what lets fades and camera turns finish.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
    }

    /// <summary>
    /// The component is looked up by type and then cast to T, so the path must name an object that
    /// carries a T.
    /// </summary>
    static T Get<T>(string path) where T : Component => (T)GameObject.Find(path).GetComponent(typeof(T));
    static string Text(string path) => Get<TextMesh>(path).text;
    /// <summary>
    /// The tests expect 1 for a seat's chosen text and 0.3 for its other texts.
    /// </summary>
    static float Alpha(string path) => Get<TextMesh>(path).color.a;
    static GlobalScript Global => Get<GlobalScript>("Global");
    static PlayerScript Player(int nr) => Get<PlayerScript>("Player" + nr);
    static Vector3 Position(string path) => GameObject.Find(path).transform.position;
    /// <summary>
    /// Counts every object with exactly this name, which is how the tests check that the level
    /// preview holds just one Track.
    /// </summary>
    static int Named(string name) => Object.FindObjectsOfType(typeof(GameObject)).Count(g => g.name == name);

    /// <summary>
    /// Level 0 moves on between frame 170 and frame 190. The opening needs its 110 frames before it
    /// takes the click, and the 200 frames after the click cover the camera turn into level 2.
    /// </summary>
    static void ToPlayerSelect()
    {
        Game.Boot();
        Play("frames 190", "frames 110", "click", "frames 200");
    }

    /// <summary>
    /// With no seat clicks, the seats keep the states they start with.
    /// </summary>
    static void ToLevelSelect(params string[] seats)
    {
        ToPlayerSelect();
        Play(seats);
        Play("click selectButton", "frames 200");
    }

    /// <summary>
    /// Options are clicks on the level-select screen, such as lapsMinus or nextButton, made before
    /// the race is chosen.
    /// </summary>
    static void ToRace(string[] seats, params string[] options)
    {
        ToLevelSelect(seats);
        Play(options);
        Play("click selectButton", "frames 200");
    }

    // Past the countdown: the cars drive.
    static void ToGo(string[] seats, params string[] options)
    {
        ToRace(seats, options);
        Play("frames 480");
    }

    [Fact]
    public void LogoLoadsTheOpeningAfterThreeSeconds()
    {
        Game.Boot();
        Play("frames 170");
        Assert.Equal(0, Application.loadedLevel);
        Play("frames 20");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void OpeningWaitsForItsIntroThenTurnsTheCameraAndLoadsPlayerSelect()
    {
        Game.Boot();
        // A click 190 frames in does not leave the opening, so after 300 more frames level 1 is
        // still loaded.
        Play("frames 190", "click", "frames 300");
        Assert.Equal(1, Application.loadedLevel);
        var global = GameObject.Find("Global");
        var music = GameObject.Find("menuMusic");

        Play("click", "frames 60");
        // Mid-turn the x angle reads between 275 and 355, which is a tilt just below zero after
        // the angle wraps around 360.
        Assert.InRange(GameObject.Find("CameraHolder").transform.eulerAngles.x, 275f, 355f);
        Play("frames 140", "frames 1");
        Assert.Equal(2, Application.loadedLevel);
        // Global and menuMusic survive the level load as the same instances, and since just one of
        // each script exists, none was created again.
        Assert.Same(global, GameObject.Find("Global"));
        Assert.Same(music, GameObject.Find("menuMusic"));
        Assert.Single(Object.FindObjectsOfType(typeof(GlobalScript)));
        Assert.Single(Object.FindObjectsOfType(typeof(MenuMusicScript)));
    }

    [Fact]
    public void SeatsStepThroughPlayerComputerOffAndTheirTextsFollow()
    {
        ToPlayerSelect();
        var seen = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            Play("click carContainer0");
            seen.Add(Global.playerStates[0]);
        }
        // Each click steps the state down by one and wraps from 0 to 2: it starts at 2, then goes
        // 1, 0 and back to 2. State 2 lights playerText, so that text is at 1 and the other two
        // are at 0.3.
        Assert.Equal(new[] { 1, 0, 2 }, seen);
        Assert.Equal(1f, Alpha("carContainer0/playerText"));
        Assert.Equal(0.3f, Alpha("carContainer0/computerText"));
        Assert.Equal(0.3f, Alpha("carContainer0/offText"));

        // Clicking one of the texts sets its state directly, here computer (1), with no stepping.
        Play("click carContainer2/computerText");
        Assert.Equal(1, Global.playerStates[2]);
        Assert.Equal(1f, Alpha("carContainer2/computerText"));
        Assert.Equal(0.3f, Alpha("carContainer2/offText"));
    }

    [Fact]
    public void PlayerSelectStartsOnlyWithASeatOnAndGoesBack()
    {
        ToPlayerSelect();
        Play("click carContainer0/offText", "click carContainer1/offText");
        // Turning seats 0 and 1 off leaves no seat on, so seats 2 and 3 start off. The select
        // button is then disabled, and clicking it leaves level 2 loaded.
        Assert.False(Get<Renderer>("selectButton").enabled);
        Play("click selectButton", "frames 200");
        Assert.Equal(2, Application.loadedLevel);

        Play("click carContainer3/computerText");
        Assert.True(Get<Renderer>("selectButton").enabled);
        Play("click selectButton", "frames 60");
        // Leaving player select turns the camera about y, where the opening turned it about x.
        Assert.NotEqual(0f, GameObject.Find("CameraHolder").transform.eulerAngles.y);
        Play("frames 140");
        Assert.Equal(3, Application.loadedLevel);

        Play("click backButton", "frames 30");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void LapsChangeBetweenOneAndNinetyNine()
    {
        ToLevelSelect();
        Assert.Equal("5", Text("lapsText"));
        Play("click lapsPlus");
        Assert.Equal(6, Global.nrOfLaps);
        Assert.Equal("6", Text("lapsText"));
        // Eight clicks down from 6 would reach -2, but the count stops at 1. Later, 120 clicks up
        // stop at 99.
        for (int i = 0; i < 8; i++) Play("click lapsMinus");
        Assert.Equal("1", Text("lapsText"));
        for (int i = 0; i < 120; i++) Play("click lapsPlus");
        Assert.Equal(99, Global.nrOfLaps);
        Assert.Equal("99", Text("lapsText"));
    }

    [Fact]
    public void LevelSelectShowsOneTrackAtATimeBetweenTheFirstAndTheLast()
    {
        ToLevelSelect();
        Assert.Equal("1. Turbo Forest", Text("/thingsToKeep/levelTitleText"));
        // On the first track, previous does nothing.
        Play("click previousButton");
        Assert.Equal("1. Turbo Forest", Text("/thingsToKeep/levelTitleText"));

        Play("click nextButton", "frames 30");
        Assert.Equal("2. Turns and Timing", Text("/thingsToKeep/levelTitleText"));
        Assert.Equal(1, Named("Track"));
        // The preview Track is shrunk to 0.24 and turned about y.
        Assert.Equal(0.24f, GameObject.Find("allLevels/Track").transform.localScale.x, 3);
        Assert.NotEqual(0f, GameObject.Find("allLevels/Track").transform.localEulerAngles.y);

        // Ten clicks from track 2 would pass 12, but the title stops at the last track, 10.
        for (int i = 0; i < 10; i++) Play("click nextButton");
        Assert.Equal("10. Fast Food Drive Thru", Text("/thingsToKeep/levelTitleText"));
        Play("click previousButton");
        Assert.Equal("9. On the Right Track", Text("/thingsToKeep/levelTitleText"));
        Assert.Equal(1, Named("Track"));
    }

    [Fact]
    public void SelectFadesTheMusicStoresTheTrackAndLoadsIt()
    {
        ToLevelSelect();
        Play("click nextButton", "click nextButton", "click selectButton", "frames 20");
        // Twenty frames into the fade the music volume sits between 0.5 and 0.65.
        Assert.InRange(Get<AudioSource>("menuMusic").volume, 0.5f, 0.65f);
        // Two clicks from track 1 show track 3 but store 2, so selectedTrack counts from zero. The
        // race level is selectedTrack plus 4: 2 loads level 6 here, and 1 loads level 5 in the
        // options test.
        Assert.Equal(2, Global.selectedTrack);
        Play("frames 180");
        Assert.Equal(6, Application.loadedLevel);
        Assert.Null(GameObject.Find("menuMusic"));
    }

    [Fact]
    public void CountdownThenTheCarsDrive()
    {
        ToRace(new string[0]);
        // Seeding with an empty text lets the first change, "GET READY!", be recorded as a step.
        var texts = new List<string> { "" };
        var start = Position("Player0");
        var framesOfThree = 0;
        for (int i = 0; i < 480; i++)
        {
            Play("frames 1");
            var text = Get<GUIText>("countDownText").text;
            if (text != texts.Last()) texts.Add(text);
            if (text == "3") framesOfThree++;
            // While "1" is shown the car has not moved from where it started.
            if (text == "1") Assert.Equal(start, Position("Player0"));
        }
        Assert.Equal(new[] { "", "GET READY!", "3", "2", "1", "Go!", "" }, texts);
        Assert.InRange(framesOfThree, 67, 68); // 90 steps at 80 a second
        Assert.True(Position("Player0").x > start.x + 5);
        Assert.Null(GameObject.Find("countDownTextBackground"));
    }

    [Fact]
    public void PlayersTurnOnTheirOwnInputToTheSideOfTheLastPiece()
    {
        // Seat 0 is a player by default, and this click makes seat 1 a player too.
        ToGo(new[] { "click carContainer1/playerText" });
        Assert.Equal("Tap to turn >", Text("cornerIndicator0/tapToTurnText"));
        Assert.Equal("< Tap to turn", Text("cornerIndicator1/tapToTurnText"));

        // Player0 entered corner1 and its click takes its angle from 1 to 2. Player1 entered
        // corner2 and stays at 1 until its own key, space, takes it to 0.
        Play("enter Player0 corner1", "enter Player1 corner2", "click", "frames 30");
        Assert.Equal(2f, Player(0).angle);
        Assert.Equal(1f, Player(1).angle);
        Assert.InRange(GameObject.Find("Player0").transform.eulerAngles.y, 175f, 180f);
        // After its first turn a player's tap hint is removed, while the other player's stays.
        Assert.Null(GameObject.Find("cornerIndicator0/tapToTurnText"));
        Assert.NotNull(GameObject.Find("cornerIndicator1/tapToTurnText"));
        Play("space", "frames 30");
        Assert.Equal(0f, Player(1).angle);

        // On Android a mouse click no longer turns Player0, which stays at 2. The three touches
        // then move Player0 to 3 and Player1 to -1.
        Play("platform Android", "click", "frames 30");
        Assert.Equal(2f, Player(0).angle);
        Play("touch 900 100", "frames 30", "touch 100 100", "frames 30", "touch 100 600", "frames 30");
        Assert.Equal(3f, Player(0).angle);
        Assert.Equal(-1f, Player(1).angle);
    }

    [Fact]
    public void ABotTurnsByItselfALittleAfterACorner()
    {
        ToGo(new string[0]);
        // A bot does not turn at once: five frames after corner1 its angle is still 1, and thirty
        // frames later it is 2.
        Play("enter Player1 corner1", "frames 5");
        Assert.Equal(1f, Player(1).angle);
        Play("frames 30");
        Assert.Equal(2f, Player(1).angle);
    }

    [Fact]
    public void CrashingFlipsTheCarAndBringsItBackAtTheLastCheckpoint()
    {
        ToGo(new string[0]);
        // A car hitting another car sounds a horn, not a crash, and keeps moving.
        Play("hit Player0 Player1", "frames 1");
        Assert.Contains(AudioSource.played, clip => clip.StartsWith("Sounds/game_horn_"));
        Assert.DoesNotContain(AudioSource.played, clip => clip.StartsWith("Sounds/game_crash_"));
        var moving = Position("Player0");
        Play("frames 1");
        Assert.NotEqual(moving, Position("Player0"));

        // Hitting a wall after checkpoint1 plays a crash, stops the car and tips it about x.
        Play("enter Player0 checkpoint1", "hit Player0 wall", "frames 3");
        Play("frames 1");
        Assert.Contains(AudioSource.played, clip => clip.StartsWith("Sounds/game_crash_"));
        Assert.Equal(Vector3.zero, Get<Rigidbody>("Player0").velocity);
        Assert.InRange(GameObject.Find("Player0").transform.eulerAngles.x, 1f, 90f);

        // After 150 frames the car is back at checkpoint1's place, x 20 and z below -10, facing
        // angle 2 and level again.
        Play("frames 150");
        Assert.Equal(2f, Player(0).angle);
        Assert.Equal(20f, Position("Player0").x, 1);
        Assert.True(Position("Player0").z < -10);
        Assert.Equal(0f, GameObject.Find("Player0").transform.eulerAngles.x);
    }

    [Fact]
    public void ABoosterSpeedsTheCarUpUntilItRunsOut()
    {
        ToGo(new string[0]);
        // Step returns how far Player0 moves along x in one frame.
        float Step()
        {
            var before = Position("Player0").x;
            Play("frames 1");
            return Position("Player0").x - before;
        }
        var cruising = Step();
        Play("enter Player0 speedBooster", "frames 1");
        Assert.True(Step() > cruising * 2);
        Play("frames 120");
        // After 120 more frames the boost has run out, and the step matches cruising to three
        // decimals.
        Assert.Equal(cruising, Step(), 3);
    }

    [Fact]
    public void LapsCountAfterHalfTheCheckpointsAndTheRaceFinishesWithTrophies()
    {
        // Three clicks down from the default 5 laps leave a two-lap race.
        ToGo(new string[0], "click lapsMinus", "click lapsMinus", "click lapsMinus");
        Play("enter Player0 finishLine", "frames 1");
        // Crossing the finish line without a checkpoint counts no lap, so lapText stays empty.
        Assert.Equal("", Text("Player0/lapText"));

        Play("enter Player0 checkpoint1", "enter Player0 finishLine", "frames 2");
        Assert.Equal("Lap: 2/2", Text("Player0/lapText"));
        Assert.Equal("1", Text("Player0/positionText"));
        Assert.Equal("2", Text("Player1/positionText"));

        Play("enter Player0 checkpoint2", "enter Player0 finishLine", "frames 1");
        // Player0 finishing first gets trophy "1" and loses its position text. TopText is absent
        // because Player1 is still racing.
        Assert.Equal("1", Text("trophy/trophyIn/trophyTextFront"));
        Assert.Equal("", Text("Player0/positionText"));
        Assert.Null(GameObject.Find("TopText"));

        // Only after the last car finishes do "Race finished!", the restart button and a second
        // trophy appear, and the pause button go away.
        Play("enter Player1 checkpoint1", "enter Player1 finishLine", "enter Player1 checkpoint2", "enter Player1 finishLine", "frames 1");
        Assert.Equal(new[] { "1", "2" }, Object.FindObjectsOfType(typeof(GameObject)).Where(g => g.name == "trophyTextFront")
            .Select(g => ((TextMesh)((GameObject)g).GetComponent(typeof(TextMesh))).text));
        Assert.Equal("Race finished!", Text("TopText"));
        Assert.NotNull(GameObject.Find("restartButton"));
        Assert.Null(GameObject.Find("pauseButton"));
    }

    [Fact]
    public void PauseStopsTheCountdownAndTheCarsAndPlayResumes()
    {
        ToRace(new string[0]);
        var root = Get<RootScript>("root");
        Play("click pauseButton");
        // The timer is read after the pause, so an equal value sixty frames later shows it frozen.
        var timer = root.countDownTimer;
        Play("frames 60");
        Assert.Equal(timer, root.countDownTimer);
        Assert.Equal("Paused", Text("TopText"));
        Assert.Null(GameObject.Find("countDownText"));
        // Pausing drops the race audio to 0.2, and play restores it to 1.
        Assert.Equal(0.2f, Get<AudioSource>("root").volume);

        Play("click playButton", "frames 10");
        Assert.True(root.countDownTimer > timer);
        Assert.Null(GameObject.Find("optionsBackground"));
        Assert.NotNull(GameObject.Find("countDownText"));
        Assert.Equal(1f, Get<AudioSource>("root").volume);

        // The 480 frames finish the countdown, so this pause stops cars that are already driving.
        Play("frames 480", "click pauseButton");
        var stopped = Position("Player0");
        Play("frames 30");
        Assert.Equal(stopped, Position("Player0"));
        Play("click playButton", "frames 30");
        Assert.NotEqual(stopped, Position("Player0"));
    }

    [Fact]
    public void OptionsRestartTheTrackGoToTheMainMenuOrChangeTrack()
    {
        ToGo(new string[0], "click nextButton");
        // Restart reloads the same race level, 5 for track index 1, with Player0 back at its start
        // x of -2.
        Play("click pauseButton", "click restartButton", "frames 20");
        Assert.Equal(5, Application.loadedLevel);
        Assert.Equal(-2f, Position("Player0").x);

        Play("click pauseButton", "click changeTrackButton", "frames 20");
        Assert.Equal(3, Application.loadedLevel);
        // Changing track returns to level 3 with the earlier choice, track 2, still shown.
        Assert.Equal("2. Turns and Timing", Text("/thingsToKeep/levelTitleText"));

        Play("click selectButton", "frames 200", "click pauseButton", "click mainMenuButton", "frames 20");
        Assert.Equal(1, Application.loadedLevel);
        // Returning to the main menu at level 1 again leaves just one Global and one menu music.
        Assert.Single(Object.FindObjectsOfType(typeof(GlobalScript)));
        Assert.Single(Object.FindObjectsOfType(typeof(MenuMusicScript)));
    }

    [Fact]
    public void WaterRisesAndSettlesTheShadowFollowsAndTheSpinnerTurns()
    {
        ToGo(new string[0]);
        Play("enter Player0 water", "frames 5");
        // Five frames after a car enters the water, the water sits above -1. Sixty frames later it
        // has settled back to exactly -1.
        Assert.True(Position("water").y > -1);
        Play("frames 60");
        Assert.Equal(-1f, Position("water").y);

        // The shadow follows the car in x and z only.
        Assert.Equal(Position("Player0").x, Position("shadow").x);
        Assert.Equal(Position("Player0").z, Position("shadow").z);

        var spin = GameObject.Find("spinner").transform.eulerAngles.y;
        Play("frames 1");
        // Adding 360 before the modulo keeps the difference right when the angle wraps, so a turn
        // of 2 degrees per frame still reads as 2.
        Assert.Equal(2f, (GameObject.Find("spinner").transform.eulerAngles.y - spin + 360) % 360, 3);
    }
}

/*
 * Drives the example's main scene frame by frame and checks the game's rules through what the
 * scenes expose: gauges, GameController statics, tagged objects, text and scene names. Each test
 * calls Restart, which registers the scene builders and lets the game reset itself before one
 * frame runs, then puts prefab copies on the road with Place, runs frames and asserts. Every frame
 * is 0.02 s of game time, so most expected numbers below are a per-frame rate times a count of
 * frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps its state in statics, so these tests run one after another in one class, each
// in the scenes that the example builds.
public class GameTests
{
    static string Scene => SceneManager.GetActiveScene().name;
    static PlayerController Player => Object.FindObjectsOfType<PlayerController>().Single();
    static Slider Gauge(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<Slider>();
    static GameObject[] Tagged(params string[] tags) => tags.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();

    /// <summary>Starts from the game's own reset and runs its first frame.</summary>
    static void Restart()
    {
        // LoadScene looks builders up by name, so they must be registered before RestartGame can
        // load a scene; the axis is zeroed so steering from an earlier test does not carry over.
        Scenes.Register();
        Input.axes["Horizontal"] = 0;
        new GameObject("GameManager").AddComponent<GameManager>().RestartGame();
        // After this frame every script has run Awake, Start and one Update.
        Program.Frames(1);
    }

    /// <summary>Puts a copy of one of the spawner's prefabs on the road, as the spawner does.</summary>
    static GameObject Place(Func<SpawnManager, GameObject> prefab, float x, float y) =>
        Object.Instantiate(prefab(Object.FindObjectsOfType<SpawnManager>().Single()), new Vector3(x, y, 0), new Quaternion());

    static void FramesUntil(Func<bool> done)
    {
        // The cap of 3000 frames is 60 s of game time, so a state that never comes fails at the
        // next assert instead of hanging.
        for (int i = 0; i < 3000 && !done(); i++) Program.Frames(1);
    }

    static void EnterBoxStop()
    {
        // Placed at y 1, the stop scrolls down onto the player at y -3; components only get Start
        // at the beginning of a frame, so one more frame lets the newly shown view start.
        Place(s => s.boxesPrefab, 0, 1);
        FramesUntil(() => GameObject.Find("Car") != null);
        Program.Frames(1);
    }

    [Fact]
    public void MenuStartsTheGameAndQuits()
    {
        // Restart comes first so the MainScene builder exists for the s key to load.
        Restart();
        SceneManager.LoadScene("MenuScene");
        Program.Play("s");
        Assert.Equal("MainScene", Scene);
        SceneManager.LoadScene("MenuScene");
        Program.Play("q");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void RestartResetsTheGame()
    {
        Restart();
        // A crash and a forced box spawn change speed and boxesCount, so the reset has something
        // to undo.
        Place(s => s.obstaclePrefab[0], 0, -3);
        Object.FindObjectsOfType<SpawnManager>().Single().gameObject.SendMessage("SpawnBoxes");
        Program.Frames(100);
        SceneManager.LoadScene("GameOverScene");
        Program.Play("r");
        Assert.Equal("MainScene", Scene);
        // 119.5 is 120 less the 25 frames × 0.02 s that Play runs after the reset.
        Assert.Equal(119.5f, GameController.time, 3);
        Assert.Equal(5, GameController.speed);
        Assert.Equal(0, GameController.boxesCount);
        Assert.InRange(GameController.winCount, 5, 7);
    }

    [Fact]
    public void SteeringMovesTheCarWithinTheRoad()
    {
        Restart();
        // Play("r") steers right for 25 frames, and the car stops at the road edge 5.5.
        Program.Play("r");
        Assert.Equal(5.5f, Player.transform.position.x);
        Input.axes["Horizontal"] = -1;
        Program.Frames(1);
        // One frame at full left moves 0.4, so the two plays of 25 frames each (20 units) more
        // than cover the 10.6 back to -5.5.
        Assert.Equal(5.1f, Player.transform.position.x, 3);
        Program.Play("l");
        Program.Play("l");
        Assert.Equal(-5.5f, Player.transform.position.x);
    }

    [Fact]
    public void GaugesDrainToGameOverAndTheClockEndsTheGame()
    {
        Restart();
        // After Restart's one frame the gauges show per-frame drains of 0.08, 0.035 and 0.025; at
        // 0.08, fuel would run from 100 to 0 in 1250 frames, inside the 3000-frame cap.
        Assert.Equal(99.92f, Gauge("Fuel").value, 3);
        Assert.Equal(99.965f, Gauge("Wheels").value, 3);
        Assert.Equal(99.975f, Gauge("Engine").value, 3);
        FramesUntil(() => Scene != "MainScene");
        Assert.Equal("GameOverScene", Scene);

        Restart();
        // 0.01 s left is less than one frame's 0.02, so the clock runs out within the next frames.
        GameController.time = 0.01f;
        Program.Frames(2);
        Assert.Equal("GameOverScene", Scene);
    }

    [Fact]
    public void CrashSlowsTheRoadAndClearsRocksAndOil()
    {
        Restart();
        // The oil sits far from the player at (3, 5) to show the crash clears it anyway; the rock
        // sits on the player at (0, -3), so they collide in the next frame.
        Place(s => s.oilPrefab, 3, 5);
        Place(s => s.obstaclePrefab[0], 0, -3);
        Program.Frames(1);
        Assert.True(Player.crashAudio.isPlaying);
        // Two frames of drain plus the crash's 10: 100 - 10 - 2 × 0.035 = 89.93 and 100 - 10 - 2 ×
        // 0.025 = 89.95.
        Assert.Equal(89.93f, Gauge("Wheels").value, 3);
        Assert.Equal(89.95f, Gauge("Engine").value, 3);
        Assert.Equal(0.5f, GameController.speed);
        Assert.Empty(Tagged("Obstacle", "Oil"));
        Program.Frames(100);
        Assert.Equal(3, GameController.speed);
    }

    [Fact]
    public void OilAddsFuelUpToTheMaximum()
    {
        Restart();
        // Restart's frame, 199 more and the pickup frame make 201 frames of 0.08: 100 - 16.08 + 10
        // = 93.92; a second can would give 103.92, which the slider clamps to 100.
        Program.Frames(199);
        Place(s => s.oilPrefab, 0, -3);
        Program.Frames(1);
        Assert.True(Player.fuelAudio.isPlaying);
        Assert.Equal(100 - 0.08f * 201 + 10, Gauge("Fuel").value, 2);
        Assert.Empty(Tagged("Oil"));
        Place(s => s.oilPrefab, 0, -3);
        Program.Frames(1);
        Assert.Equal(100, Gauge("Fuel").value);
    }

    [Fact]
    public void SpawnerPlacesEachKindAtItsRate()
    {
        Restart();
        // Restart's frame plus 49 makes 50 frames with nothing spawned; the 51st adds one rock and
        // one tree, still at y 8 because timers run after Update within a frame.
        Program.Frames(49);
        Assert.Empty(Tagged("Obstacle", "Tree"));
        Program.Frames(1);
        var rock = Tagged("Obstacle").Single().transform.position;
        Assert.Equal(8, rock.y);
        Assert.InRange(rock.x, -5.5f, 5.5f);
        var tree = Tagged("Tree").Single().transform.position;
        Assert.Equal((8f, 8f, 1f), (Math.Abs(tree.x), tree.y, tree.z));
        Program.Frames(200);
        Assert.Equal(8, Tagged("Oil").Single().transform.position.y);
        Program.Frames(250);
        var box = Tagged("Boxes").Single().transform.position;
        Assert.Equal((5.5f, 18f), (Math.Abs(box.x), box.y));
        Assert.Equal(1, GameController.boxesCount);
        Assert.Equal(91, Tagged("Tree").Length);
    }

    [Fact]
    public void ObjectsAndRoadScrollDownAndTheRoadWraps()
    {
        Restart();
        var road = Object.FindObjectsOfType<Background>().Single().transform;
        var rock = Place(s => s.obstaclePrefab[0], 3, 8).transform;
        Program.Frames(10);
        // The rock falls 1 in 10 frames, 0.1 per frame.
        Assert.Equal(7, rock.position.y, 3);
        Assert.Equal(-0.44f, road.position.y, 3);
        FramesUntil(() => road.position.y > -0.1f);
        Assert.Equal(0, road.position.y);

        // Moved to y 2, the road goes down to 1.6 in 10 frames, 0.04 a frame.
        road.position = new Vector3(0, 2, 0);
        road.gameObject.SendMessage("Start");
        Program.Frames(10);
        Assert.Equal(1.6f, road.position.y, 3);
    }

    [Fact]
    public void ClockCountsDownAsMinutesAndSeconds()
    {
        Restart();
        var clock = Object.FindObjectsOfType<GameController>().Single().timeText;
        Assert.Equal("01:59", clock.text);
        // 50 frames are one second, taking 01:59 to 01:58.
        Program.Frames(50);
        Assert.Equal("01:58", clock.text);
    }

    [Fact]
    public void ReachingWinCountShowsTheFinishThatWins()
    {
        Restart();
        var spawner = Object.FindObjectsOfType<SpawnManager>().Single();
        while (GameController.boxesCount < GameController.winCount) spawner.gameObject.SendMessage("SpawnBoxes");
        Program.Frames(10);
        Assert.Empty(Tagged("Boxes"));
        Assert.NotNull(GameObject.Find("Finish"));
        FramesUntil(() => Scene != "MainScene");
        Assert.Equal("WinnerScene", Scene);
    }

    [Fact]
    public void EnteringABoxStopRaisesItsWallsAndSwapsTheRoad()
    {
        Restart();
        var box = Place(s => s.boxesPrefab, 0, 1).GetComponent<EnterToBoxes>();
        FramesUntil(() => box.wall1.activeInHierarchy);
        Assert.True(box.wall2.activeInHierarchy);
        Assert.Null(GameObject.Find("Car"));
        FramesUntil(() => GameObject.Find("Car") != null);
        Assert.Empty(Tagged("RunningScene"));
        Assert.Equal(0.5f, GameController.speed);
    }

    [Fact]
    public void BoxStopViewClearsTheRoadAndShowsTheCount()
    {
        Restart();
        // The 60 frames pass the first spawns at frame 51, so the view has objects to clear.
        Program.Frames(60);
        EnterBoxStop();
        Assert.Empty(Tagged("Obstacle", "Oil", "Tree", "Boxes"));
        var text = GameObject.Find("Car").GetComponent<Text>().text;
        Assert.Equal($"Box {GameController.boxesCount} of {GameController.winCount - 1}", text);
    }

    [Fact]
    public void ClickOrClockLeavesTheBoxStop()
    {
        foreach (var byClock in new[] { false, true })
        {
            Restart();
            EnterBoxStop();
            // byClock runs out the clock in one frame; otherwise the host's c line clicks Exit.
            if (byClock) GameController.time = 0.01f;
            if (byClock) Program.Frames(1); else Program.Play("c");
            Assert.Null(GameObject.Find("Car"));
            Assert.Single(Tagged("RunningScene"));
            Assert.Equal(5, GameController.speed);
        }
    }

    [Fact]
    public void BandBelowTheViewRemovesOnlyRocksAndOil()
    {
        Restart();
        // All three sit inside the band's box at y -9, so each overlaps it in the first frame.
        Place(s => s.obstaclePrefab[0], -3, -9);
        Place(s => s.oilPrefab, 0, -9);
        Place(s => s.smallTree, 3, -9);
        Program.Frames(1);
        Assert.Empty(Tagged("Obstacle", "Oil"));
        Assert.Single(Tagged("Tree"));
    }
}

// The start: plays the host's part. It builds the scenes in code, runs frames, turns typed lines
// into input and prints the screen as a line of text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>The scenes, built in the plainest layout that lets every script do its job.</summary>
public static class Scenes
{
    /// <summary>
    /// Each builder runs inside LoadScene after every object of the old scene is gone, so each load
    /// gets fresh objects; the three menu scenes hold nothing but a GameManager for the host to
    /// send button names to.
    /// </summary>
    public static void Register()
    {
        foreach (var menu in new[] { "MenuScene", "GameOverScene", "WinnerScene" })
            SceneManager.builders[menu] = () => new GameObject("GameManager").AddComponent<GameManager>();
        SceneManager.builders["MainScene"] = MainScene;
    }

    /// <summary>
    /// The position is set after the parent, so x and y are world values; under a parent the
    /// transform keeps only the offset, e.g. Wall1 made at x -1 under BoxStop at 0 stays 1 left of
    /// every copy of BoxStop, wherever that copy is placed.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name, parent?.transform) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    /// <summary>
    /// The box is centred on the position and spans the full width and height; the trigger flag
    /// decides whether an overlap sends OnTriggerEnter or OnCollisionEnter.
    /// </summary>
    static void Box(GameObject gameObject, float width, float height, bool trigger = false)
    {
        var box = gameObject.AddComponent<Collider>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static void MainScene()
    {
        var player = Make("Player", tag: "Player", y: -3);
        Box(player, 1, 2);
        var controller = player.AddComponent<PlayerController>();
        controller.crashAudio = player.AddComponent<AudioSource>();
        controller.fuelAudio = player.AddComponent<AudioSource>();
        // Each gauge is tagged with its own name for lookup by tag; maxValue has to be set first,
        // because the value setter clamps to the current maximum, which starts at 1.
        foreach (var gauge in new[] { "Fuel", "Wheels", "Engine" })
        {
            var slider = Make(gauge, tag: gauge).AddComponent<Slider>();
            slider.maxValue = 100;
            slider.value = 100;
        }

        // Prefabs sit under an inactive holder, so that only their copies run.
        var holder = Make("Prefabs");
        // Instantiate gives its copies no parent, so they run although the holder stays off.
        holder.SetActive(false);
        GameObject Prefab(string name, string tag, float width, float height)
        {
            var prefab = Make(name, holder, tag);
            Box(prefab, width, height);
            prefab.AddComponent<MoveDown>();
            return prefab;
        }
        var boxes = Prefab("BoxStop", "Boxes", 1.5f, 2);
        // BoxStop carries two boxes: the solid 1.5 by 2 and a 3 by 4 trigger around it; boxes on
        // one object are never tested against each other.
        Box(boxes, 3, 4, true);
        boxes.AddComponent<SpriteRenderer>();
        var enter = boxes.AddComponent<EnterToBoxes>();
        enter.wall1 = Make("Wall1", boxes, x: -1);
        enter.wall2 = Make("Wall2", boxes, x: 1);
        enter.wall1.SetActive(false);
        enter.wall2.SetActive(false);

        var running = Make("RunningScene", tag: "RunningScene");
        var road = Make("Road", running);
        // A BoxCollider2D is not a Collider, so the road takes no part in overlap checks.
        road.AddComponent<BoxCollider2D>().size = new Vector2(11, 1);
        controller.backgroundScript = road.AddComponent<Background>();
        var spawner = Make("SpawnManager", running).AddComponent<SpawnManager>();
        spawner.obstaclePrefab = new List<GameObject> { Prefab("Rock", "Obstacle", 1, 1) };
        spawner.oilPrefab = Prefab("Oil", "Oil", 1, 1);
        spawner.smallTree = Prefab("Tree", "Tree", 1, 1);
        spawner.boxesPrefab = boxes;
        // The prefabs lie outside the copied tree, so the copy's spawner keeps pointing at the
        // same prefabs, while the player's backgroundScript keeps the original road.
        var runningCopy = Object.Instantiate(running);
        runningCopy.SetActive(false);

        var boxesScene = Make("BoxesScene", tag: "BoxesScene");
        boxesScene.SetActive(false);
        var car = Make("Car", boxesScene).AddComponent<Car>();
        car.text = car.gameObject.AddComponent<Text>();
        Make("Exit", boxesScene).AddComponent<Exit>().RunningScene = runningCopy;

        var game = Make("GameController").AddComponent<GameController>();
        game.timeText = game.gameObject.AddComponent<Text>();
        // Finish starts off, 8 above the centre and as wide as the road's 11.
        game.winner = Make("Finish", y: 8);
        Box(game.winner, 11, 1, true);
        game.winner.AddComponent<MoveDown>();
        game.winner.AddComponent<Winner>();
        game.winner.SetActive(false);

        // The band spans y -10 to -8 and x -10 to 10, well below the player at y -3.
        var band = Make("Band", y: -9);
        Box(band, 20, 2, true);
        band.AddComponent<DestroyObjects>();
    }
}

public static class Program
{
    /// <summary>
    /// Letters typed in the menu scenes name the GameManager method to send.
    /// </summary>
    static readonly Dictionary<string, string> menuKeys =
        new Dictionary<string, string> { ["s"] = "StartGame", ["r"] = "RestartGame", ["q"] = "ExitGame" };

    static string SceneName => SceneManager.GetActiveScene().name;

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>Turns one typed line into input, runs half a second and prints the screen.</summary>
    public static string Play(string line)
    {
        // In the main scene every line sets the steering axis, so a blank line or c lets go of it;
        // Find skips inactive objects, so c reaches Exit only while the box stop view is on.
        if (SceneName == "MainScene")
        {
            Input.axes["Horizontal"] = line == "l" ? -1 : line == "r" ? 1 : 0;
            if (line == "c") GameObject.Find("Exit")?.SendMessage("OnMouseDown");
        }
        else if (menuKeys.TryGetValue(line, out var button))
            GameObject.Find("GameManager").SendMessage(button);
        // 25 frames of 0.02 s make the half second.
        Frames(25);
        return Screen();
    }

    /// <summary>
    /// The line lists texts, then gauges such as "Fuel 99.9", the speed and each tagged object's
    /// x,y, joined by " | ".
    /// </summary>
    static string Screen()
    {
        if (SceneName != "MainScene") return SceneName;
        var texts = Object.FindObjectsOfType<Text>().Select(t => t.text);
        var gauges = Object.FindObjectsOfType<Slider>().Select(s => $"{s.tag} {s.value:0.0}");
        var things = new[] { "Player", "Obstacle", "Oil", "Boxes" }.SelectMany(GameObject.FindGameObjectsWithTag)
            .Select(g => $"{g.tag} {g.transform.position.x:0.0},{g.transform.position.y:0.0}");
        return string.Join(" | ", texts.Concat(gauges).Append($"speed {GameController.speed}").Concat(things));
    }

    /// <summary>
    /// The loop ends when the q key's ExitGame sets Application.isQuitting or input runs out.
    /// </summary>
    static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MenuScene");
        Console.WriteLine(SceneName);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) Console.WriteLine(Play(line));
    }
}

// Plays the host's part: builds the game's two scenes in code, then runs them through the engine
// stand-in from standard input, one line a step (see README.md).
using System;
using System.Linq;
using UnityEngine;

public static class Game
{
    public static uicon menu;
    public static move player;

    public static void Start()
    {
        // Index is the scene number: 0 builds the menu, 1 the level; Load(0) clears the object
        // list and runs Menu at once, so menu is set before any Step.
        Engine.scenes = new Action[] { Menu, Level };
        Engine.Load(0);
    }

    static void Menu() => menu = new GameObject().AddComponent<uicon>();

    static void Level()
    {
        GameObject body = new GameObject("player").Box(1, 1);
        // An empty first child, so the bar added next is child 1, the index that Status and the
        // tests read.
        new GameObject(parent: body);
        Bar(body);
        player = body.AddComponent<move>();
        player.sumbot = 3;
        player.next = 1;
        // Prefabs stay out of Engine.objects, so they get no frames or trigger messages until
        // Instantiate copies them.
        player.hitw = new GameObject("hit", prefab: true).Box(1, 1);
        player.hitw.AddComponent<hit>();
        player.up = new GameObject();
        // Starts hidden; Step takes the upgrade words only while it is active.
        player.up.SetActive(false);
        player.door = At(new GameObject("door").Box(1, 1), 0, -5);
        player.door.SetActive(false);
        flowplayer camera = new GameObject().AddComponent<flowplayer>();
        camera.tatget = body;
        camera.smooth = 5;
        spawmbot spawner = new GameObject().AddComponent<spawmbot>();
        spawner.sumbot = 3;
        spawner.bot = new GameObject("bot", prefab: true).Box(1, 1);
        // Copies are member-wise clones, so every spawned enemy refers to this same player.
        spawner.bot.AddComponent<bot>().player = player;
        // A prefab's child also stays out of the scene list; it is child 0, so the bar below is
        // child 1, as on the player.
        new GameObject("hitbot", spawner.bot).Box(1, 1).AddComponent<hitbot>();
        Bar(spawner.bot);
        At(new GameObject("wall").Box(1, 10), 5, 0);
        At(new GameObject("hitbot").Box(4, 4), -8, 0).AddComponent<firezone>().smooth = 1;
        pop bomb = At(new GameObject().Box(4, 4), 0, 8).AddComponent<pop>();
        bomb.popdame = new GameObject(prefab: true).Box(1, 1);
        bomb.popdame.AddComponent<popdell>();
    }

    // Child 1 of the player or an enemy: the health bar, its x scale the health.
    static void Bar(GameObject owner) => new GameObject(parent: owner).transform.localScale = new Vector3(0.01f, 1, 1);

    static GameObject At(GameObject obj, float x, float y)
    {
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    // One line of input: held keys, presses and buttons, then N frames of 0.02 s (default 1).
    public static void Step(string line)
    {
        // Any number word replaces this and the last one wins: "w a 50" holds W and A for 50
        // frames, one second.
        int frames = 1;
        // Held keys last for this line only; Engine.Frame clears presses and the click after the
        // first frame.
        Input.held.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Recomputed for each word, so a word sees any change an earlier word made to the
            // panel.
            bool panel = Engine.scene == 1 && player.up.activeSelf;
            // Parsing ignores case, so "w" gives KeyCode.W; words that match no branch are
            // skipped.
            if (word is "w" or "a" or "s" or "d") Input.held.Add(Enum.Parse<KeyCode>(word, true));
            else if (word == "space") Input.pressed.Add(KeyCode.Space);
            else if (word == "click") Input.click = true;
            else if (word == "start" && Engine.scene == 0) menu.startt();
            else if (word == "dame" && panel) player.updame();
            else if (word == "shide" && panel) player.upshide();
            else if (word == "heal" && panel) player.upheal();
            else if (int.TryParse(word, out int n)) frames = n;
        }
        for (int i = 0; i < frames; i++) Engine.Frame(0.02f);
    }

    static string Status()
    {
        if (Engine.scene == 0) return "scene 0 (menu)";
        string enemies = string.Join(" ", Engine.objects.Where(o => o.tag == "bot" && o.activeSelf).Select(o => o.transform.position));
        return $"scene {Engine.scene} player {(player.gameObject.activeSelf ? player.transform.position.ToString() : "gone")}"
            + $" bar {player.transform.GetChild(1).localScale.x:0.####} count {PlayerPrefs.GetFloat("sumbot")}"
            + $" panel {(player.up.activeSelf ? "shown" : "hidden")} door {(player.door.activeSelf ? "shown" : "hidden")} enemies {enemies}";
    }

    static void Main()
    {
        Start();
        // One status line after each input line, until input ends.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Step(line);
            Console.WriteLine(Status());
        }
    }
}

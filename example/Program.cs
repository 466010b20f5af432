// The host's part, which the Unity editor and player would do: builds the prefabs and the scenes
// "Menu" and "Game" in code (art and sound are blank placeholders), then runs frames from the
// commands typed on standard input. README.md lists them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each formation's name and the X and Z offsets of its nine places, in the order of formationType.
    /// </summary>
    static readonly string[] shapes =
    {
        "Diamond 0 0 0 2 0 -2 2 0 -2 0 1 1 1 -1 -1 1 -1 -1",
        "Triangle 0 2 -1 1 0 1 1 1 -2 0 -1 0 0 0 1 0 2 0",
        "Rhombus -2 -1 -1 -1 0 -1 -1 0 0 0 1 0 0 1 1 1 2 1",
        "X 0 0 1 1 1 -1 -1 1 -1 -1 2 2 2 -2 -2 2 -2 -2",
        "Cross 0 0 1 0 -1 0 2 0 -2 0 0 1 0 -1 0 2 0 -2",
        "Circle 0 0 1 2 -1 2 1 -2 -1 -2 2 1 2 -1 -2 1 -2 -1",
    };
    /// <summary>
    /// An obstacle's wall of unit cells reaches this far from its centre on X and Z.
    /// </summary>
    const int wallReach = 12;

    public static void Main()
    {
        Begin();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Registers the prefabs and the scenes, and loads the menu.
    /// </summary>
    public static void Begin()
    {
        Application.hasQuit = false;
        for (int i = 0; i < shapes.Length; i++)
        {
            string[] words = shapes[i].Split(' ');
            GameObject formation = new GameObject("Formation_9_" + words[0]);
            List<Vector3> opening = new List<Vector3>();
            for (int j = 1; j < words.Length; j += 2)
            {
                opening.Add(new Vector3(int.Parse(words[j]), 0f, int.Parse(words[j + 1])));
                Child(formation, "Place", opening[^1]).AddComponent<Renderer>();
            }
            GameObject obstacle = new GameObject("Obstacle_9_" + words[0]);
            Obstacle rule = obstacle.AddComponent<Obstacle>();
            rule.myType = Enum.Parse<formationType>(words[0] + "_9");
            rule.isSolid = i % 2 == 0;
            obstacle.AddComponent<Rigidbody>().isKinematic = true;
            for (int x = -wallReach; x <= wallReach; x++)
                for (int z = -wallReach; z <= wallReach; z++)
                    if (!opening.Contains(new Vector3(x, 0f, z)))
                        Child(obstacle, "Brick", new Vector3(x, 0f, z)).AddComponent<Collider>().isTrigger = true;
            Resources.Add("Formations/9/" + formation.name, formation);
            Resources.Add("Obstacles/9/" + obstacle.name, obstacle);
        }

        GameObject diver = new GameObject("Skydiver");
        diver.AddComponent<Skydiver>();
        diver.AddComponent<Rigidbody>().isKinematic = true;
        GameObject model = Child(diver, "Model", Vector3.zero);
        model.AddComponent<Renderer>();
        // Smaller than a wall cell, so that a diver near its place in an opening touches no wall.
        model.AddComponent<Collider>().size = 0.5f;
        GameObject cloud = new GameObject("Cloud");
        Child(cloud, "CloudQuad", Vector3.zero).AddComponent<Renderer>();
        Resources.Add("Prefabs/Skydiver", diver);
        Resources.Add("Prefabs/Cloud", cloud);

        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Game"] = () => BuildGame(diver, cloud);
        Engine.Load("Menu");
    }

    static void BuildMenu()
    {
        MainMenuUI menu = new GameObject("MainMenu").AddComponent<MainMenuUI>();
        menu.skydiver = new GameObject("MenuDiver");
        Label(menu.gameObject, "Start");
        Label(menu.gameObject, "Quit");
        GameObject sky = new GameObject("MenuClouds");
        sky.AddComponent<Renderer>();
        sky.AddComponent<MenuClouds>().cloudColor = new Color(1f, 1f, 1f, 0.8f);
    }

    static void BuildGame(GameObject diverPrefab, GameObject cloudPrefab)
    {
        new GameObject("SkydiverManager").AddComponent<SkydiverManager>().skydiverPrefab = diverPrefab;
        new GameObject("FormationManager").AddComponent<FormationManager>();
        ObstacleManager obstacles = new GameObject("ObstacleManager").AddComponent<ObstacleManager>();
        obstacles.firstPreviewColor = new Color(0f, 1f, 0f, 0.5f);
        obstacles.secondPreviewColor = new Color(1f, 1f, 0f, 0.5f);
        // Where the clouds start, so that two or three obstacles are on their way at once.
        new GameObject("ObstacleSpawnPoint").transform.position = new Vector3(0f, -600f, 0f);
        GameObject eye = new GameObject("Main Camera");
        eye.AddComponent<Camera>();
        eye.transform.position = new Vector3(0f, 20f, 0f);

        GameMaster master = new GameObject("GameMaster").AddComponent<GameMaster>();
        master.playerScoreHUD = Label(master.gameObject, "Score : 0");
        master.gameOverUI = Child(master.gameObject, "GameOverPanel", Vector3.zero);
        master.gameOverUI.AddComponent<GameOverUI>().finalScoreText = Label(master.gameOverUI, "");
        Label(master.gameOverUI, "Restart");
        master.gameOverUI.SetActive(false);

        GameObject speaker = new GameObject("AudioManager");
        speaker.AddComponent<AudioSource>();
        AudioManager sounds = speaker.AddComponent<AudioManager>();
        sounds.successSound = new AudioClip { name = "success" };
        sounds.failSound = new AudioClip { name = "fail" };
        sounds.gameOver = new AudioClip { name = "game over" };

        new GameObject("Clouds").AddComponent<Clouds>().cloudPrefab = cloudPrefab;
        FanUnit fan = new GameObject("FanUnit").AddComponent<FanUnit>();
        fan.fanBlades = Child(fan.gameObject, "Blades", Vector3.zero);
        GameObject tunnel = new GameObject("TunnelWall");
        tunnel.AddComponent<Renderer>();
        tunnel.AddComponent<AutoTile>().tiling = 4f;
    }

    static GameObject Child(GameObject parent, string name, Vector3 at)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = at;
        return child;
    }

    static Text Label(GameObject parent, string text)
    {
        Text label = Child(parent, "Text", Vector3.zero).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Runs one typed command.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "Next":
                case "Previous":
                case "Commit":
                case "Escape":
                    Input.down.Add(words[0]);
                    Frames(1);
                    break;
                case "Horizontal":
                case "Vertical":
                    Input.axes[words[0]] = float.Parse(words[1]);
                    Frames(int.Parse(words[2]));
                    break;
                case "wait":
                    Frames(int.Parse(words[1]));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Unknown command: " + line);
        }
    }

    /// <summary>
    /// Buttons are down for the first frame, axes for all n. An axis given 0 frames stays held into
    /// the next command, so that two axes can be held at once.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !Application.hasQuit; i++)
        {
            Engine.Frame();
            Input.down.Clear();
        }
        if (n > 0)
            Input.axes.Clear();
    }

    static void Click(string method)
    {
        MonoBehaviour target = Engine.Active<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method) != null);
        if (target == null)
        {
            Console.WriteLine("No button does " + method);
            return;
        }
        Engine.Call(target, method);
        Frames(1);
    }

    static void Look()
    {
        foreach (GameObject g in Engine.scene.Where(g => g.transform.parent == null && g.activeInHierarchy))
            Console.WriteLine($"{g.name} at {g.transform.position}, turned {g.transform.rotation.eulerAngles}, {g.transform.childCount} children");
        foreach (Text t in Engine.Active<Text>())
            Console.WriteLine("Text: " + t.text);
    }
}

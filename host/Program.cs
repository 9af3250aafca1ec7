// The start, in the engine's place: builds scene 0 as the editor would (no art), runs frames, turns typed
// commands into key presses, taps and clicks, and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Launch's status line is printed before any input is read, so the start page shows before
        // the first command.
        Console.WriteLine(Launch());
        string line;
        // Reading stops at end of input, or once Application.Quit has set quitRequested; Main then
        // returns.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.WriteLine(Command(line));
    }

    // As the player starts: scene 0 and its first frame.
    public static string Launch()
    {
        // The builder must be registered before LoadScene, which looks it up by index; it runs on
        // every load, so each load gets a new set of objects.
        SceneManager.builders[0] = Scene0;
        SceneManager.LoadScene(0);
        // 'wait 0' rounds to zero frames and is raised to one, so this first frame gives every
        // component its Start.
        return Command("wait 0");
    }

    static GameObject[] Scene0()
    {
        GameObject audio = new GameObject("AudioManager");
        // Five sounds at full volume, each clip carrying its sound's name.
        audio.AddComponent<AudioManager>().sounds = new[] { "Button", "Coin", "Plane", "Blast", "Grounded" }
            .Select(n => new Sounds { name = n, clip = new AudioClip { name = n }, volume = 1f }).ToArray();

        CameraScript cameraScript = new GameObject("Main Camera").AddComponent<CameraScript>();
        // The button's image starts with no sprite; Status reads that sprite's name after every
        // command.
        cameraScript.but = new Button { image = new Image() };
        cameraScript.mute = new Sprite { name = "mute" };
        cameraScript.unmute = new Sprite { name = "unmute" };

        // The explosion, the UI manager's balloon and the prefabs are not in the returned list, so
        // no frame calls their methods; only copies made by Instantiate join the scene.
        GameObject explosion = new GameObject("Explosion");
        explosion.AddComponent<Explosion_Destroy>();

        UIManager manager = new GameObject("UIManager").AddComponent<UIManager>();
        manager.score = new Text();
        manager.startPage = new GameObject("Start Page");
        manager.startText = new GameObject("Start Text");
        manager.tryPage = new GameObject("Try Page");
        manager.startHereButton = new GameObject("Continue Button");
        // A second balloon, separate from the one placed in the scene below.
        manager.balloon = Balloon(explosion);

        GameManagerScript spawner = new GameObject("GameManager").AddComponent<GameManagerScript>();
        // Each mountain's top sits just below the coin that GameManagerScript puts above it.
        spawner.mountain = new[] { 5.5f, 4.2f, 3.2f }.Select(height => Prefab("Mountain", "Mountain", 1f, height)).ToArray();
        foreach (GameObject m in spawner.mountain)
            m.AddComponent<Mountain>();
        spawner.coin = Prefab("Coin", "Coin", 0.2f, 0.2f);
        spawner.coin.AddComponent<Coins>();
        // The coin carries Mountain as well, so the tests that follow every object with a Mountain
        // component follow coins too.
        spawner.coin.AddComponent<Mountain>();
        spawner.plane = Prefab("Plane", "Plane", 1f, 0.4f);
        spawner.plane.AddComponent<Plane>();

        GameObject balloon = Balloon(explosion);
        balloon.transform.position = new Vector3(0f, 1.2f);
        // A box 0.2 wide and 20 tall centred at x -6 spans y -10 to 10, so objects moving left
        // meet it at any height in that range.
        GameObject limit = Prefab("Limit", "Limit", 0.2f, 20f);
        limit.transform.position = new Vector3(-6f, 0f);
        // Only these six objects enter the scene; the camera's object is reached through its
        // component.
        return new[] { audio, cameraScript.gameObject, manager.gameObject, spawner.gameObject, balloon, limit };
    }

    static GameObject Prefab(string name, string tag, float width, float height)
    {
        GameObject go = new GameObject(name) { tag = tag };
        // Only x and y of the size count, as Overlap compares just those two.
        go.AddComponent<BoxCollider2D>().size = new Vector3(width, height);
        return go;
    }

    static GameObject Balloon(GameObject explosion)
    {
        GameObject balloon = Prefab("Balloon", "Untagged", 0.5f, 0.6f);
        balloon.AddComponent<HABalloon>().explosion = explosion;
        balloon.AddComponent<Rigidbody2D>();
        // The balloon has a 0.5 by 0.6 box and a 0.6 by 0.6 circle; Overlap accepts any pair of
        // colliders, so the balloon hits as a 0.6 by 0.6 box.
        balloon.AddComponent<CircleCollider2D>().size = new Vector3(0.6f, 0.6f);
        return balloon;
    }

    // One typed command, then at least one frame; returns the status line.
    public static string Command(string command)
    {
        UIManager ui = UIManager.instance;
        // An empty or all-space line gives no words, so FirstOrDefault is null, the default case
        // answers 'unknown command' and no frame runs.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "up": Input.Press(KeyCode.UpArrow); break;
            case "tap": Input.Tap(); break;
            case "escape": Input.Press(KeyCode.Escape); break;
            // Page buttons act only while their page is shown; otherwise Click prints a note and
            // the frame still runs.
            case "play": Click(ui.startPage.activeSelf, ui.Play); break;
            case "quit": Click(ui.startPage.activeSelf, ui.Quit); break;
            case "restart": Click(ui.tryPage.activeSelf, ui.Restart); break;
            case "continue": Click(ContinueShows(ui), ui.StartHere); break;
            case "mute": UnityEngine.Object.FindObjectOfType<CameraScript>().MuteButton(); break;
            case "leaderboard": ui.ShowLeaderBoardUI(); break;
            case "achievements": ui.ShowAchievementUI(); break;
            // Seconds become whole frames of Engine.step: 'wait 1' is 50 frames, 'wait 0.5' is 25,
            // 'wait 0.01' rounds to 0 and is raised to 1. Frame counts ignore timeScale, so while
            // time is stopped a wait runs its frames without moving Time.time. A missing or
            // non-numeric count falls to the default case.
            case "wait" when words.Length == 2 && float.TryParse(words[1], out float seconds):
                frames = Math.Max(1, (int)Math.Round(seconds / Engine.step));
                break;
            default: return "unknown command: " + command;
        }
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        // The manager is fetched again rather than reusing ui, because a command may load the
        // scene anew and replace the objects ui belongs to.
        return Status(UIManager.instance);
    }

    static void Click(bool onScreen, Action method)
    {
        if (onScreen)
            method();
        else
            Console.WriteLine("that button is not on screen");
    }

    // The continue button sits on the try page.
    static bool ContinueShows(UIManager ui) => ui.tryPage.activeSelf && ui.startHereButton.activeSelf;

    static string Status(UIManager ui)
    {
        // Pages come in a fixed order with nulls dropped, so with nothing shown the line reads
        // 'shows:  |' with two spaces.
        string pages = string.Join(", ", new[] { ui.startPage.activeSelf ? "start page" : null, ui.tryPage.activeSelf ? "try page" : null,
            ContinueShows(ui) ? "continue button" : null }.Where(p => p != null));
        // Objects are picked by name, so copies made by Instantiate, which keep the original's
        // name, are listed too; inactive ones are not filtered out, and the Limit never appears.
        string objects = string.Join(", ", Engine.scene
            .Where(g => new[] { "Balloon", "Mountain", "Coin", "Plane", "Explosion" }.Contains(g.name))
            .Select(g => $"{g.name} ({g.transform.position.x:0.00}, {g.transform.position.y:0.00})"));
        // Needs an active CameraScript whose button image already has a sprite.
        return $"time {Time.time:0.00} | score {ui.score.text} | shows: {pages} | sound button: "
            + $"{UnityEngine.Object.FindObjectOfType<CameraScript>().but.image.sprite.name} | {objects}";
    }
}

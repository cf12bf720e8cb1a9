/*
 * Drives the game from a console. Load registers BuildMain as the scene "Main", loads it and runs
 * one frame. Main then reads one command per line until input ends or Application.quitting fires.
 * Command turns a line into input, a button press or a count of frames, and most commands then run
 * one frame before Screen prints what is shown. BuildMain writes the scripts' private fields
 * through Host.Set, as a scene file would, and keeps the button targets and screens in static
 * fields so Command can reach them.
 */
using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the engine's part on the stand-in in stubs/. It builds the scene "Main", runs
/// 60 frames a simulated second, takes the player's commands one line at a time and prints the
/// screen as text.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame advances by this. wait S runs Math.Round(S / FrameTime) frames, so wait 1 is 60
    /// frames and wait 0.005 is 0.3 frames, which rounds to none.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    private const string Usage = "Commands: wait S, key N, aim X Y, fire, start, name TEXT, close, mute, quit.";

    // The buttons' targets and screens in the scene in play.
    private static OctopusGame game;
    private static TMP_InputField nameInput;
    private static MuteBGM music;
    private static CloseApplication closer;
    private static GameObject menu;
    private static GameObject gameOver;
    private static GameObject gameWon;
    private static GameObject leaderboard;

    public static void Main()
    {
        bool quit = false;
        // The handler only sets the flag. The loop checks it before reading the next line, so the
        // screen for the command that quit is still printed.
        Application.quitting += () => quit = true;
        Console.WriteLine(Load());
        string line;
        // ReadLine gives null at end of input, which also ends the loop.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>
    /// Registers and loads the scene "Main", runs its first frame and returns the screen.
    /// </summary>
    public static string Load()
    {
        SceneManager.AddScene("Main", BuildMain);
        SceneManager.LoadScene("Main");
        Host.Frame(FrameTime);
        return Screen();
    }

    /// <summary>
    /// Carries out one typed command and returns the screen after it.
    /// </summary>
    public static string Command(string line)
    {
        // A count of 2 keeps everything after the first space in rest, so "name Ann Lee" types
        // "Ann Lee". Trim lets leading spaces pass without hiding the command word.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    // A zero or negative time runs no frames. This case returns at once, so no
                    // extra frame is added after the wait.
                    for (int i = (int)Math.Round(Number(rest) / FrameTime); i > 0; i--)
                    {
                        Host.Frame(FrameTime);
                    }
                    return Screen();
                case "key":
                    // Key 1 maps to Alpha1 and key 4 to Alpha4. A word that is not digits makes
                    // int.Parse throw FormatException, which the catch below turns into the usage
                    // text.
                    Input.PressKey(KeyCode.Alpha1 + int.Parse(rest) - 1);
                    break;
                case "aim":
                    string[] xy = rest.Split(' ');
                    // A missing second number throws IndexOutOfRangeException, and a bad one
                    // throws FormatException; both give the usage text.
                    Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0f);
                    break;
                case "fire":
                    // fire sends only a release of mouse button 0, with no press before it.
                    Input.ReleaseMouseButton(0);
                    break;
                case "start":
                    // Start belongs to the menu and both end screens, so it works when any one of
                    // them is active.
                    return Press(game.StartGame, menu, gameOver, gameWon);
                case "name":
                    return Press(() =>
                    {
                        // The field text is set before ShowTable is called, so the name is already
                        // there when ShowTable runs.
                        nameInput.text = rest;
                        game.ShowTable();
                    }, leaderboard);
                case "close":
                    return Press(game.CloseLeaderboard, leaderboard);
                case "mute":
                    music.ToggleBGM();
                    break;
                case "quit":
                    closer.CloseApp();
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        // Keys, aim, fire, mute and quit act during this one frame. Host.Frame ends with
        // Input.Clear, so a pressed key or release does not carry over to the next frame.
        Host.Frame(FrameTime);
        return Screen();
    }

    private static float Number(string text)
    {
        // Invariant culture makes a dot the decimal mark whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static string Press(Action button, params GameObject[] screens)
    {
        // The button acts only if at least one of its screens is active in the hierarchy.
        // Otherwise nothing runs and no frame passes.
        if (!Array.Exists(screens, s => s.activeInHierarchy))
        {
            return "That button is not on screen.";
        }
        button();
        Host.Frame(FrameTime);
        return Screen();
    }

    /// <summary>
    /// Each shown object with a colour, a text or a playing sound, by name and place.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Host.Objects is in making order, so the text lists objects in the order BuildMain made
        // them, then copies made later by Instantiate. Prefabs are never in the list.
        foreach (GameObject go in Host.Objects)
        {
            Renderer rend = go.GetComponent<Renderer>();
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            TMP_InputField field = go.GetComponent<TMP_InputField>();
            AudioSource audio = go.GetComponent<AudioSource>();
            string shown = "";
            if (rend != null)
            {
                Color c = rend.material.color;
                // 0.## shows at most two decimals, so 0.6 prints as 0.6 and 1 prints as 1.
                shown += Format(" colour {0:0.##} {1:0.##} {2:0.##} {3:0.##}", c.r, c.g, c.b, c.a);
            }
            if (text != null)
            {
                // Newlines become spaces so that each object stays on one output line.
                shown += " \"" + text.text.Replace('\n', ' ') + "\"";
            }
            if (field != null)
            {
                shown += " [" + field.text + "]";
            }
            // Only a playing source counts; a stopped one adds nothing.
            if (audio != null && audio.isPlaying)
            {
                shown += Format(" volume {0}", audio.volume);
            }
            // Inactive objects and objects with nothing to show are left out. A hidden parent
            // hides its children too, because activeInHierarchy checks the parents.
            if (go.activeInHierarchy && shown != "")
            {
                screen.AppendLine(Format("{0} at {1:0.0} {2:0.0}:{3}", go.name, go.transform.position.x, go.transform.position.y, shown));
            }
        }
        // TrimEnd drops the last line break. An empty screen gives an empty string.
        return screen.ToString().TrimEnd();
    }

    private static string Format(string format, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, format, args);
    }

    /// <summary>
    /// The scene "Main", made in code as a scene file would make it. The game comes first, so that its
    /// Start hides the other screens before theirs run.
    /// </summary>
    private static void BuildMain()
    {
        GameObject octopus = Make("Octopus", -7f, 0f, null);
        game = octopus.AddComponent<OctopusGame>();
        octopus.AddComponent<Cinemachine.CinemachineImpulseSource>();
        // This is a trigger, so a contact with any circle sends OnTriggerEnter2D and
        // OnTriggerStay2D to both sides, never OnCollisionEnter2D.
        Circle(octopus, 3f, true);
        Paint(octopus, 0.6f, 0.2f, 0.8f);
        ScoreManager scoreManager = octopus.AddComponent<ScoreManager>();

        Camera view = Make("Main Camera", 0f, 0f, null).AddComponent<Camera>();
        view.transform.position = new Vector3(0f, 0f, -10f);
        // With a height of 1000 pixels and a size of 5, one pixel is 2 * 5 / 1000 = 0.01 world
        // units. The 1600-pixel width then spans x from -8 to 8, and aim 800 500 points at the
        // origin.
        view.orthographicSize = 5f;
        view.pixelWidth = 1600;
        view.pixelHeight = 1000;

        menu = Make("Menu", 0f, 2f, null);
        // Set returns its target, so calls can chain. A field name that matches no field of the
        // script makes GetField return null, and SetValue then throws.
        menu.AddComponent<PrepareScreen>().Set("og", game).Set("time", 3f);
        menu.AddComponent<TextMeshProUGUI>().text = "Octopus! Keys 1-4 choose a tentacle, aim and fire at the fish. Type start, or wait.";

        GameObject play = Make("Game", 0f, 0f, null);
        HUD hud = play.AddComponent<HUD>().Set("score", Write("Score", -7f, 4.5f, play)).Set("level", Write("Level", -4f, 4.5f, play));
        EnemySpawner spawner = Make("Spawner", 8f, 0f, play).AddComponent<EnemySpawner>().Set("deltaX", 1f).Set("deltaY", 3f)
            .Set("game", game).Set("enemyPrefabs", new[] { Swimmer("Fish", 0, 1, 10), Swimmer("Crab", 1, 2, 20) });

        // A prefab stays out of the scene, so it gets no frames or contacts until Instantiate
        // copies it in.
        GameObject missile = GameObject.Prefab("Missile");
        missile.AddComponent<Missile>().Set("time", 1.4f);
        missile.AddComponent<Rigidbody2D>();
        Circle(missile, 0.3f, false);
        Paint(missile, 1f, 1f, 1f);

        GameObject body = Make("Player", -6f, 0f, play);
        Player player = body.AddComponent<Player>();
        Tentacle[] tentacles = new Tentacle[4];
        for (int i = 0; i < tentacles.Length; i++)
        {
            // Arm i sits at y 1.5 - i: 1.5, 0.5, -0.5 and -1.5 for keys 1 to 4. Its aim marker
            // sits one unit to the right, at x -5.
            GameObject arm = Make("Tentacle" + (i + 1), -6f, 1.5f - i, body);
            tentacles[i] = arm.AddComponent<Tentacle>();
            arm.AddComponent<TentacleLooking>().Set("maxAngle", 60f);
            arm.AddComponent<TentacleCooldown>().Set("cooldown", 2f).Tentacle = tentacles[i];
            arm.AddComponent<AudioSource>();
            Renderer rend = Paint(arm, 0.9f, 0.5f, 0.7f);
            Circle(arm, 0.45f, true);
            GameObject aim = Make("Aim" + (i + 1), -5f, 1.5f - i, arm);
            Paint(aim, 1f, 1f, 0f);
            GameObject tip = Make("Tip" + (i + 1), -6f, 1.5f - i, arm);
            Paint(tip, 0.9f, 0.5f, 0.7f);
            tentacles[i].Set("player", player).Set("missile", missile).Set("range", 15f).Set("rend", rend).Set("aim", aim)
                .Set("pitchDelta", 0.1f).Set("tentaceIK", tip.AddComponent<TentacleIK>().Set("rest", arm.transform));
        }
        player.Set("tentacles", tentacles);

        // EndScreen reads the static game field, which is set when the octopus is made above, so
        // these calls must stay after that.
        gameOver = EndScreen("GameOver", GameState.GameOver);
        gameWon = EndScreen("GameWon", GameState.GameWon);

        leaderboard = Make("Leaderboard", 0f, 4.5f, null);
        leaderboard.AddComponent<TextMeshProUGUI>().text = "A new record! Type: name YOURNAME, then close.";
        nameInput = Make("NameField", 0f, 4f, leaderboard).AddComponent<TMP_InputField>();
        TextMeshProUGUI[] names = new TextMeshProUGUI[10];
        TextMeshProUGUI[] points = new TextMeshProUGUI[10];
        for (int i = 0; i < names.Length; i++)
        {
            // Ten rows 0.7 apart run from y 3 down to 3 - 0.7 * 9 = -3.3, with names at x -2 and
            // points at x 2.
            names[i] = Write("Name" + (i + 1), -2f, 3f - 0.7f * i, leaderboard);
            points[i] = Write("Points" + (i + 1), 2f, 3f - 0.7f * i, leaderboard);
        }
        scoreManager.Set("names", names).Set("points", points);

        GameObject bubbles = Make("Bubbles", 0f, 0f, null);
        ParticleSystemManager particles = bubbles.AddComponent<ParticleSystemManager>()
            .Set("bubblePrefab", new[] { Bubble("Bubble", 0.5f), Bubble("BigBubble", 1f) });

        AudioSource[] tunes = { Sound("Music1"), Sound("Music2") };
        // Both tunes are playing from the start, so Screen lists each with its volume.
        tunes[0].Play();
        tunes[1].Play();
        GameObject buttons = Make("Buttons", 0f, 0f, null);
        music = buttons.AddComponent<MuteBGM>().Set("BGMs", tunes);
        closer = buttons.AddComponent<CloseApplication>();

        LevelsSO levels = ScriptableObject.CreateInstance<LevelsSO>();
        // The values follow the order of Level's parameters: delay, delta, initial spawn, extra
        // spawn, kills to extra, kills to level up and speed.
        levels.Levels = new[]
        {
            Level(3f, 1.5f, 3, 2, 1, 2, 0.8f),
            Level(2.5f, 1.5f, 3, 2, 1, 3, 1f),
            Level(2f, 1f, 4, 2, 1, 4, 1.2f),
            Level(1.5f, 1f, 5, 3, 1, 5, 1.4f)
        };

        // This runs last, once every screen exists. activeOnState pairs each screen with a
        // GameState through an ActiveOnGameState placed on that screen.
        game.Set("state", GameState.Menu).Set("headsUpDisplay", hud).Set("levels", levels).Set("spawner", spawner)
            .Set("camShakeVel", new Vector3(0.2f, 0.2f, 0f)).Set("particles", particles).Set("whipHit", Sound("WhipHit"))
            .Set("enemiesAudioSource", new[] { Sound("FishHit"), Sound("CrabHit") }).Set("victoryAudio", Sound("Victory"))
            .Set("defeatAudio", Sound("Defeat")).Set("scoreManager", scoreManager).Set("nameInput", nameInput)
            .Set("activeOnState", new[] { Show(menu, GameState.Menu), Show(play, GameState.Game), Show(gameOver, GameState.GameOver),
                Show(gameWon, GameState.GameWon), Show(leaderboard, GameState.Leaderboard) });
    }

    private static GameObject Make(string name, float x, float y, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        go.transform.parent = parent == null ? null : parent.transform;
        return go;
    }

    private static Renderer Paint(GameObject go, float r, float g, float b)
    {
        Renderer rend = go.AddComponent<Renderer>();
        rend.material.color = new Color(r, g, b, 1f);
        return rend;
    }

    private static void Circle(GameObject go, float radius, bool isTrigger)
    {
        Collider2D circle = go.AddComponent<Collider2D>();
        circle.radius = radius;
        circle.isTrigger = isTrigger;
    }

    private static TextMeshProUGUI Write(string name, float x, float y, GameObject parent)
    {
        return Make(name, x, y, parent).AddComponent<TextMeshProUGUI>();
    }

    private static AudioSource Sound(string name)
    {
        // Sounds have no parent, so they stay active whatever screen is hidden.
        return Make(name, 0f, -4.5f, null).AddComponent<AudioSource>();
    }

    private static ActiveOnGameState Show(GameObject screen, GameState state)
    {
        return screen.AddComponent<ActiveOnGameState>().Set("activeState", state);
    }

    private static GameObject EndScreen(string name, GameState state)
    {
        GameObject screen = Make(name, 0f, 2f, null);
        // The screen's own TextMeshProUGUI serves as the score text.
        screen.AddComponent<EndGameScreen>().Set("game", game).Set("score", screen.AddComponent<TextMeshProUGUI>());
        return screen;
    }

    private static GameObject Swimmer(string name, int type, int health, int points)
    {
        GameObject prefab = GameObject.Prefab(name);
        prefab.AddComponent<Enemy>().Set("health", health).Set("points", points).Set("enemyType", type);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<AudioSource>();
        Circle(prefab, 0.5f, false);
        // Type 0 is coloured 0.2 0.6 1 and type 1 is coloured 0.8 0.6 0.4.
        Paint(prefab, 0.2f + 0.6f * type, 0.6f, 1f - 0.6f * type);
        return prefab;
    }

    private static GameObject Bubble(string name, float seconds)
    {
        GameObject prefab = GameObject.Prefab(name);
        prefab.AddComponent<DestroyAfterSeconds>().Set("seconds", seconds);
        Paint(prefab, 0.7f, 0.9f, 1f);
        return prefab;
    }

    private static LevelData Level(float delay, float delta, int initialSpawn, int extraSpawn, int killsToExtra, int killsToLevelUp, float speed)
    {
        return new LevelData
        {
            Delay = delay,
            Delta = delta,
            InitialSpawn = initialSpawn,
            ExtraSpawn = extraSpawn,
            KillsToExtra = killsToExtra,
            KillsToLevelUp = killsToLevelUp,
            Speed = speed
        };
    }
}

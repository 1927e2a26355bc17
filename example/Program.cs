// Plays Unity's part for the game's scripts: builds each scene's objects as the Unity scenes would hold them,
// runs the frames and feeds typed input (clicks, keys, touches, collisions), one command a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Boots once, then treats each line of standard input as one command until input ends; nothing
    /// is reset between commands, so state carries from one line to the next.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    // Starts the game afresh at the logo.
    public static void Boot()
    {
        // A prefab is a builder: the first Resources.Load of its path builds it once, takes it out
        // of the scene and caches it, so later loads return that same object.
        Resources.prefabs["Prefabs/trophy"] = Trophy;
        Resources.prefabs["Prefabs/tapTextBackground"] = () => Make("tapTextBackground");
        // The list index is the level number: logo 0, opening 1, player select 2, level select 3,
        // with the race scenes after them.
        var scenes = new List<Action> { Logo, Opening, PlayerSelect, LevelSelect };
        // All ten track prefabs share one builder, and each adds a race scene, so races take
        // levels 4 to 13 and levelCount is 14.
        for (int track = 0; track < 10; track++)
        {
            Resources.prefabs["Prefabs/track" + track] = Track;
            scenes.Add(Race);
        }
        // Each builder is wrapped to print its level number before building; Engine.Boot loads
        // level 0 at once, so booting prints "loaded level 0" and builds the logo.
        Engine.Boot(scenes.Select((build, level) => (Action)(() => { Console.WriteLine("loaded level " + level); build(); })));
    }

    public static void Run(string line)
    {
        // Extra spaces are dropped, so a blank line gives no words and the null case ignores it.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null: break;
            // "frames N" runs N frames; zero or a negative count runs none, and a missing or
            // non-numeric count falls through to the unknown-command message, as other malformed
            // commands do.
            case "frames" when words.Length == 2 && int.TryParse(words[1], out int frames):
                while (frames-- > 0) Engine.Frame();
                break;
            // The remaining words are joined by single spaces so that names such as Main Camera
            // work; a bare "click" leaves the path empty, which is a click on empty screen.
            case "click": Click(string.Join(" ", words.Skip(1))); break;
            // The flag holds for this one frame only, because Frame clears it at its end.
            case "space":
                Input.spaceDown = true;
                Engine.Frame();
                break;
            // Only changes the platform that the scripts read; no frame runs.
            case "platform" when words.Length == 2 && Enum.TryParse(words[1], out RuntimePlatform platform):
                Application.platform = platform;
                break;
            // One touch at those screen coordinates for one frame; the list is cleared at the
            // frame's end.
            case "touch" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
                Input.touches.Add(new Vector2(x, y));
                Engine.Frame();
                break;
            // Each side gets the other's Collider, or null where it has none; no frame runs.
            case "enter" when words.Length == 3: Meet(words[1], words[2], "OnTriggerEnter", g => g.GetComponent(typeof(Collider))); break;
            // Each side gets a new Collision naming the other object; no frame runs.
            case "hit" when words.Length == 3: Meet(words[1], words[2], "OnCollisionEnter", g => new Collision { gameObject = g }); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    // A click on the object at that path, or on empty screen.
    static void Click(string path)
    {
        // An empty path leaves the target null, which Send ignores, so only the frame with the
        // mouse flag set runs.
        var target = path == "" ? null : GameObject.Find(path);
        if (path != "" && target == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        // Down comes before the frame, so Update sees GetMouseButtonDown true, and up comes after
        // it; if that frame loaded another level and destroyed the target, the target compares
        // equal to null and OnMouseUp is skipped.
        Engine.Send(target, "OnMouseDown", null);
        Input.mouseDown = true;
        Engine.Frame();
        Engine.Send(target, "OnMouseUp", null);
    }

    // Object a meets object b: each gets the message with what it met.
    static void Meet(string a, string b, string message, Func<GameObject, object> other)
    {
        // Both are looked up before anything is sent, so if either is missing nothing is sent; the
        // message names the first missing one.
        GameObject first = GameObject.Find(a), second = GameObject.Find(b);
        if (first == null || second == null)
        {
            Console.WriteLine("no active object " + (first == null ? a : b));
            return;
        }
        // First a gets the message about b, then b gets it about a.
        Engine.Send(first, message, other(second));
        Engine.Send(second, message, other(first));
    }

    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevel);
        // Only active objects are listed, in the order they were made.
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
        {
            // Position and angles are world values, each printed to two decimals, e.g. (0.00,
            // 30.00, -30.00).
            var line = Path(g.transform) + " at " + g.transform.position + " angles " + g.transform.eulerAngles + " scale " + g.transform.localScale;
            var mesh = (TextMesh)g.GetComponent(typeof(TextMesh));
            if (mesh != null) line += $" text \"{mesh.text}\" alpha {mesh.color.a:F2}";
            var gui = (GUIText)g.GetComponent(typeof(GUIText));
            if (gui != null) line += $" text \"{gui.text}\"";
            Console.WriteLine(line);
        }
        // Lists the clip names played since the last show or boot, then clears them so the next
        // show lists only new ones.
        Console.WriteLine("clips: " + string.Join(", ", AudioSource.played));
        AudioSource.played.Clear();
    }

    /// <summary>
    /// Root first: a camera under CameraHolder prints as CameraHolder/Main Camera.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>
    /// The parent setter keeps the world position, so the local position and angles are written
    /// after it and win; under a parent at (0, 30, -30), the new object would otherwise sit at
    /// local (0, -30, 30).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localEulerAngles = Vector3.zero;
        return g;
    }

    /// <summary>
    /// The setter runs right after the component is added, before the next frame calls Start; the
    /// loops below rely on this, since their lambdas read the loop variable at that moment.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set = null) where T : Component
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static TextMesh Text(GameObject g, string text) => Add<TextMesh>(g, t => t.text = text);

    /// <summary>
    /// Resources.Load caches by path, so each clip name gives one shared AudioClip, named with its
    /// full Sounds/ path.
    /// </summary>
    static AudioClip Clip(string name) => (AudioClip)Resources.Load("Sounds/" + name);

    static GameObject Sound(GameObject g, string clip)
    {
        Add<AudioSource>(g, a => a.clip = Clip(clip));
        return g;
    }

    // The objects that every menu scene starts with: Global and the menu music, kept across levels by their scripts.
    static void Menu()
    {
        Add<GlobalScript>(Make("Global"));
        // .audio is the AudioSource that Sound attached to the same object; looping is set before
        // Start runs.
        Add<MenuMusicScript>(Sound(Make("menuMusic"), "menu_music")).audio.loop = true;
    }

    static void CameraRig(Transform parent)
    {
        var holder = Make("CameraHolder", parent);
        // The MainCamera tag is how Camera.main finds it, as the first active object with that
        // tag; it sits 10 units back along -z from its holder.
        Add<Camera>(Make("Main Camera", holder.transform, 0, 0, -10)).gameObject.tag = "MainCamera";
    }

    static void Logo() => Add<LogoScreenScript>(Make("logo"));

    static void Opening()
    {
        Menu();
        CameraRig(null);
        Text(Make("tapToStartText", null, 0, -2, 0), "Tap to start");
        // The dark copy sits 0.1 lower and 0.1 further back than the light one.
        Text(Make("tapToStartTextDark", null, 0, -2.1f, 0.1f), "Tap to start");
        Add<OpeningScreenScript>(Sound(Make("openingScreen"), "menu_start"));
    }

    static void PlayerSelect()
    {
        Menu();
        // The object's own clip is the positive sound; the two fields hold both clips.
        Add<MenuSoundsScript>(Sound(Make("menuSounds"), "menu_select_positive"), m =>
        {
            m.menuSoundPositive = Clip("menu_select_positive");
            m.menuSoundNegative = Clip("menu_select_negative");
        });
        CameraRig(null);
        Add<PlayerSelectRootScript>(Make("PlayerSelectRootScript"));
        string[] buttons = { "playerText", "computerText", "offText" }, texts = { "Player", "Computer", "Off" };
        for (int seat = 0; seat < 4; seat++)
        {
            // Seats 0 to 3 sit at x -6, -2, 2 and 6.
            var container = Make("carContainer" + seat, null, seat * 4 - 6, 0, 0);
            Add<CarContainerScript>(container, c => c.playerNr = seat);
            Make("car", container.transform);
            // buttons[2 - state] pairs state 2 with Player at y -1, state 1 with Computer at y -2,
            // and state 0 with Off at y -3.
            for (int state = 2; state >= 0; state--)
            {
                var button = Make(buttons[2 - state], container.transform, 0, state - 3, 0);
                Text(button, texts[2 - state]);
                Add<PlayerSelectScript>(button, b => b.buttonState = state);
            }
        }
        // Add returns the script, so .gameObject reaches the object to give it a Renderer.
        Add<Renderer>(Add<PlayerSelectSelectButtonScript>(Sound(Make("selectButton", null, 0, -5, 0), "menu_select_positive")).gameObject);
        Add<BackButtonScript>(Sound(Make("backButton", null, -8, -5, 0), "menu_select_negative"));
        Make("AdHandler");
    }

    static void LevelSelect()
    {
        Menu();
        var keep = Make("thingsToKeep");
        Text(Make("levelTitleText", keep.transform, 0, 3, 0), "");
        CameraRig(keep.transform);
        Make("allLevels");
        Add<LevelSelectScript>(Make("levelSelectLogic"), l => l.fadeToColour = new Color(0.4f, 0.7f, 1f, 1f));
        Text(Add<NextButtonScript>(Sound(Make("nextButton", null, 5, 0, 0), "menu_select_positive")).gameObject, ">");
        Text(Add<PreviousButtonScript>(Sound(Make("previousButton", null, -5, 0, 0), "menu_select_positive")).gameObject, "<");
        Add<SelectButtonScript>(Sound(Make("selectButton", null, 0, -4, 0), "menu_select_positive"));
        Text(Add<LapsTextScript>(Make("lapsText", null, 6, -4, 0)).gameObject, "");
        // Plus sits right of the laps text at x 7, and minus sits left of it at x 5.
        Add<LapsTextChangerScript>(Sound(Make("lapsPlus", null, 7, -4, 0), "menu_select_positive"), c => c.negative = false);
        Add<LapsTextChangerScript>(Sound(Make("lapsMinus", null, 5, -4, 0), "menu_select_negative"), c => c.negative = true);
        Add<BackButtonScript>(Sound(Make("backButton", null, -8, -4, 0), "menu_select_negative"));
        Make("AdHandler");
    }

    // One plain layout for all ten tracks: the start line at x = 0, the cars facing +x along the track.
    static void Race()
    {
        var root = Make("root");
        Add<RootScript>(root);
        // The race camera is a child of root, 30 up and 30 back.
        Add<Camera>(Make("Main Camera", root.transform, 0, 30, -30)).gameObject.tag = "MainCamera";
        for (int nr = 0; nr < 4; nr++)
        {
            // Cars 0 to 3 start at x -2, just before the finish line at x 0, at z -3, -1, 1 and 3;
            // a yaw of 90 turns their forward axis to +x.
            var car = Make("Player" + nr, null, -2, 0, 2 * nr - 3);
            car.transform.eulerAngles = new Vector3(0, 90, 0);
            Add<PlayerScript>(car, p => p.playerNr = nr);
            Add<Rigidbody>(car);
            Add<Collider>(car);
            Text(Make("positionText", car.transform, 0, 2, 0), "");
            Text(Make("lapText", car.transform, 0, 3, 0), "");
            Add<ParticleSystem>(Make("exhaustParticles", car.transform, -1, 0, 0));
            Make("Character", Make("Car", car.transform).transform, 0, 0.5f, 0);
            Make("frontRotatePoint", car.transform, 1, 0, 0);
        }
        Add<GUIText>(Make("leaderBoard"));
        Add<GUIText>(Make("countDownText"));
        Add<GUITexture>(Make("countDownTextBackground"));
        Add<PlayButtonScript>(Make("playButton"));
        Add<PauseButtonScript>(Make("pauseButton"));
        var options = Make("optionsBackground");
        Text(Make("TopText", options.transform, 0, 2, 0), "Paused");
        Add<RestartButtonScript>(Make("restartButton", options.transform, 0, 1, 0));
        Add<MainMenuButtonScript>(Make("mainMenuButton", options.transform, 0, 0, 0));
        Add<ChangeTrackButtonScript>(Make("changeTrackButton", options.transform, 0, -1, 0));
        Make("AdHandler");
        // A Track is also built straight into the scene, apart from the prefab copies that
        // Resources.Load keeps aside.
        Track();
        for (int nr = 0; nr < 4; nr++)
            Add<CornerIndicatorScript>(Make("cornerIndicator" + nr), c => { c.playerNr = nr; c.right = nr == 0 || nr == 3; c.top = nr >= 2; });
        Add<Collider>(Add<WaveScript>(Make("water", null, 0, -1, 20)).gameObject);
        // Player0 is found by name at build time, so this has to come after the cars are made.
        Add<ShadowFollowScript>(Make("shadow", null, 0, -0.5f, 0), s => s.objectToFollow = GameObject.Find("Player0"));
        Add<SpinScript>(Make("spinner", null, -20, 0, 20), s => s.spinSpeed = 2);
    }

    // The track's model, in the race and as the level select's preview.
    static GameObject Track()
    {
        var track = Make("Track");
        // Scale sets each piece's collider size, since Collider.bounds is the local scale; corner1
        // turns right and corner2 turns left.
        Add<TurnScript>(Piece(track, "corner1", "track", 20, 0, 4, 4), t => t.turnRight = true);
        Add<TurnScript>(Piece(track, "corner2", "track", 20, -20, 4, 4), t => t.turnRight = false);
        Piece(track, "checkpoint1", "checkpoint", 20, -10, 8, 1).transform.eulerAngles = new Vector3(0, 180, 0);
        Piece(track, "checkpoint2", "checkpoint", 30, -20, 1, 8).transform.eulerAngles = new Vector3(0, 90, 0);
        Piece(track, "speedBooster", "speedBooster", 10, 0, 2, 2);
        // It is 8 deep along z, wider than the cars' spread from z -3 to 3.
        Piece(track, "finishLine", "finishLine", 0, 0, 1, 8);
        Piece(track, "wall", "track", 40, -20, 1, 10);
        return track;
    }

    static GameObject Piece(GameObject track, string name, string tag, float x, float z, float width, float depth)
    {
        var piece = Make(name, track.transform, x, 0, z);
        piece.tag = tag;
        piece.transform.localScale = new Vector3(width, 1, depth);
        Add<Collider>(piece);
        return piece;
    }

    /// <summary>
    /// Built only on the first load of Prefabs/trophy and then kept out of the scene; Instantiate
    /// copies it with its children.
    /// </summary>
    static GameObject Trophy()
    {
        var trophy = Make("trophy");
        var inside = Make("trophyIn", trophy.transform);
        // The script and a two-material Renderer sit on the inner object; the texts face front at
        // z -0.5 and back at z 0.5.
        Add<TrophyScript>(inside);
        Add<Renderer>(inside, r => r.materials = new[] { new Material(), new Material() });
        Text(Make("trophyTextFront", inside.transform, 0, 0, -0.5f), "");
        Text(Make("trophyTextBack", inside.transform, 0, 0, 0.5f), "");
        return trophy;
    }
}

// The start: Unity's part. It builds the scene as a Unity scene would hold it, then runs frames from
// typed commands, one a line, and prints a status line after each (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.CurvedWorld;
using static System.FormattableString;

public static class Example
{
    /// <summary>
    /// Length in seconds of each frame that "wait" runs.
    /// </summary>
    const float Frame = 0.02f;

    public static void Main()
    {
        Build();
        // Reads until end of input, where ReadLine returns null, and prints each reply before
        // reading the next line.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
        // Quit sends OnApplicationQuit to every object and then writes PlayerPrefs to disk, so
        // values are saved only when input ends.
        Loop.Quit();
    }

    /// <summary>A key name presses it for the next frame, "wait S" runs S seconds, "Object.Method" sends Method.</summary>
    public static string Run(string line)
    {
        line = line.Trim();
        string[] words = line.Split(' ');
        // The last dot splits object from method: "Player.RightPlayer" gives object "Player" and
        // method "RightPlayer". The check dot > 0 below rejects a line that starts with a dot.
        int dot = line.LastIndexOf('.');
        // Key names are tried first. Press only queues the key, which becomes down at the start of
        // the next Step and is cleared at its end, so a key alone does nothing until a wait runs a
        // frame.
        if (Enum.IsDefined(typeof(KeyCode), line))
            Loop.Press(Enum.Parse<KeyCode>(line));
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            for (int i = (int)Math.Round(seconds / Frame); i > 0; i--)
                Loop.Step(Frame);
        else if (dot > 0 && GameObject.Find(line.Substring(0, dot)) is GameObject target)
            target.SendMessage(line.Substring(dot + 1));
        else
            return "unknown: " + line;
        return Status();
    }

    /// <summary>
    /// Throws if the object is missing or inactive, because Find then returns null.
    /// </summary>
    static string Label(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

    static string Status()
    {
        Vector3 p = GameObject.Find("Player").transform.position;
        CurvedWorld_Controller bend = GameObject.Find("CurvedWorld").GetComponent<CurvedWorld_Controller>();
        NGameMenu.EMenuState state = NGameMenu.Instance.State;
        // The death-screen labels sit under LostPanel, which stays inactive until OnLost, so they
        // can be found, and are read, only in the Lost state.
        string lost = state != NGameMenu.EMenuState.Lost ? "" :
            $" (score {Label("dLscores")}, best score {Label("dLbestScores")}, distance {Label("dLdistance")}, best distance {Label("dlBestDistance")})";
        // Invariant keeps the dot as decimal separator whatever the culture. The last piece holds
        // no numbers.
        return Invariant($"t={Time.time:0.00} x={p.x:0.00} y={p.y:0.00} z={p.z:0.00} score={Label("lScores")} ")
            + Invariant($"best score={Label("lBestScores")} distance={Label("lDistance")} best distance={Label("lBestDistance")} ")
            + Invariant($"menu={state}{lost} black={GameObject.Find("BlackScreen").GetComponent<UISprite>().color.a:0.00} ")
            + Invariant($"bend={bend._V_CW_Bend_X:0.00},{bend._V_CW_Bend_Y:0.00} sections={UnityEngine.Object.FindObjectsOfType<Spawner>().Length} ")
            + $"tutorial={GameObject.Find("TutorialPanel") != null} hint={GameObject.Find("Hint").GetComponent<Text>().text}";
    }

    /// <summary>
    /// The parent is set before the position, so x, y and z are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>A track section at the origin: the Spawner's trigger near its start, blocks and a bonus further on.</summary>
    static GameObject Section(Transform parent, float blockZ, float bonusZ)
    {
        GameObject section = Make("Section", parent);
        BoxCollider trigger = section.AddComponent<BoxCollider>();
        // With the runner's 1×2×1 box, this 6×6×1 trigger overlaps only while the runner's z is
        // strictly between the section's z and z + 2. A runner standing at z 0 therefore enters on
        // its first forward move.
        trigger.center = new Vector3(0, 3, 1);
        trigger.size = new Vector3(6, 6, 1);
        section.AddComponent<Spawner>().lenght4Spawn = 30;
        Thing("bonus", section, 0, bonusZ).AddComponent<bonus>();
        Thing("woodBlock", section, -2, blockZ).AddComponent<BBlock>();
        Thing("iceBlock", section, 2, blockZ).AddComponent<BBlock>();
        return section;
    }

    static GameObject Thing(string tag, GameObject section, float x, float z)
    {
        // At y 3, the runner's height, a thing overlaps the runner only in its own lane: |dx| must
        // stay below 1, so blocks at x −2 and 2 miss the centre lane.
        GameObject go = Make(tag, section.transform, x, 3, z);
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        return go;
    }

    public static void Build()
    {
        // In this stub, AddComponent runs Awake at once, so Instance is set here. Fields assigned
        // after an AddComponent are seen by Start on the first frame, not by Awake.
        var menu = Add<NGameMenu>("NGameMenu");
        menu.LostPanel = Make("LostPanel", menu.transform);
        Add<AudioSource>("SoundPlayer").gameObject.AddComponent<SoundPlayer>();

        GameObject start = Make("to4kaOts4eta", null, 0, 3, 0);
        GameObject runner = Make("Player", null, 0, 3, 0);
        runner.tag = "Player";
        runner.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        // The stub raises trigger events only for pairs where at least one box has a Rigidbody, so
        // the section's things never trigger each other.
        runner.AddComponent<Rigidbody>();
        GameObject man = Make("man", runner.transform, 0, 3, 0);
        Add<Rigidbody>("Sleg", man.transform);
        AnimationClip[] clips = new[] { "rotLeft", "rotRight", "jumpAn" }.Select(n => new AnimationClip { name = n }).ToArray();
        Animation animation = man.AddComponent<Animation>();
        foreach (AnimationClip clip in clips)
            animation.AddClip(clip, clip.name);

        Player player = runner.AddComponent<Player>();
        player.speedStrafe = 10;
        player.accel = 10;
        player.man = man;
        player.to4kaOts4eta = start;
        player.rotLeft = clips[0];
        player.rotRight = clips[1];
        player.jumpAn = clips[2];
        // The stub's PlayOneShot prints "sound: " and the clip name, which is what the tests look
        // for.
        player.sounds = new[] { "bonus", "ice", "wood" }.Select(n => new AudioClip { name = n }).ToArray();
        player.ProjectorPlayer = Make("Projector", runner.transform, 0, 3, 0);
        player.JumpBtn = Add<UISprite>("JumpBtn");
        player.LeftBtn = Add<UISprite>("LeftBtn");
        player.RightBtn = Add<UISprite>("RightBtn");
        player.lScores = Add<UILabel>("lScores");
        player.lBestScores = Add<UILabel>("lBestScores");
        player.lDistance = Add<UILabel>("lDistance");
        player.lBestDistance = Add<UILabel>("lBestDistance");
        player.dLscores = Add<UILabel>("dLscores", menu.LostPanel.transform);
        player.dLbestScores = Add<UILabel>("dLbestScores", menu.LostPanel.transform);
        player.dLdistance = Add<UILabel>("dLdistance", menu.LostPanel.transform);
        player.dlBestDistance = Add<UILabel>("dlBestDistance", menu.LostPanel.transform);
        // Hidden only after its labels exist, so Find cannot reach them until OnLost shows the
        // panel.
        menu.LostPanel.SetActive(false);

        // 3 above and 8 behind the runner; SmoothFollow keeps this offset from its Start on.
        GameObject camera = Make("Main Camera", null, 0, 6, -8);
        camera.AddComponent<Camera>();
        player.cam = camera.AddComponent<SmoothFollow>();
        player.cam.Target = runner.transform;
        UISprite blackScreen = Add<UISprite>("BlackScreen");
        blackScreen.color = new Color(0, 0, 0, 0);
        camera.AddComponent<camEfectController>().blackScreen = blackScreen;

        GameObject world = Make("CurvedWorld");
        world.AddComponent<CurvedWorld_Controller>();
        world.AddComponent<TurnController>().speedChangeAngle = 2;

        BuildTutorial();
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        // The prefab sections swap block and bonus distances. Under the inactive Prefabs object,
        // their colliders and Spawners stay idle, and FindObjectsOfType skips them.
        GameObject[] parts = { Section(prefabs.transform, 10, 20), Section(prefabs.transform, 20, 10) };
        // Append yields a new sequence and leaves parts two long. The live section and both
        // prefabs share that one array, and Instantiate's member-by-member copy keeps pointing at
        // it.
        foreach (GameObject section in parts.Append(Section(null, 20, 10)))
            section.GetComponent<Spawner>().locationPart = parts;
    }

    static RectTransform Ui(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return (RectTransform)go.transform;
    }

    /// <summary>A hidden key hint whose first child is its mask.</summary>
    static ActionKey Key(string name, Transform parent)
    {
        RectTransform key = Ui(name, parent);
        // Made before any other child, so the mask is child 0.
        Ui("mask", key).gameObject.AddComponent<Image>();
        key.gameObject.SetActive(false);
        return key.gameObject.AddComponent<ActionKey>();
    }

    static RectTransform Keyboard(string name, Transform parent, Text hint)
    {
        RectTransform keyboard = Ui(name, parent);
        // Keys are named A, D and Space, so tests reach them with FindChild and with messages such
        // as "Space.PointerEnter".
        foreach ((string key, string action) in new[] { ("A", "Left"), ("D", "Right"), ("Space", "Jump") })
        {
            KeyActionString text = Key(key, keyboard).gameObject.AddComponent<KeyActionString>();
            text.ActionString = action;
            text._text = hint;
        }
        keyboard.gameObject.SetActive(false);
        return keyboard;
    }

    static RectTransform MouseKey(string name, Transform parent, Text hint, string action)
    {
        ActionKey key = Key(name, parent);
        key.ActionString = action;
        key._text = hint;
        return (RectTransform)key.transform;
    }

    static void BuildTutorial()
    {
        Add<CheckQuitOnFirstPlay>("CheckQuitOnFirstPlay");
        Text hint = Add<Text>("Hint");
        GameObject tutorialObject = Make("Tutorial");
        RectTransform panel = Ui("TutorialPanel", tutorialObject.transform);
        panel.gameObject.AddComponent<Image>();
        TObjects objects = panel.gameObject.AddComponent<TObjects>();
        objects._camera = Add<Camera>("TutorialCamera", tutorialObject.transform);
        objects.keyboard = Keyboard("keyboard", panel, hint);
        objects.secondKeyboard = Keyboard("secondKeyboard", panel, hint);
        objects.mouse = Ui("mouse", panel);
        objects.arrow = MouseKey("arrow", objects.mouse, hint, "Move the pointer");
        objects.click = MouseKey("click", objects.mouse, hint, "Click");
        objects.mouse.gameObject.SetActive(false);

        TutorialOsX tutorial = tutorialObject.AddComponent<TutorialOsX>();
        tutorial.settings = TutorialOsX.SETTINGS.Keybord;
        // The trailing KeyCode.None makes four events for three keys.
        tutorial.KeyboardEvents = new[] { KeyCode.A, KeyCode.D, KeyCode.Space, KeyCode.None }.Select(k => new TutorialOsX.TEvent { code = k }).ToArray();
        tutorial.Color = new Color(1, 0.5f, 0, 1);
        // The tests expect the panel to close between 4.9 and 5.1 seconds after the start.
        tutorial.TutorialTimer = 5;
    }
}

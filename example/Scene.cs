// The start: what a Unity scene of the game would hold (its objects and their field values), the
// frame loop of the engine stand-in, typed commands turned into key presses, touches and button
// clicks, and the screen printed as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Each Step advances the engine by exactly this much, so one second is sixty frames.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;

    // The seven groups: their blocks' offsets from the top-left cell, spreading right and down.
    static readonly Dictionary<string, int[]> Shapes = new Dictionary<string, int[]>
    {
        { "I", new[] { 0, 0, 1, 0, 2, 0, 3, 0 } },
        { "O", new[] { 0, 0, 1, 0, 0, -1, 1, -1 } },
        { "T", new[] { 0, 0, 1, 0, 2, 0, 1, -1 } },
        { "L", new[] { 0, 0, 0, -1, 0, -2, 1, -2 } },
        { "J", new[] { 1, 0, 1, -1, 1, -2, 0, -2 } },
        { "S", new[] { 1, 0, 2, 0, 0, -1, 1, -1 } },
        { "Z", new[] { 0, 0, 1, 0, 1, -1, 2, -1 } },
    };

    // The debug test group, placed one cell left of and below the player: a ring round it, two parts sticking up.
    static readonly int[] TestShape = { 0, 0, 1, 0, 2, 0, 0, 1, 2, 1, 0, 2, 1, 2, 2, 2, 0, 3, 2, 3 };

    /// <summary>
    /// The debug flag and the seed are set before Build, so anything that reads them when the roots
    /// wake sees the new values. With a seed, UnityEngine.Random repeats the same sequence, so the
    /// same commands give the same game. The closing Step runs one frame, so the woken objects have
    /// had that frame before the first command.
    /// </summary>
    public Scene(bool debug = false, int? seed = null)
    {
        Engine.DestroyAll();
        Debug.isDebugBuild = debug;
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Build();
        Step();
    }

    /// <summary>
    /// A requested RectTransform goes to the GameObject constructor, so the object is created with
    /// it, and it is left out of the AddComponent loop. Every other type is added afterwards, once
    /// the object is either parented or deactivated.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components.Contains(typeof(RectTransform)) ? new[] { typeof(RectTransform) } : new Type[0]);
        // Roots wait inactive until their fields are set; the scene wakes them in order.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        foreach (Type type in components.Where(t => t != typeof(RectTransform))) go.AddComponent(type);
        return go;
    }

    /// <summary>
    /// Position and scale are local to the parent, so a group's blocks sit on their whole-cell
    /// offsets. Blocks, bomb blocks and up-next placeholders are made at scale 0 and stay unseen
    /// until something scales them up.
    /// </summary>
    static GameObject Sprite(string name, Transform parent, ThemeColor color, float x, float y, float scale, params Type[] components)
    {
        GameObject go = Make(name, parent, new[] { typeof(SpriteRenderer), typeof(UseThemeColor) }.Concat(components).ToArray());
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.transform.localScale = Vector3.one * scale;
        go.GetComponent<UseThemeColor>().themeColor = color;
        return go;
    }

    /// <summary>
    /// Offsets are read as (x, y) pairs, one dark-gray Block for each pair. For example, the O
    /// entry gives blocks at (0,0), (1,0), (0,-1) and (1,-1). An odd-length array throws on its
    /// last, unpaired value.
    /// </summary>
    static GameObject Group(string name, Transform parent, int[] offsets)
    {
        GameObject group = Make(name, parent, typeof(Group));
        group.tag = "Group";
        for (int i = 0; i < offsets.Length; i += 2)
        {
            Sprite("Block", group.transform, ThemeColor.DarkGray, offsets[i], offsets[i + 1], 0f, typeof(Block));
        }
        return group;
    }

    /// <summary>
    /// Only the grays and the button white depend on light; the five block colours and GreyA are
    /// the same in both themes. With light 1 (dark 0), white is 1, light gray 0.8, dark gray 0.3
    /// and black 0. With light 0.1 (dark 0.9), they become 0.1, 0.26, 0.57 and 0.9, so the gray
    /// scale runs the other way.
    /// </summary>
    static GameObject Theme(string name, Transform parent, float light)
    {
        GameObject theme = Make(name, parent, typeof(ThemeDefinition));
        ThemeDefinition d = theme.GetComponent<ThemeDefinition>();
        float dark = 1f - light;
        d.colourRed = new Color(0.9f, 0.3f, 0.3f);
        d.colourGreen = new Color(0.3f, 0.8f, 0.4f);
        d.colourBlue = new Color(0.3f, 0.5f, 0.9f);
        d.colourYellow = new Color(0.95f, 0.85f, 0.3f);
        d.colourOrange = new Color(0.95f, 0.6f, 0.2f);
        d.colourWhite = new Color(light, light, light);
        d.colourLightGray = new Color(0.2f + 0.6f * light, 0.2f + 0.6f * light, 0.2f + 0.6f * light);
        d.colourDarkGray = new Color(0.3f + 0.3f * dark, 0.3f + 0.3f * dark, 0.3f + 0.3f * dark);
        d.colourBlack = new Color(dark, dark, dark);
        d.colourButtonWhite = new Color(light, light, light);
        d.colourGreyA = new Color(0.5f, 0.5f, 0.5f, 0.6f);
        d.colourDarkGreyA = new Color(0.25f + 0.5f * dark, 0.25f + 0.5f * dark, 0.25f + 0.5f * dark, 0.6f);
        return theme;
    }

    static GameObject Label(string name, Transform parent, string text = "")
    {
        GameObject label = Make(name, parent, typeof(RectTransform), typeof(Text), typeof(UseThemeColor));
        label.GetComponent<Text>().text = text;
        label.GetComponent<UseThemeColor>().themeColor = ThemeColor.Black;
        return label;
    }

    /// <summary>
    /// A themed Image with no Button component: a click on it is carried out by Click, which calls
    /// the target method directly.
    /// </summary>
    static GameObject Button(string name, Transform parent, ThemeColor color)
    {
        GameObject button = Make(name, parent, typeof(RectTransform), typeof(Image), typeof(UseThemeColor));
        button.GetComponent<UseThemeColor>().themeColor = color;
        return button;
    }

    /// <summary>
    /// The tag marks the view's role; Build uses RootView and ModalView.
    /// </summary>
    static GameObject View(string name, Transform canvas, string tag, params Type[] components)
    {
        GameObject view = Make(name, canvas, new[] { typeof(RectTransform), typeof(Image) }.Concat(components).ToArray());
        view.tag = tag;
        return view;
    }

    /// <summary>
    /// An inactive root named after T, holding one T. Adding it to roots puts it in the wake order,
    /// which follows the order of creation.
    /// </summary>
    static T Manager<T>(List<GameObject> roots) where T : Component
    {
        GameObject go = Make(typeof(T).Name, null, typeof(T));
        roots.Add(go);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Roots wake in the order they are added to roots. EventManager comes first, so it is awake
    /// before AppDataManager's OnEnable subscribes through EventManager.Current. CanvasManager
    /// comes last, after the canvas it is given.
    /// </summary>
    void Build()
    {
        // The board is 11 by 11. The camera sits at (5, 5), the middle of cells 0 to 10, and its
        // orthographic size of 11 shows 22 world units top to bottom.
        const int size = 11;
        var roots = new List<GameObject>();

        // Prefabs stay under an inactive object, so only their copies wake.
        Transform prefabs = Make("Prefabs", null).transform;
        // Unlike blocks, the placeholder prefab has scale 1.
        GameObject placeholder = Sprite("PlaceholderBlock", prefabs, ThemeColor.LightGray, 0f, 0f, 1f, typeof(PlaceholderBlock));
        // One prefab for each of the seven shapes; the spawner is given this array.
        GameObject[] groups = Shapes.Select(s => Group(s.Key, prefabs, s.Value)).ToArray();
        GameObject testGroup = Group("TestGroup", prefabs, TestShape);
        // The day theme has light 1 and the night theme 0.1.
        GameObject[] themes = { Theme(ThemeManager.DAY_THEME_NAME, prefabs, 1f), Theme(ThemeManager.NIGHT_THEME_NAME, prefabs, 0.1f) };

        GameObject eventManager = Make("EventManager", null, typeof(EventManager));
        roots.Add(eventManager);

        Settings settings = Manager<Settings>(roots);
        settings.swipeMagnitudeAsWorldRatio = 0.5f;
        settings.numStartWithChangeNext = 3;
        settings.numStartWithBomb = 3;
        settings.maxLevel = 10;
        settings.secondsBetweenLevelChange = 30f;
        settings.pointsForBlock = 10;
        settings.pointsForCutOffBlock = 5;
        settings.minSecondsBetweenBlockMove = 0.25f;
        settings.maxSecondsBetweenBlockMove = 1f;
        settings.spriteMoon = new Sprite();
        settings.spriteSun = new Sprite();
        settings.appStoreLink = "https://apps.apple.com/app/id0000000000";
        settings.googlePlayLink = "https://play.google.com/store/apps/details?id=com.example.game";

        AnimationController anim = Manager<AnimationController>(roots);
        AnimationCurve linear = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The chained assignments give appearing and hiding the same duration and the same delay.
        anim.placeholderBlockAppearTimeSeconds = anim.placeholderBlockHideTimeSeconds = 0.1f;
        anim.placeholderBlockAppearTimeDelaySeconds = anim.placeholderBlockHideTimeDelaySeconds = 0.02f;
        anim.playerAppearTimeSeconds = 0.1f;
        anim.blockAddToPlayerTimeSeconds = 0.1f;
        anim.blockAddToPlayerSubsequentDelayTimeSeconds = 0.02f;
        anim.blockAddToPlayerScaleTo = 1.2f;
        anim.blockChangeColorTimeSeconds = 0.1f;
        anim.blockMoveTimeSeconds = 0.1f;
        anim.blockMoveInitialDelayTimeSeconds = 0.05f;
        anim.blockMoveSubsequentDelayTimeSeconds = 0.01f;
        anim.layerBlockDeleteTimeSeconds = 0.1f;
        anim.countToDurationSeconds = 0.5f;
        anim.placeholderBlockAppearAnimCurve = anim.placeholderBlockHideAnimCurve = anim.playerAppearAnimCurve = linear;
        anim.blockChangeColorAnimCurve = anim.blockMoveAnimCurve = linear;
        // The curve rises from 0 to 1 at its middle and falls back to 0, so whatever it drives
        // ends where it began.
        anim.blockAddToPlayerAnimCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));

        Manager<ThemeManager>(roots).themes = themes;

        AudioManager audio = Manager<AudioManager>(roots);
        // PlaySfx looks up this AudioSource with GetComponent, so it has to be on the same object.
        audio.gameObject.AddComponent<AudioSource>();
        audio.sfxButtonClick = new AudioClip { name = "ButtonClick" };
        audio.sfxBombExplode = new AudioClip { name = "BombExplode" };
        audio.sfxCompleteSquare = new AudioClip { name = "CompleteSquare" };
        audio.sfxGameOver = new AudioClip { name = "GameOver" };
        audio.sfxGameStart = new AudioClip { name = "GameStart" };

        Manager<AppDataManager>(roots);
        Manager<ScoreManager>(roots);
        Manager<LevelManager>(roots);
        Manager<MessageManager>(roots);
        Manager<LeaderboardManager>(roots);
        Manager<IAPManager>(roots);
        Manager<EventSystem>(roots);

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(UseThemeColor));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3((size - 1) / 2f, (size - 1) / 2f, -10f);
        camera.GetComponent<Camera>().orthographicSize = size;
        camera.GetComponent<UseThemeColor>().themeColor = ThemeColor.White;
        roots.Add(camera);

        Grid grid = Manager<Grid>(roots);
        grid.w = grid.h = size;
        grid.placeholderBlockPrefab = placeholder;

        Player player = Manager<Player>(roots);
        player.rotateTouchRadiusBlockRatio = 1f;
        // The centre block has no Block component, unlike the blocks it gains from groups.
        player.centerBlock = Sprite("CenterBlock", player.transform, ThemeColor.Black, 0f, 0f, 1f);

        Bomb bomb = Manager<Bomb>(roots);
        // A 3 by 3 square of red blocks around the bomb's origin, at scale 0. Show reads their
        // rounded world positions to mark the bomb's cells.
        for (int x = -1; x <= 1; x++)
        {
            for (int y = 1; y >= -1; y--) Sprite("BombBlock", bomb.transform, ThemeColor.Red, x, y, 0f, typeof(Block));
        }

        // The up-next group shows beside the board, its top-left cell on UpNextTopLeft.
        GameObject upNext = Make("UpNext", null, typeof(UpNext));
        // The up-next object sits at (12, 7), so its 4 by 4 placeholders cover x 12 to 15 and y 7
        // to 10. Local (0, 3) on UpNextTopLeft is world (12, 10), the top-left cell, and shapes
        // spread right and down from there.
        upNext.transform.position = new Vector3(size + 1, size - 4, 0f);
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++) Sprite("UpNextPlaceholder", upNext.transform, ThemeColor.LightGray, x, y, 0f, typeof(PlaceholderBlock));
        }
        GameObject upNextTopLeft = Make("UpNextTopLeft", upNext.transform);
        upNextTopLeft.transform.localPosition = new Vector3(0f, 3f, 0f);
        roots.Add(upNext);

        Spawner spawner = Manager<Spawner>(roots);
        spawner.groups = groups;
        spawner.upNextTopLeft = upNextTopLeft;

        GameManager game = Manager<GameManager>(roots);
        game.player = player;
        game.bomb = bomb;
        game.spawner = spawner;
        game.upNext = upNext;

        TestManager test = Manager<TestManager>(roots);
        test.testGroupPrefab = testGroup;
        test.doContinueAfter = true;

        GameObject canvas = Make("Canvas", null, typeof(RectTransform));
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 1920f);
        Transform c = canvas.transform;
        GameObject adContainer = Make("AdContainer", c, typeof(RectTransform));
        adContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(1080f, 150f);

        GameObject mainMenu = View("MainMenuView", c, "RootView", typeof(BaseView));
        GameObject gameView = View("GameView", c, "RootView", typeof(BaseView));
        foreach (string feature in new[] { "Bomb", "SwapNext" })
        {
            // The panel's script type is chosen by feature name, and the same name picks which
            // script gets the button and the label below.
            GameObject panel = Make("Feature" + feature + "Panel", gameView.transform, typeof(RectTransform), typeof(Animator),
                feature == "Bomb" ? typeof(FeatureBombPanel) : typeof(FeatureSwapNextPanel));
            GameObject btn = Button("Btn" + feature, panel.transform, ThemeColor.DarkGray);
            GameObject lbl = Label("Lbl" + feature, panel.transform);
            if (feature == "Bomb")
            {
                panel.GetComponent<FeatureBombPanel>().Btn = btn;
                panel.GetComponent<FeatureBombPanel>().Lbl = lbl;
            }
            else
            {
                panel.GetComponent<FeatureSwapNextPanel>().Btn = btn;
                panel.GetComponent<FeatureSwapNextPanel>().Lbl = lbl;
            }
        }
        Make("ButtonsPanel", gameView.transform, typeof(RectTransform), typeof(ButtonsPanelScript));

        AboutView about = View("AboutView", c, "RootView", typeof(AboutView)).GetComponent<AboutView>();
        about.BtnMoreGames = Button("BtnMoreGames", about.transform, ThemeColor.GreyA);
        about.BtnRate = Button("BtnRate", about.transform, ThemeColor.GreyA);
        about.BtnTwitter = Button("BtnTwitter", about.transform, ThemeColor.GreyA);
        about.BtnWebsite = Button("BtnWebsite", about.transform, ThemeColor.GreyA);

        PromptDialogScript prompt = View("PromptDialog", c, "ModalView", typeof(PromptDialogScript)).GetComponent<PromptDialogScript>();
        prompt.title = Label("Title", prompt.transform);
        prompt.message = Label("Message", prompt.transform);

        ChooseControlSchemeScript scheme = View("ChooseControlSchemeDialog", c, "ModalView", typeof(ChooseControlSchemeScript)).GetComponent<ChooseControlSchemeScript>();
        scheme.LblControlScheme = Label("LblControlScheme", scheme.transform);
        // The blurbs are listed in the order of ControlScheme's values: Taps first, then Swipes.
        scheme.LblBlurbs = new[]
        {
            Label("TextTaps", scheme.transform, "Tap beside the square to move it that way, on it to rotate."),
            Label("TextSwipes", scheme.transform, "Swipe to move the square, tap to rotate."),
        };
        scheme.LblInfo = Label("LblInfo", scheme.transform, "You can change this later.");

        StoreDialogScript store = View("StoreDialog", c, "ModalView", typeof(StoreDialogScript)).GetComponent<StoreDialogScript>();
        store.BtnRestorePurchases = Button("BtnRestorePurchases", store.transform, ThemeColor.DarkGray);
        roots.Add(canvas);

        CanvasManager canvasManager = Manager<CanvasManager>(roots);
        canvasManager.canvas = canvas;
        // The home view and the first view shown are both the main menu.
        canvasManager.initialView = canvasManager.homeView = mainMenu;
        canvasManager.adContainer = adContainer;

        // Activation follows insertion order, so each root's Awake runs only after all of Build's
        // field values are in place.
        foreach (GameObject root in roots) root.SetActive(true);
    }

    public void Step()
    {
        Engine.Step(FrameSeconds);
    }

    public void Wait(float seconds)
    {
        // The time is rounded to whole frames. For example, 0.5 s gives 30 frames, 0.004 s rounds
        // to 0, and zero or negative times run no frame.
        for (int i = (int)Math.Round(seconds / FrameSeconds); i > 0; i--) Step();
    }

    public void Key(KeyCode key)
    {
        // The press is followed by one frame, so the frame's Update can see it.
        Engine.PressKey(key);
        Step();
    }

    // A touch at world points: Began on one frame, Ended on the next.
    public void Swipe(float x1, float y1, float x2, float y2)
    {
        // The points are world coordinates, turned into screen points through the main camera. A
        // tap passes the same point twice.
        Engine.SetTouch(TouchPhase.Began, Camera.main.WorldToScreenPoint(new Vector3(x1, y1, 0f)));
        Step();
        Engine.SetTouch(TouchPhase.Ended, Camera.main.WorldToScreenPoint(new Vector3(x2, y2, 0f)));
        Step();
    }

    // What a UI button's click does: a public method of a component of the active object of that name.
    public string Click(string objectName, string methodName, string arg = null)
    {
        // GameObject.Find only finds active objects, so a hidden view's buttons report no active
        // object.
        GameObject go = GameObject.Find(objectName);
        if (go == null) return "no active object named " + objectName;
        int given = arg == null ? 0 : 1;
        foreach (Component component in go.GetComponents<Component>())
        {
            // The first matching public method wins, searching components in order, with at least
            // as many parameters as arguments given (0 or 1).
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= given);
            if (method == null) continue;
            // The first parameter takes the given argument. The rest take their defaults, or else
            // zero for value types and null otherwise. For example, "click X Foo 3" on Foo(int n,
            // bool b) passes 3 and false.
            object[] args = method.GetParameters().Select((p, i) => i < given ? Argument(arg, p.ParameterType)
                : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            string output = "";
            try
            {
                // An argument of the wrong type makes Invoke throw an ArgumentException, which Run
                // reports; in that case no frame is stepped.
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                output = "error: " + e.InnerException.Message;
            }
            // A frame runs even after an error, so coroutines the method started get their first
            // step before the next command.
            Step();
            return output;
        }
        return "no method " + methodName + " on " + objectName;
    }

    /// <summary>
    /// A numeric argument is parsed as a double and converted to the parameter's type, so "3" gives
    /// an int 3 and "2.5" rounds to the even 2. Non-numeric text, and any argument for a string
    /// parameter, stays a string.
    /// </summary>
    static object Argument(string arg, Type type)
    {
        double number;
        if (double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && type != typeof(string))
        {
            return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
        }
        return arg;
    }

    static float Number(string s)
    {
        // The invariant culture reads "0.5" the same under any locale; bad text throws a
        // FormatException, which Run reports.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // Carries out one command line and returns what it prints.
    public string Run(string line)
    {
        // Words split on any whitespace; a blank line or one starting with # prints nothing.
        string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0 || p[0].StartsWith("#")) return "";
        try
        {
            switch (p[0])
            {
                case "wait": Wait(Number(p[1])); return "";
                case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1])); return "";
                case "tap": Swipe(Number(p[1]), Number(p[2]), Number(p[1]), Number(p[2])); return "";
                case "swipe": Swipe(Number(p[1]), Number(p[2]), Number(p[3]), Number(p[4])); return "";
                // Everything after the method name joins into one argument with single spaces, so
                // "click A B x  y" passes "x y".
                case "click": return Click(p[1], p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null);
                case "show": return Show();
                default: return "unknown command: " + p[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
        {
            return "cannot carry out '" + line.Trim() + "': " + e.Message;
        }
    }

    // The board from its top row down, then the game's state, the views, and the texts on screen.
    public string Show()
    {
        var sb = new StringBuilder();
        Grid grid = Grid.Current;
        GameManager game = GameManager.Current;
        Transform player = game.player.transform;
        var bomb = new List<Vector2>();
        // Bomb cells are marked only while a bomb is being placed.
        if (game.state == GameState.Running && game.runningState == RunningState.ChoosingBomb)
        {
            bomb = game.bomb.transform.Cast<Transform>().Select(t => grid.roundVec2(t.position)).ToList();
        }
        // The player and its blocks are not seen once it has shrunk away at game over.
        bool playerShown = player.gameObject.activeInHierarchy && player.localScale.x > 0f;
        // Rows print from y = h - 1 down to 0, so the top of the board comes first.
        for (int y = grid.h - 1; y >= 0; y--)
        {
            for (int x = 0; x < grid.w; x++)
            {
                var cell = new Vector2(x, y);
                Transform t = grid.grid[x, y];
                if (bomb.Contains(cell)) sb.Append('*');
                else if (playerShown && grid.roundVec2(player.position) == cell) sb.Append('@');
                else if (t != null && t.parent != player) sb.Append('o');
                else sb.Append(t != null && playerShown ? '#' : '.');
            }
            sb.Append('\n');
        }
        AppData data = AppDataManager.AppData;
        string next = game.spawner.GetNameOfNextGroup();
        sb.AppendFormat("state {0} {1} level {2} score {3} highscore {4} bombs {5} swaps {6} next {7}\n", game.state, game.runningState,
            LevelManager.Current.level, ScoreManager.Current.score, data.highscore, data.numBomb, data.numChangeNext, next == "" ? "-" : next);
        CanvasManager canvas = CanvasManager.Current;
        sb.AppendFormat("view {0} modal {1}", canvas.currentView ? canvas.currentView.name : "-", canvas.currentModalView ? canvas.currentModalView.name : "-");
        // Only labels with text are listed, each on one line with its line breaks turned to
        // spaces.
        foreach (Text text in canvas.canvas.GetComponentsInChildren<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            sb.Append("\n" + text.name + ": " + text.text.Replace("\n", " ").Trim());
        }
        return sb.ToString();
    }
}

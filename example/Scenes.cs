// The host's part: the game's build list, each scene built in code with what its scene file would hold.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder only creates objects and sets fields; Host.Load runs the builder before it wakes
/// the scene, so every field set here is in place before any Awake.
/// </summary>
public static class Scenes
{
    // 0 EndScene, 1 Menu, 2 Basic1, 3 Basic2, 4 Speed1, 5 Speed2, 6 Skill1, 7 Skill2, 8 Portal1 (the
    // random-portal level), 9 Portal2, 10 FinalLevel1.
    public static void Register()
    {
        // Cleared first so that a repeated call does not append the list again; an entry's
        // position is its build index, and GameManagrer.BackToMenu loads index 1, so Menu must
        // stay second.
        Host.Scenes.Clear();
        Host.Scenes.Add(("EndScene", EndScene));
        Host.Scenes.Add(("Menu", Menu));
        // All six share the Level builder, so these scenes differ only in name.
        foreach (string level in new[] { "Basic1", "Basic2", "Speed1", "Speed2", "Skill1", "Skill2" }) Host.Scenes.Add((level, Level));
        Host.Scenes.Add(("Portal1", PortalLevel));
        Host.Scenes.Add(("Portal2", Level));
        Host.Scenes.Add(("FinalLevel1", Level));
    }

    /// <summary>
    /// Parent is set before position, so position is in world space: a child placed at (0, 0, 50)
    /// under a parent at (0, 0, 50) gets local position zero.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, bool active = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The calls are added as click listeners in the order given, and a click runs them in that
    /// order; with no calls the button does nothing of its own.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params UnityAction[] onClick)
    {
        GameObject go = Obj(name, parent);
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in onClick) button.onClick.AddListener(call);
        return go;
    }

    /// <summary>
    /// Pages start hidden, so the scripts on a page wake only when that page is shown.
    /// </summary>
    static UI_individual_page Page(string name, GameObject parent)
    {
        return Obj(name, parent, active: false).AddComponent<UI_individual_page>();
    }

    static void Link(GameObject button, UI_individual_page next)
    {
        button.AddComponent<UI_individual_button>().NextPage = next;
    }

    static void EndScene()
    {
        var end = Obj("EndOfLevel").AddComponent<EndOfLevel>();
        end.ExitButton = Button("ExitButton", null, end.GoToHome);
    }

    static void Menu()
    {
        GameObject manager = Obj("MenuManager");
        var menu = manager.AddComponent<NewLevel>();
        manager.AddComponent<ReadSceneNames>();
        manager.AddComponent<LanguageManagement>();
        Obj("WelcomeManager").AddComponent<DeviceManager>();

        GameObject canvas = Obj("Canvas");
        // NewLevel gets the welcome page as a UI_individual_page and the other pages as
        // GameObjects; all four pages start hidden.
        menu.Model = Obj("Model", canvas);
        menu.FirstDisplayed = Page("WelcomePage", canvas);
        UI_individual_page front = Page("FrontPage", canvas);
        menu.FrontPage = front.gameObject;
        front.gameObject.AddComponent<Animation>();
        UI_individual_page options = Page("OptionPage", canvas);
        menu.OptionPage = options.gameObject;
        UI_individual_page warning = Page("ClearHistoryWarning", canvas);
        menu.ClearHistoryWarning = warning.gameObject;
        Link(Button("Enter", menu.FirstDisplayed.gameObject, menu.GoToFrontPage), front);

        // The cube starts hidden, and Level_cube.Back shows the front page and hides the cube;
        // LevelSelection is its child, so it is hidden along with it.
        GameObject cube = Obj("LevelCube", canvas, active: false);
        cube.AddComponent<Level_cube>().ReturnPage = front.gameObject;
        menu.LevelSelection = Obj("LevelSelection", cube);

        // Listeners run in order: SelectLevel first, then the front page's DeactivatePage.
        Button("Play", front.gameObject, () => menu.SelectLevel(), front.DeactivatePage);
        Link(Button("Options", front.gameObject, menu.GoToOptionPage), options);
        Link(Button("Clear", front.gameObject, menu.ClearingWarning), warning);
        Button("HowToPlay", front.gameObject, menu.HowToPlayPanel);
        Button("Timing", front.gameObject, () => menu.GoToTimingMode("Speed1"));
        Button("NewLevel", front.gameObject, menu.StartNewLevel);
        Button("Quit", front.gameObject, menu.QuitApplication);
        Button("ClearYes", warning.gameObject, menu.ClearHistory);
        Link(Button("ClearNo", warning.gameObject), front);

        menu.LeftKeyInputField = Obj("LeftKey", options.gameObject).AddComponent<InputField>();
        menu.RightKeyInputField = Obj("RightKey", options.gameObject).AddComponent<InputField>();
        menu.SkillReleasingInputField = Obj("SkillKey", options.gameObject).AddComponent<InputField>();
        Button("Reset", options.gameObject, menu.ResetToDefault);
        Link(Button("OptionsBack", options.gameObject), front);

        // CheatingSettings sits on its own root object; its page starts hidden with two toggles
        // and a slider, and CheatButton sits under Canvas.
        var cheat = Obj("CheatingSettings").AddComponent<CheatingSettings>();
        cheat.CheatingButton = Obj("CheatButton", canvas);
        GameObject cheatPage = Obj("CheatingPage", cheat.gameObject, active: false);
        Obj("ImToggle", cheatPage).AddComponent<Toggle>();
        Obj("GyroModeSlider", cheatPage).AddComponent<Slider>();
        Obj("UnLockToggle", cheatPage).AddComponent<Toggle>();
    }

    // What every level holds: the GameManager, the score and the skills.
    static GameObject Common(bool tutorial)
    {
        GameObject manager = Obj("GameManager");
        // GameManagrer.GameStart fetches TutorialManager with GetComponent, so both must stay on
        // this one object.
        manager.AddComponent<GameManagrer>();
        manager.AddComponent<DeviceManager>();
        manager.AddComponent<TutorialManager>().IsTutorialRequired = tutorial;
        // The AudioSource is added to the same GameManager object and handed to AudioManager as
        // its fire sound.
        manager.AddComponent<AudioManager>().FireBulletEffect = manager.AddComponent<AudioSource>();
        manager.AddComponent<LanguageManagement>();
        GameObject canvas = Obj("Canvas");
        // The score Text lives under Canvas, while GameUI has its own object; GameUI leaves the
        // Text unchanged until enableText is set.
        Obj("GameUI").AddComponent<GameUI>().score = Obj("Score", canvas).AddComponent<Text>();
        Obj("Skills").AddComponent<Skills>().NormalMaterial = new Material();
        return canvas;
    }

    static GameObject Player(GameObject parent, Vector3 position)
    {
        GameObject player = Obj("Player", parent, position, tag: "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<BoxCollider>();
        player.AddComponent<Renderer>();
        player.AddComponent<PlayerMovement>();
        return player;
    }

    /// <summary>
    /// Size is the full extent, not half: a size of 20 reaches 10 on each side of the centre.
    /// </summary>
    static BoxCollider Trigger(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        BoxCollider box = Obj(name, parent, position).AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    static void Level()
    {
        GameObject canvas = Common(true);
        GameObject player = Player(null, Vector3.zero);
        var shooting = player.AddComponent<Shooting>();
        shooting.Bullet = (GameObject)Resources.Load("Bullet");
        shooting.BulletEffect = (GameObject)Resources.Load("BulletEffect");
        // Shooting is added disabled: it still gets Awake, but no OnEnable, Start or Update until
        // something enables it.
        shooting.enabled = false;

        GameObject panel = Obj("TutorialPanel", canvas, active: false);
        GameObject hint = Button("NoMoreHint", panel);
        hint.GetComponent<Button>().onClick.AddListener(hint.AddComponent<SetTutorialLocalConfig>().NoMoreHintOnThisLevel);
        hint.GetComponent<Button>().onClick.AddListener(hint.AddComponent<UnenableImage>().Unenable);
        // With the player at the origin, CameraFollow.Start takes the offset (0, 5, -10) and keeps
        // the camera there relative to the player.
        Obj("Camera", null, new Vector3(0, 5, -10)).AddComponent<CameraFollow>().Player = player.transform;
        GameObject clone = Obj("Clone");
        clone.AddComponent<Clone>();
        Obj("CloneModel", clone, active: false);

        Trigger("StartLine", null, Vector3.zero, new Vector3(20, 10, 10)).gameObject.AddComponent<StartLine>();
        // The end line at z 2100 matches EndBound; at a forward speed of 20, PlayerMovement's
        // default, it is 105 seconds of running away.
        BoxCollider endLine = Trigger("EndLine", null, new Vector3(0, 0, 2100), new Vector3(20, 10, 2));
        var end = endLine.gameObject.AddComponent<EndLine>();
        end.child = Obj("Flag", endLine.gameObject);
        end.CrossLineEffect = (GameObject)Resources.Load("CrossLineEffect");

        Obj("FalloutPoint1", null, new Vector3(0, -10, -10), tag: "FalloutPoints");
        Obj("FalloutPoint2", null, new Vector3(0, -30, 190), tag: "FalloutPoints");
        Obj("FalloutDetect").AddComponent<FalloutDetect>();

        GameObject audience = Obj("Audience", null, new Vector3(30, 0, 100));
        audience.AddComponent<AudienceControl>();
        for (int i = 1; i <= 3; i++)
        {
            GameObject member = Obj("Member" + i, audience);
            member.AddComponent<Animation>();
            Obj("Arms", member).AddComponent<Animation>();
        }

        // The bounds lie at y 300 for the top, x 200 for the right side and z 2100 for the end,
        // the end line's z.
        var comets = Obj("Comets").AddComponent<Commet>();
        comets.CommetPrefab = (GameObject)Resources.Load("Comet");
        comets.UpperBound = Obj("UpperBound", null, new Vector3(0, 300, 0)).transform;
        comets.RightBound = Obj("RightBound", null, new Vector3(200, 0, 0)).transform;
        comets.EndBound = Obj("EndBound", null, new Vector3(0, 0, 2100)).transform;
    }

    // Stages side by side, each with its player and its END marker 100 ahead.
    static GameObject Stage(string name, float x)
    {
        // Example: Stage3 at x 300 puts its player at (300, 0, 0) and END at (300, 0, 100), both
        // in world space.
        GameObject stage = Obj(name, null, new Vector3(x, 0, 0));
        Player(stage, new Vector3(x, 0, 0));
        Obj("END", stage, new Vector3(x, 0, 100));
        return stage;
    }

    static void PortalLevel()
    {
        // Portal1 is built with IsTutorialRequired false and without Level's Shooting, camera or
        // end line.
        GameObject canvas = Common(false);
        GameObject portal = Obj("Portal", null, new Vector3(0, 0, 50));
        Obj("GFX", portal);
        // The trigger is placed at world (0, 0, 50), the portal's own position, so its local
        // position is zero.
        var random = Trigger("PortalTrigger", portal, new Vector3(0, 0, 50), new Vector3(10, 10, 4)).gameObject.AddComponent<RandomPortal>();
        random.WhiteImage = Obj("WhiteImage", canvas);
        random.WhiteImage.AddComponent<Animation>();
        random.PercentageText = Obj("Percentage", canvas).AddComponent<Text>();
        // Seven stages are built, all active and each with a Player-tagged object, at x 0, 100 to
        // 500 and 1000, so a lookup by the Player tag has seven to choose from.
        random.StartScene = Stage("StartStage", 0);
        random.EndScene = Stage("EndStage", 1000);
        random.GameScenes = new GameObject[5];
        for (int i = 0; i < 5; i++) random.GameScenes[i] = Stage("Stage" + (i + 1), 100 * (i + 1));
    }
}

/*
 * Plays the game's scenes without a real engine by driving the Host through the stub engine, then
 * checks prefs, objects found by name, component fields and the active scene name. Each test
 * begins with Load, which clears and seeds PlayerPrefs, resets the static platform and quit flags,
 * registers the scenes, loads one scene and runs its first frame, so no earlier test's prefs or
 * flags carry over. Input reaches the game through Host.Type and Host.Click, or by setting Input
 * fields directly. After that, Host.Frame or Host.Run must advance time before the game's reaction
 * can be checked. Helpers such as Page and Locked read the level-selection tree by child index and
 * path, so the tests depend on those names and that order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, through the example's scenes as a player drives them, then the rules they rest on.
public class GameTests
{
    // A freshly loaded scene on a PC, with only these prefs, after its first frame.
    static void Load(string scene, params (string key, object value)[] prefs)
    {
        // Prefs are wiped first so that keys written by an earlier test, or by the game itself,
        // never leak in; a test sees only the pairs it passes.
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs)
        {
            // An int is stored with SetInt and any other value is cast to string, so
            // ("Level03Percent", 100) becomes an int pref and ("LeftKey", "q") a string; a value
            // of any other type throws InvalidCastException.
            if (value is int number) PlayerPrefs.SetInt(key, number);
            else PlayerPrefs.SetString(key, (string)value);
        }
        // Both flags are static and other tests change them (the cheat test sets isMobilePlatform,
        // the Quit button sets HasQuit), so each load puts them back.
        Application.isMobilePlatform = false;
        Application.HasQuit = false;
        Scenes.Register();
        Host.Load(scene);
        // The first frame runs before any assert, so checks right after Load see the scene as it
        // is after that frame, not as it was just loaded.
        Host.Frame();
    }

    static GameObject Find(string name) => GameObject.Find(name);
    static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// The frame after the click lets its result show; tests that need a scene change to finish run
    /// one more frame themselves.
    /// </summary>
    static void Click(string button) { Host.Click(button); Host.Frame(); }
    /// <summary>
    /// Pages are numbered from 1: Page(1) is child 0 of LevelSelection.
    /// </summary>
    static Transform Page(int number) => Get<NewLevel>().LevelSelection.transform.GetChild(number - 1);
    /// <summary>
    /// A slot counts as locked while its Lock child is active.
    /// </summary>
    static bool Locked(int page, int slot) => Page(page).Find("SelectionPanel/Level" + slot + "/Lock").gameObject.activeSelf;
    /// <summary>
    /// Only root objects with this exact name count, so spawned "Bullet(Clone)" objects are counted
    /// but children with that name are not.
    /// </summary>
    static int Count(string name) => SceneManager.GetActiveScene().GetRootGameObjects().Count(g => g.name == name);

    [Fact]
    public void MenuStartSeedsKeysAndLevelPercents()
    {
        // One seeded percent of 100 must survive, while the missing keys are filled in: a, d and j
        // for the controls, and Level15Percent among the level keys.
        Load("Menu", ("Level03Percent", 100));
        Assert.Equal("a", PlayerPrefs.GetString("LeftKey"));
        Assert.Equal("d", PlayerPrefs.GetString("RightKey"));
        Assert.Equal("j", PlayerPrefs.GetString("Skill-Releasing"));
        Assert.True(PlayerPrefs.HasKey("Level15Percent"));
        Assert.Equal(100, PlayerPrefs.GetInt("Level03Percent"));
        Assert.Equal(0, PlayerPrefs.GetInt("CompleteAll"));
        Assert.NotNull(Find("WelcomePage"));
    }

    [Fact]
    public void CompleteAllCountsOnlyLevelsOneToTen()
    {
        // "{i:00}" pads to two digits, giving Level01Percent to Level10Percent; the second load
        // covers 1 to 15 without 7, and CompleteAll is 0, so levels 11 to 15 do not stand in for
        // level 7.
        Load("Menu", Enumerable.Range(1, 10).Select(i => ($"Level{i:00}Percent", (object)100)).ToArray());
        Assert.Equal(1, PlayerPrefs.GetInt("CompleteAll"));
        Load("Menu", Enumerable.Range(1, 15).Where(i => i != 7).Select(i => ($"Level{i:00}Percent", (object)100)).ToArray());
        Assert.Equal(0, PlayerPrefs.GetInt("CompleteAll"));
    }

    [Fact]
    public void LevelSelectionHasAPagePerCategory()
    {
        // With Basic1 at 100, page 1 shows "100%" for slot 1 and "0%" for slot 2, and its slot 2
        // opens; page 2's slot 2 stays locked. Only page 1 is shown, the Right and Left buttons
        // point at the neighbouring pages, and the last page hides its RightButton.
        Load("Menu", ("Basic1Percent", 100));
        Assert.Equal(4, Get<NewLevel>().LevelSelection.transform.childCount);
        Assert.Equal("Speed", Page(2).Find("Levels/Title").GetComponent<Text>().text);
        Assert.Equal("100%", Page(1).Find("LevelPercent/Level1Percent").GetComponent<Text>().text);
        Assert.Equal("0%", Page(1).Find("LevelPercent/Level2Percent").GetComponent<Text>().text);
        Assert.Equal(3, Page(1).Find("SelectionPanel/Level2").GetComponent<LevelButton>().Level);
        Assert.False(Page(1).Find("SelectionPanel/Level3").gameObject.activeSelf);
        Assert.False(Locked(1, 2));
        Assert.True(Locked(2, 2));
        Assert.True(Page(1).gameObject.activeSelf);
        Assert.False(Page(2).gameObject.activeSelf);
        Assert.Same(Page(2).GetComponent<UI_individual_page>(), Page(1).Find("RightButton").GetComponent<UI_individual_button>().NextPage);
        Assert.Same(Page(1).GetComponent<UI_individual_page>(), Page(2).Find("LeftButton").GetComponent<UI_individual_button>().NextPage);
        Assert.False(Page(4).Find("RightButton").gameObject.activeSelf);

        // The old first page is kept so that, after regenerating and one frame, the test can show
        // it was replaced: there are still four pages, not eight.
        Transform first = Page(1);
        Get<NewLevel>().GenerateLevelUI();
        Host.Frame();
        Assert.Equal(4, Get<NewLevel>().LevelSelection.transform.childCount);
        Assert.NotSame(first, Page(1));
    }

    [Fact]
    public void LevelSlotsOpenByTheirRules()
    {
        Load("Menu");
        Assert.False(Locked(1, 1));
        Assert.True(Locked(1, 2));
        Assert.True(Locked(2, 1));
        // A page's slot 1 opens once the previous page's slot at this category's count is open.
        Load("Menu", ("Basic1Percent", 100));
        Assert.False(Locked(2, 1));
        Assert.True(Locked(3, 1));
        // Basic8 at 100 opens page 2's slot 1 just as Basic1 does. Basic10 alone opens pages 3 and
        // 4 but not page 2, which matches the rule above if each page's category count differs.
        Load("Menu", ("Basic8Percent", 100));
        Assert.False(Locked(2, 1));
        Assert.True(Locked(3, 1));
        Load("Menu", ("Basic10Percent", 100));
        Assert.True(Locked(2, 1));
        Assert.False(Locked(3, 1));
        Assert.False(Locked(4, 1));
        // Unlocking all levels opens slots 1 and 2 on the four category pages and adds a fifth
        // page.
        Load("Menu", ("AccessToAllLevels", 1));
        Assert.DoesNotContain(Enumerable.Range(1, 4), page => Locked(page, 1) || Locked(page, 2));
        Assert.Equal(5, Get<NewLevel>().LevelSelection.transform.childCount);

        // Finishing Portal2 adds a hidden clone of FinalLevelPage as page 5, whose slot 1 is level
        // 10. Page 4's RightButton then shows again and points at it.
        Load("Menu", ("Portal2Percent", 100));
        Transform final = Page(5);
        Assert.Equal("FinalLevelPage(Clone)", final.name);
        Assert.False(final.gameObject.activeSelf);
        Assert.Equal(10, final.Find("SelectionPanel/Level1").GetComponent<LevelButton>().Level);
        Assert.Same(final.GetComponent<UI_individual_page>(), Page(4).Find("RightButton").GetComponent<UI_individual_button>().NextPage);
        Assert.True(Page(4).Find("RightButton").gameObject.activeSelf);
    }

    [Fact]
    public void LevelButtonsStartOpenLevelsOnly()
    {
        Load("Menu");
        // Selecting level page 2 shows it and hides page 1. Clicking Level1 then hits page 2's
        // locked slot 1, so the scene stays Menu. Only after going back to page 1 does Level1
        // start Basic1.
        Get<NewLevel>().SelectLevel(2);
        Assert.NotNull(Find("LevelCube"));
        Assert.True(Page(2).gameObject.activeSelf);
        Assert.False(Page(1).gameObject.activeSelf);
        Click("Level1");
        Assert.Equal("Menu", Scene);
        Click("Enter");
        Click("Play");
        Assert.True(Page(1).gameObject.activeSelf);
        Click("Level1");
        Assert.Equal("Basic1", Scene);
    }

    [Fact]
    public void PagesFollowTheirButtons()
    {
        Load("Menu");
        Click("Enter");
        Assert.Null(Find("WelcomePage"));
        // KeepDisplay makes FrontPage stay up while Options opens. Without it, the last steps show
        // Options replacing FrontPage, and Back from the level cube brings FrontPage back.
        Find("FrontPage").GetComponent<UI_individual_page>().KeepDisplay();
        Click("Options");
        Assert.NotNull(Find("FrontPage"));
        Click("OptionsBack");
        Assert.Null(Find("OptionPage"));
        Click("Play");
        Assert.Null(Find("FrontPage"));
        Click("Back");
        Assert.Null(Find("LevelCube"));
        Assert.NotNull(Find("FrontPage"));
        Click("Options");
        Assert.Null(Find("FrontPage"));
        Assert.NotNull(Find("OptionPage"));
    }

    [Fact]
    public void OptionsShowAndStoreTheKeys()
    {
        // The stored LeftKey "q" appears in its field, while the unstored skill key shows the
        // default "j". OnRightKeyPrefChanged writes the pref at once, and Reset puts fields and
        // prefs back to a and d.
        Load("Menu", ("LeftKey", "q"));
        Click("Enter");
        Click("Options");
        NewLevel menu = Get<NewLevel>();
        Assert.Equal("q", menu.LeftKeyInputField.text);
        Assert.Equal("j", menu.SkillReleasingInputField.text);
        menu.OnRightKeyPrefChanged("l");
        Assert.Equal("l", PlayerPrefs.GetString("RightKey"));
        Click("Reset");
        Assert.Equal("a", menu.LeftKeyInputField.text);
        Assert.Equal("d", PlayerPrefs.GetString("RightKey"));
    }

    [Fact]
    public void ClearHistoryWipesPrefsAndReloadsTheMenu()
    {
        Load("Menu", ("LeftKey", "q"), ("Basic1Percent", 100));
        Click("Enter");
        // Clear hides the Model behind its confirm step. After ClearYes the test runs one more
        // frame before checking that the prefs are back to their defaults and the menu has
        // reloaded.
        Click("Clear");
        Assert.Null(Find("Model"));
        Click("ClearYes");
        Host.Frame();
        Assert.Equal("a", PlayerPrefs.GetString("LeftKey"));
        Assert.False(PlayerPrefs.HasKey("Basic1Percent"));
        Assert.NotNull(Find("WelcomePage"));
        Assert.NotNull(Find("Model"));
    }

    [Fact]
    public void IntroQuitAndSceneButtons()
    {
        Load("Menu");
        // Cursor.visible is static and not reset by Load, so it is set here to show that the first
        // Enter hides it.
        Cursor.visible = true;
        Click("Enter");
        Assert.True(Find("FrontPage").GetComponent<Animation>().isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("EnteringGame"));
        Assert.False(Cursor.visible);
        // With EnteringGame already 1 the intro animation does not play; Quit then removes that
        // pref as well as setting HasQuit.
        Load("Menu", ("EnteringGame", 1));
        Click("Enter");
        Assert.False(Find("FrontPage").GetComponent<Animation>().isPlaying);
        Click("HowToPlay");
        Assert.Null(Find("Model"));
        Click("Quit");
        Assert.True(Application.HasQuit);
        Assert.False(PlayerPrefs.HasKey("EnteringGame"));
        Click("NewLevel");
        Assert.Equal("Basic2", Scene);
        Load("Menu");
        Click("Enter");
        Click("Timing");
        Assert.Equal("Speed1", Scene);
    }

    [Fact]
    public void TypingTheCodeOpensTheCheatPage()
    {
        // The toggles start from the stored prefs: Immortal 1 shows on, and the unstored unlock
        // toggle shows off. On a PC the gyro slider is hidden, and each Set call stores the
        // toggle's new state as 0 or 1.
        Load("Menu", ("Immortal", 1));
        CheatingSettings cheat = Get<CheatingSettings>();
        Assert.Null(Find("CheatButton"));
        Host.Type(cheat.ActivationCode);
        Assert.NotNull(Find("CheatButton"));
        Toggle immortal = cheat.transform.Find("CheatingPage/ImToggle").GetComponent<Toggle>();
        Toggle unlock = cheat.transform.Find("CheatingPage/UnLockToggle").GetComponent<Toggle>();
        Assert.True(immortal.isOn);
        Assert.False(unlock.isOn);
        Assert.False(cheat.transform.Find("CheatingPage/GyroModeSlider").gameObject.activeSelf);
        immortal.isOn = false;
        cheat.SetImmortal();
        unlock.isOn = true;
        cheat.SetAccessToAllLevels();
        Assert.Equal(0, PlayerPrefs.GetInt("Immortal"));
        Assert.Equal(1, PlayerPrefs.GetInt("AccessToAllLevels"));
    }

    [Fact]
    public void CheatCodeAndCheatCubesRules()
    {
        Load("Menu");
        string code = Get<CheatingSettings>().ActivationCode;
        // A pause of 1.1 seconds between the first five characters and the rest stops the code
        // from counting; typed again in one go after another pause, it opens the page.
        Host.Type(code.Substring(0, 5));
        Host.Run(1.1f);
        Host.Type(code.Substring(5));
        Assert.Null(Find("CheatButton"));
        Host.Run(1.1f);
        Host.Type(code);
        Assert.NotNull(Find("CheatButton"));

        // On a phone the cheat cubes open it, and the gyro slider shows the stored mode.
        Application.isMobilePlatform = true;
        // Host.Load is used instead of Load because Load would set isMobilePlatform back to false;
        // prefs are not cleared here either.
        Host.Load("Menu");
        CheatingSettings cheat = Get<CheatingSettings>();
        // One short of MaxCheatCubeTriggered nothing opens; reaching it opens the cheat button on
        // the next frame.
        cheat.CurrentCheatID = cheat.MaxCheatCubeTriggered - 1;
        Host.Frame();
        Assert.Null(Find("CheatButton"));
        cheat.CurrentCheatID++;
        Host.Frame();
        Assert.NotNull(Find("CheatButton"));
        Slider gyro = cheat.transform.Find("CheatingPage/GyroModeSlider").GetComponent<Slider>();
        Assert.Equal(1, gyro.value);
        gyro.value = 0;
        cheat.SetGyroMode();
        Assert.Equal(0, PlayerPrefs.GetInt("GyroMode"));
    }

    [Fact]
    public void TutorialPausesTheRunUntilAKey()
    {
        Load("Basic1");
        // The panel shows between 0.9 and 1.0 seconds after "w". While it is up the Score is
        // hidden and the body is kinematic, so z stays the same over 0.5 seconds; any key such as
        // "x" resumes the run.
        Rigidbody body = Find("Player").GetComponent<Rigidbody>();
        Host.Type("w");
        Host.Run(0.9f);
        Assert.Null(Find("TutorialPanel"));
        Host.Run(0.1f);
        Assert.NotNull(Find("TutorialPanel"));
        Assert.Null(Find("Score"));
        Assert.True(body.isKinematic);
        float z = body.transform.position.z;
        Host.Run(0.5f);
        Assert.Equal(z, body.transform.position.z);
        Host.Type("x");
        Assert.Null(Find("TutorialPanel"));
        Assert.NotNull(Find("Score"));
        Assert.False(body.isKinematic);
    }

    [Fact]
    public void TutorialDismissalAndOptOuts()
    {
        Load("Basic1");
        Host.Type("w");
        Host.Run(1);
        // A mouse click together with one touch at y 300 leaves the panel up, and a second touch
        // at y 330 closes it. Input.MouseDown and Touches are not reset by Load.
        Input.MouseDown = true;
        Input.Touches.Add(new Touch { position = new Vector2(0, 300) });
        Host.Frame();
        Assert.NotNull(Find("TutorialPanel"));
        Input.Touches.Add(new Touch { position = new Vector2(0, 330) });
        Host.Frame();
        Assert.Null(Find("TutorialPanel"));

        Load("Basic1");
        Host.Type("w");
        Host.Run(1);
        GameObject hint = Find("NoMoreHint");
        // NoMoreHint hides itself at once, and after one frame the panel is closed and "false" is
        // stored as a string for this level.
        Click("NoMoreHint");
        Assert.False(hint.activeSelf);
        Host.Frame();
        Assert.Null(Find("TutorialPanel"));
        Assert.Equal("false", PlayerPrefs.GetString("IsBasic1TutorialEnabled"));

        // Each opt-out on its own keeps the panel away for 1.5 seconds and leaves the body moving:
        // the global int 0, or either per-player or per-level string "false".
        foreach (var optOut in new (string, object)[] { ("GlobalTutorialConfig", 0), ("IsPlayerTutorialEnabled", "false"), ("IsBasic1TutorialEnabled", "false") })
        {
            Load("Basic1", optOut);
            Host.Type("w");
            Host.Run(1.5f);
            Assert.Null(Find("TutorialPanel"));
            Assert.False(Find("Player").GetComponent<Rigidbody>().isKinematic);
            Assert.False(Get<TutorialManager>().IsPausedTime);
        }
    }

    [Fact]
    public void ThePlayerRunsOnTheStoredKeysAndTheCameraFollows()
    {
        Load("Basic1", ("GlobalTutorialConfig", 0), ("LeftKey", "q"));
        Transform player = Find("Player").transform;
        // Before any key the player stays at z 0.
        Host.Run(0.5f);
        Assert.Equal(0, player.position.z);
        Host.Type("w");
        // Holding "q", the stored LeftKey, for one second after "w" moves the player to z 20 and x
        // -10; the camera stays about 10 behind it in z.
        Input.Held.Add("q");
        Host.Run(1);
        Input.Held.Clear();
        Assert.Equal(20, player.position.z, 2);
        Assert.Equal(-10, player.position.x, 2);
        Assert.InRange(Find("Camera").transform.position.z - player.position.z, -10.5f, -9.5f);
        // The Score shows the whole part of z, here "20", after one more frame.
        string distance = ((int)player.position.z).ToString();
        Host.Frame();
        Assert.Equal(distance, Find("Score").GetComponent<Text>().text);
    }

    [Fact]
    public void TheStartLineShowsTheStartTextThenTheClone()
    {
        // The tutorial is switched off so the start text, the enableText flag and the clone can be
        // checked without the pause; all three change within 0.5 seconds of "w".
        Load("Basic1", ("GlobalTutorialConfig", 0));
        Assert.Equal("Press any key to start", Find("Score").GetComponent<Text>().text);
        Assert.False(Get<GameUI>().enableText);
        Assert.Null(Find("CloneModel"));
        Host.Type("w");
        Host.Run(0.5f);
        Assert.True(Get<GameUI>().enableText);
        Assert.NotNull(Find("CloneModel"));
    }

    [Fact]
    public void CrossingTheEndLineWinsTheLevel()
    {
        Load("Basic2");
        Transform player = Find("Player").transform;
        Assert.Null(Find("Flag"));
        // At z 200, after 1.1 seconds, the flag shows. At z 2100 one frame stores Basic2Percent as
        // 100 and plays the line effect; in the frame after that the camera's z grows by 0.1, and
        // one second later the Menu is loaded.
        player.position = new Vector3(0, 0, 200);
        Host.Run(1.1f);
        Assert.NotNull(Find("Flag"));
        player.position = new Vector3(0, 0, 2100);
        Host.Frame();
        Assert.Equal(100, PlayerPrefs.GetInt("Basic2Percent"));
        Assert.True(Find("CrossLineEffect(Clone)").GetComponent<ParticleSystem>().isPlaying);
        Transform camera = Find("Camera").transform;
        float z = camera.position.z;
        Host.Frame();
        Assert.Equal(z + 0.1f, camera.position.z, 3);
        Host.Run(1);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void FallingOutRestartsTheLevel()
    {
        Load("Basic1");
        GameObject player = Find("Player");
        // Below the fall line at y -12, the old player object compares equal to null within 0.6
        // seconds and Basic1 starts again with a new player at y 0.
        player.transform.position = new Vector3(0, -12, 0);
        Host.Run(0.6f);
        Assert.True(player == null);
        Assert.Equal("Basic1", Scene);
        Assert.Equal(0, Find("Player").transform.position.y);
    }

    [Fact]
    public void FalloutFollowsTheLineThroughThePointsUnlessImmortal()
    {
        // The level's points are at (z -10, y -10) and (z 190, y -30): the line is at -20 at z 90,
        // and stays at -30 past the last point.
        foreach (var (z, y, restarts, immortal) in new[] { (90f, -19.5f, false, 0), (90f, -20.5f, true, 0), (400f, -29.5f, false, 0), (400f, -30.5f, true, 0), (90f, -25f, false, 1) })
        {
            Load("Basic1", ("Immortal", immortal));
            GameObject player = Find("Player");
            player.transform.position = new Vector3(0, y, z);
            Host.Run(1.1f);
            Assert.Equal(restarts, player == null);
        }
    }

    [Fact]
    public void PortalEntriesLoadRandomStagesThenTheEnd()
    {
        Load("Portal1");
        RandomPortal portal = Get<RandomPortal>();
        var shown = new string[6];
        // Each entry puts the Player, found by tag, on the portal and runs one frame. The percent
        // text steps 16%, 32%, 48%, 64%, 80% and then 100% on the sixth entry, and the run stays
        // started.
        for (int entry = 0; entry < 6; entry++)
        {
            GameObject.FindGameObjectWithTag("Player").transform.position = portal.transform.position;
            Host.Frame();
            shown[entry] = portal.PercentageText.text;
            Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().GameStarted);
        }
        Assert.Equal(new[] { "16%", "32%", "48%", "64%", "80%", "100%" }, shown);
        // After six entries exactly one stage slot is still filled, the end stage is shown, and
        // the start stage, GFX and white image are gone.
        Assert.Single(portal.GameScenes, stage => stage != null);
        Assert.NotNull(Find("EndStage"));
        Assert.Null(Find("StartStage"));
        Assert.Null(Find("GFX"));
        Assert.Null(Find("WhiteImage"));
    }

    [Fact]
    public void ShootingFiresItsClipThenEndsTheSkill()
    {
        Load("Basic1");
        GameObject player = Find("Player");
        Rigidbody body = player.GetComponent<Rigidbody>();
        // Mass 2 makes the push-back readable: the stub's AddForce adds force × (1 / mass), so a
        // velocity z of -100 means a force z of -200.
        body.mass = 2;
        Skills skills = Get<Skills>();
        skills.State = "shooting";
        player.GetComponent<Shooting>().enabled = true;
        Assert.Equal(1, Count("Bullet(Clone)"));
        Assert.Equal(1.5f, Find("Bullet(Clone)").transform.position.z);
        Assert.True(Get<AudioManager>().FireBulletEffect.isPlaying);
        Assert.Equal(-100, body.velocity.z, 3);
        Host.Type("j");
        // The "j" key and an ended touch in the same frame bring the total to three bullets. The
        // skill then ends: Shooting is disabled, the state is "normal" and the normal material is
        // back, so a later "j" fires nothing.
        Input.Touches.Add(new Touch { phase = TouchPhase.Ended });
        Host.Frame();
        Assert.Equal(3, Count("Bullet(Clone)"));
        Assert.False(player.GetComponent<Shooting>().enabled);
        Assert.Equal("normal", skills.State);
        Assert.Same(skills.NormalMaterial, player.GetComponent<Renderer>().material);
        Host.Type("j");
        Assert.Equal(3, Count("Bullet(Clone)"));
        // Enabled again, the push-back is the same.
        body.velocity = Vector3.zero;
        player.GetComponent<Shooting>().enabled = true;
        Assert.Equal(-100, body.velocity.z, 3);
    }

    [Fact]
    public void EndSceneShowsExitOnClickAndGoesHome()
    {
        Load("EndScene");
        Assert.Equal(1, PlayerPrefs.GetInt("CompleteAll"));
        Assert.Null(Find("ExitButton"));
        // The exit button stays hidden until a frame with a mouse click; clicking it loads the
        // Menu.
        Input.MouseDown = true;
        Host.Frame();
        Click("ExitButton");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheAudienceCheers()
    {
        Load("Basic1");
        // After two seconds at least one audience member and its first child are both playing an
        // animation.
        Host.Run(2);
        Transform audience = Find("Audience").transform;
        Assert.Contains(Enumerable.Range(0, audience.childCount).Select(audience.GetChild),
            member => member.GetComponent<Animation>().isPlaying && member.GetChild(0).GetComponent<Animation>().isPlaying);
    }

    [Fact]
    public void CometsAppearInTheBoundsAndVanish()
    {
        Load("Basic1");
        Host.Run(1);
        Transform comets = Find("Comets").transform;
        // After one second there are 10 to 30 comets, the first within x 0 to 300 and y 100 to
        // 400, and it is destroyed within three more seconds.
        Assert.InRange(comets.childCount, 10, 30);
        Transform first = comets.GetChild(0);
        Assert.InRange(first.position.y, 100, 400);
        Assert.InRange(first.position.x, 0, 300);
        Host.Run(3);
        Assert.True(first == null);
    }
}

/*
 * Drives the main menu: Start seeds default key bindings and per-level progress entries in
 * PlayerPrefs and builds the level-selection pages, and the public methods serve menu buttons for
 * loading scenes, quitting, filling the option page and wiping saved data. GenerateLevelUI groups
 * build scenes by category name and gives each category one page from the LevelSectionPage
 * resource. It fills each page's level buttons, percentages and locks from PlayerPrefs and chains
 * the pages through UI_individual_button links. Once the last category's last level is complete it
 * appends a final page. The pages are children of LevelSelection, and the back buttons use the
 * Level_cube on LevelSelection's parent.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class NewLevel : MonoBehaviour
{
    public GameObject FrontPage;
    public GameObject LevelSelection;
    public GameObject SpecialLevels;
    public GameObject OptionPage;
    public GameObject HowToPlayPage;
    public InputField LeftKeyInputField;
    public InputField RightKeyInputField;
    public InputField SkillReleasingInputField;
    public GameObject FinalLevelButton;
    public GameObject ClearHistoryWarning;
    public GameObject Model;
    /// <summary>
    /// Page activated when the menu starts, if one is assigned.
    /// </summary>
    public UI_individual_page FirstDisplayed;
    public bool IsGeneratingUI = false;
    /// <summary>
    /// Number of levels whose 'LevelNNPercent' entries Start creates; only levels 1 to 10 count
    /// toward CompleteAll.
    /// </summary>
    public int LevelCount = 15;

    /// <summary>
    /// Mirrors the AccessToAllLevels pref, where 1 means true; when true every level button is
    /// shown unlocked and the final page is offered.
    /// </summary>
    private bool UnlockAllLevels = false;

    // Page count
    [HideInInspector]
    public int m_PageNum;

    void Start()
    {
        // Read here and read again in GenerateLevelUI, so a change to the pref takes effect
        // whenever the UI is rebuilt.
        if (PlayerPrefs.GetInt("AccessToAllLevels") == 1)
        {
            UnlockAllLevels = true;
        }

        if (FirstDisplayed != null)
        {
            FirstDisplayed.gameObject.SetActive(true);
        }

        if (LevelSelection != null)
        {
            // Only a scene with a LevelSelection hierarchy builds the level pages.
            GenerateLevelUI();
        }

        // Key setting
        if (!PlayerPrefs.HasKey("LeftKey"))
        {
            // Defaults are written only when the key is missing, so bindings changed on the option
            // page survive restarts; ResetToDefault writes the same three values.
            PlayerPrefs.SetString("LeftKey", "a");
        }

        if (!PlayerPrefs.HasKey("RightKey"))
        {
            PlayerPrefs.SetString("RightKey", "d");
        }

        if (!PlayerPrefs.HasKey("Skill-Releasing"))
        {
            PlayerPrefs.SetString("Skill-Releasing", "j");
        }

        // Counts completed levels among 1 to 10 only; levels above 10 get an entry but are never
        // counted.
        int completedNum = 0;
        // Initializing level percent
        for (int i = 1; i <= LevelCount; i++)
        {
            string levelNumber;
            // Zero-pads to two digits: i = 7 gives 'Level07Percent', and i = 12 gives
            // 'Level12Percent'.
            if (i < 10)
            {
                levelNumber = "0" + i.ToString();
            }
            else
            {
                levelNumber = i.ToString();
            }
            if (!PlayerPrefs.HasKey("Level" + levelNumber + "Percent"))
            {
                PlayerPrefs.SetInt("Level" + levelNumber + "Percent", 0);
            }
            else
            {
                // Only an exact 100 counts as completed.
                if (PlayerPrefs.GetInt("Level" + levelNumber + "Percent") == 100 && i <= 10)
                {
                    completedNum++;
                }
            }
        }
        // CompleteAll is rewritten on every Start, so it goes back to 0 whenever any of levels 1
        // to 10 is below 100, for example after ClearHistory.
        if (completedNum >= 10)
        {
            PlayerPrefs.SetInt("CompleteAll", 1);
        }
        else
        {
            PlayerPrefs.SetInt("CompleteAll", 0);
        }
    }

    public void StartNewLevel()
    {
        // Loads the scene two build indices after the current one, for example index 0 to index 2,
        // so the build order must keep the target there.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
    }

    public void QuitApplication()
    {
        // EnteringGame records that the intro animation has played; removing it lets GoToFrontPage
        // play the animation again on the next launch.
        PlayerPrefs.DeleteKey("EnteringGame");
        Application.Quit();
    }

    public void GoToFrontPage()
    {
        Model.SetActive(true);
        // On the first visit the front page animation plays once and the cursor is hidden; on
        // later visits the Animation component is disabled, so the page appears without replaying
        // it.
        if (!PlayerPrefs.HasKey("EnteringGame"))
        {
            FrontPage.GetComponent<Animation>().enabled = true;
            FrontPage.GetComponent<Animation>().Play();
            PlayerPrefs.SetInt("EnteringGame", 1);
            Cursor.visible = false;
        }
        else
        {
            FrontPage.GetComponent<Animation>().enabled = false;
        }
    }

    public void GenerateLevelUI()
    {
        Debug.LogWarning("Regenerating UI...");
        // Clear all levels in UI (levelui prefabs)
        // Because of building new levelui, we need to destroy all levelui prefabs first to prevent level duplication
        if (LevelSelection.transform.childCount > 0)
        {
            int count = LevelSelection.transform.childCount;
            // DestroyImmediate removes the child at once, so index 0 always points at the next
            // remaining child. The count is taken before the loop because childCount shrinks on
            // each pass.
            for (int j = 0; j < count; j++)
            {
                DestroyImmediate(LevelSelection.transform.GetChild(0).gameObject);
            }
        }
        // Unlock all levels
        if (PlayerPrefs.GetInt("AccessToAllLevels") == 1)
        {
            UnlockAllLevels = true;
        }
        else
        {
            UnlockAllLevels = false;
        }
        // Scene names come from ReadSceneNames, and a scene's index in this array is the value
        // each level button stores.
        string[] scenes = ReadSceneNames.singleton.scenes;
        // Count the section number
        m_PageNum = Data.LevelCategories.Length;
        // Dictionary of all levelsnames order by category
        Dictionary<string, List<int>> LevelDictionary = new Dictionary<string, List<int>>();
        // A scene joins every category whose name is a substring of the scene name, in build
        // order. For example, with scenes [Menu, Forest1, Forest2] and the category Forest, the
        // list is [1, 2].
        foreach (var category in Data.LevelCategories)
        {
            List<int> scenelist = new List<int>();
            for (int i = 0; i < scenes.Length; i++)
            {
                if (scenes[i].Contains(category))
                {
                    scenelist.Add(i);
                }
            }
            LevelDictionary[category] = scenelist;
        }

        // Loaded by Resources path, and each category gets its own instance.
        GameObject LevelSectionPagePrefab = Resources.Load("UI/LevelSectionPage") as GameObject;

        Transform[] new_pages = new Transform[m_PageNum];
        if (LevelSelection.transform.childCount == 0)
        {
            // Instantiate all level section pages
            for (int i = 0; i < m_PageNum; i++)
            {
                new_pages[i] = GameObject.Instantiate(LevelSectionPagePrefab, Vector3.zero, Quaternion.identity, LevelSelection.transform).transform;
                //reset new_pages 
                RectTransform loc = new_pages[i].GetComponent<RectTransform>();
                // Each new page is placed at the local origin of LevelSelection with no rotation.
                loc.localPosition = Vector3.zero;
                loc.localRotation = Quaternion.identity;
            }
        }
        else
        {
            for (int i = 0; i < m_PageNum; i++)
            {
                new_pages[i] = LevelSelection.transform.GetChild(i).transform;
            }
        }
        int levelsectionnum = 0;
        // levelsectionnum is the 1-based page number, so new_pages[levelsectionnum - 1] is the
        // current page.
        foreach (var category in Data.LevelCategories)
        {
            // category number + 1
            levelsectionnum += 1;
            // Set category name according to language
            new_pages[levelsectionnum - 1].Find("Levels").transform.GetComponentInChildren<Text>().text =
                FindObjectOfType<LanguageManagement>().GetChangableText(Data.LevelCategories[levelsectionnum - 1]);

            // Levels in current section
            int buttonsonpage = 0;
            // Enumerate every scene in a section
            foreach (int scenenum in LevelDictionary[category])
            {
                // buttonsonpage is the 1-based slot on the page, so the k-th scene of a category
                // uses the children named Level{k} and Level{k}Percent; the prefab needs at least
                // as many slots as the category has scenes.
                buttonsonpage += 1;

                // Level button
                Button levelbutton = new_pages[levelsectionnum - 1].Find("SelectionPanel").transform.Find("Level" + buttonsonpage.ToString()).GetComponent<Button>();
                levelbutton.gameObject.SetActive(true);
                // Register scene index to level button
                levelbutton.GetComponent<LevelButton>().Level = scenenum;

                // Level percent text
                Text percenttext = new_pages[levelsectionnum - 1].Find("LevelPercent").transform.Find("Level" + buttonsonpage.ToString() + "Percent").GetComponent<Text>();
                percenttext.gameObject.SetActive(true);
                // The progress key is the category name plus the unpadded slot number; for
                // example, category Forest slot 3 reads 'Forest3Percent', which defaults to 0.
                percenttext.text = PlayerPrefs.GetInt(Data.LevelCategories[levelsectionnum - 1] + buttonsonpage.ToString() + "Percent", 0).ToString() + "%";

                // A slot unlocks when the previous slot in the same category is at 100, or when
                // all levels are unlocked. For slot 1 the key ends in '0Percent', which nothing
                // here writes, so first slots are unlocked by the page-linking code below.
                if (PlayerPrefs.GetInt(Data.LevelCategories[levelsectionnum - 1] + (buttonsonpage - 1).ToString() + "Percent", 0) == 100 || UnlockAllLevels)
                {
                    levelbutton.transform.Find("Lock").gameObject.SetActive(false);
                }
                else
                {
                    levelbutton.transform.Find("Lock").gameObject.SetActive(true);
                }
            }
            // Button to link pages
            if (levelsectionnum == 1)
            {
                // The first page is the one shown, its first level is always unlocked and it has
                // no left button; its right button needs a second page to exist.
                new_pages[levelsectionnum - 1].gameObject.SetActive(true);
                new_pages[levelsectionnum - 1].Find("SelectionPanel").transform.Find("Level1").Find("Lock").gameObject.SetActive(false);

                new_pages[levelsectionnum - 1].transform.Find("LeftButton").gameObject.SetActive(false);
                new_pages[levelsectionnum - 1].transform.Find("RightButton").GetComponent<UI_individual_button>().NextPage =
                    new_pages[levelsectionnum].GetComponent<UI_individual_page>();
            }
            else
            {
                // A later page's first level unlocks when the previous page's slot numbered by
                // this category's level count is unlocked. If this category has 5 levels, the lock
                // on the previous page's Level5 is checked.
                if (!(new_pages[levelsectionnum - 2].Find("SelectionPanel").transform.Find("Level" + LevelDictionary[category].Count.ToString()).Find("Lock").gameObject.activeSelf))
                {
                    new_pages[levelsectionnum - 1].Find("SelectionPanel").transform.Find("Level1").Find("Lock").gameObject.SetActive(false);
                }
                // Every page after the first starts hidden; only the last page hides its right
                // button, which the final-page code may turn back on.
                if (levelsectionnum != m_PageNum)
                {
                    new_pages[levelsectionnum - 1].gameObject.SetActive(false);
                    new_pages[levelsectionnum - 1].transform.Find("RightButton").GetComponent<UI_individual_button>().NextPage =
                    new_pages[levelsectionnum].GetComponent<UI_individual_page>();
                }
                else
                {
                    new_pages[levelsectionnum - 1].transform.Find("RightButton").gameObject.SetActive(false);
                }
                new_pages[levelsectionnum - 1].gameObject.SetActive(false);
                new_pages[levelsectionnum - 1].transform.Find("LeftButton").GetComponent<UI_individual_button>().NextPage =
                    new_pages[levelsectionnum - 2].GetComponent<UI_individual_page>();
            }
            // Back button
            Button backButton = new_pages[levelsectionnum - 1].Find("Back").GetComponent<Button>();
            // Pages are freshly instantiated on each rebuild, so each page copy gets this listener
            // once.
            backButton.onClick.AddListener(SendLevelCubeBack);
            backButton.transform.GetChild(0).GetComponent<Text>().text =
                FindObjectOfType<LanguageManagement>().GetChangableText("BACK");
        }

        // Looks up the final page by its instantiated name; like the category pages, it is a child
        // of LevelSelection.
        Transform finalpage = LevelSelection.transform.Find("FinalLevelPage(Clone)");
        string lastCategory = Data.LevelCategories[Data.LevelCategories.Length - 1];
        int lastCategoryLevelCount = LevelDictionary[lastCategory].Count;
        // The final page is offered when the last category's last slot is at 100, or when all
        // levels are unlocked. For a 5-level last category named Forest, the key is
        // 'Forest5Percent'.
        if (PlayerPrefs.GetInt(lastCategory + lastCategoryLevelCount.ToString() + "Percent", 0) == 100 || UnlockAllLevels)
        {
            if (finalpage == null)
            {
                // The final page is linked both ways with the last category page and then hidden
                // until that page's right button is pressed.
                GameObject finalpage_new = Instantiate(Resources.Load("UI/FinalLevelPage") as GameObject, LevelSelection.transform);
                new_pages[m_PageNum - 1].Find("RightButton").gameObject.SetActive(true);
                new_pages[m_PageNum - 1].Find("RightButton").GetComponent<UI_individual_button>().NextPage =
                    finalpage_new.GetComponent<UI_individual_page>();

                finalpage_new.transform.Find("LeftButton").gameObject.SetActive(true);
                finalpage_new.transform.Find("LeftButton").GetComponent<UI_individual_button>().NextPage =
                    new_pages[m_PageNum - 1].GetComponent<UI_individual_page>();

                Button backButton = finalpage_new.transform.Find("Back").GetComponent<Button>();
                backButton.onClick.AddListener(SendLevelCubeBack);

                finalpage_new.transform.Find("SelectionPanel").transform.Find("Level1").GetComponent<Button>().gameObject.SetActive(true);
                Text percenttext = finalpage_new.transform.Find("LevelPercent").transform.Find("Level1Percent").GetComponent<Text>();
                percenttext.gameObject.SetActive(true);
                // The final level keeps its own key, FinalLevel1Percent.
                percenttext.text = PlayerPrefs.GetInt("FinalLevel1Percent", 0).ToString() + "%";

                finalpage_new.SetActive(false);
            }
            else
            {
                new_pages[m_PageNum - 1].Find("RightButton").gameObject.SetActive(true);
                new_pages[m_PageNum - 1].Find("RightButton").GetComponent<UI_individual_button>().NextPage =
                    finalpage.GetComponent<UI_individual_page>();

                Button backButton = finalpage.transform.Find("Back").GetComponent<Button>();
                backButton.onClick.AddListener(SendLevelCubeBack);

                finalpage.gameObject.SetActive(false);
            }

        }
        else
        {
            // When the progress is not reached, an existing final page stays hidden and the link
            // to it is removed.
            if (finalpage != null)
            {
                finalpage.gameObject.SetActive(false);
                
                new_pages[m_PageNum - 1].Find("RightButton").gameObject.SetActive(false);
            }
        }

        // Enable boss level according to the levelpercent, because [levelsectionnum - 1].Find("SelectionPanel").transform.Find("Level" + buttonsonpage.ToString()) can't find LockButton in boss panel, so edit them manually
        // level 8
        if (PlayerPrefs.GetInt(Data.LevelCategories[0] + "8Percent", 0) == 100)
        {
            // Finishing slot 8 of the first category unlocks Level1 on the second page, overriding
            // the lock set in the loop above; this needs at least two pages.
            new_pages[1].Find("SelectionPanel").transform.Find("Level1").GetComponent<Button>().transform.Find("Lock").gameObject.SetActive(false);
        }
        // level 10
        if (PlayerPrefs.GetInt(Data.LevelCategories[0] + "10Percent", 0) == 100)
        {
            // Finishing slot 10 of the first category unlocks Level1 on both the third and the
            // fourth pages, so at least four categories are needed.
            new_pages[2].Find("SelectionPanel").transform.Find("Level1").GetComponent<Button>().transform.Find("Lock").gameObject.SetActive(false);
            new_pages[3].Find("SelectionPanel").transform.Find("Level1").GetComponent<Button>().transform.Find("Lock").gameObject.SetActive(false);
        }
    }

    void SendLevelCubeBack()
    {
        // Expects a Level_cube component on the parent of LevelSelection.
        LevelSelection.transform.parent.GetComponent<Level_cube>().Back();
    }

    public void SelectLevel(int pageNum = 1)
    {
        // Shows the level cube and exactly one page. pageNum is 1-based, so SelectLevel(2)
        // activates child index 1; a value outside 1 to childCount leaves every page hidden.
        LevelSelection.transform.parent.gameObject.SetActive(true);
        for (int i = 0; i < LevelSelection.transform.childCount; i++)
        {
            LevelSelection.transform.GetChild(i).gameObject.SetActive(i == pageNum - 1);
        }
    }

    public void GoToOptionPage()
    {
        // Fills the option fields from the stored bindings each time this method runs.
        LeftKeyInputField.text = PlayerPrefs.GetString("LeftKey");
        RightKeyInputField.text = PlayerPrefs.GetString("RightKey");
        SkillReleasingInputField.text = PlayerPrefs.GetString("Skill-Releasing");
    }

    public void GoToTimingMode(string levelname)
    {
        // Loads by scene name, so the name must be present in the build settings.
        SceneManager.LoadScene(levelname);
    }

    public void HowToPlayPanel()
    {
        Model.SetActive(false);
    }

    public void OnLeftKeyPrefChanged(string key)
    {
        // Each setter stores the string as received; empty or repeated keys are not rejected here.
        PlayerPrefs.SetString("LeftKey", key);
    }
    public void OnRightKeyPrefChanged(string key)
    {
        PlayerPrefs.SetString("RightKey", key);
    }
    public void OnSkillReleasingKeyPrefChanged(string key)
    {
        PlayerPrefs.SetString("Skill-Releasing", key);
    }

    public void ResetToDefault()
    {
        // Writes the same defaults as Start, but unconditionally, and copies them back into the
        // input fields.
        PlayerPrefs.SetString("LeftKey", "a");
        PlayerPrefs.SetString("RightKey", "d");
        PlayerPrefs.SetString("Skill-Releasing", "j");
        LeftKeyInputField.text = PlayerPrefs.GetString("LeftKey");
        RightKeyInputField.text = PlayerPrefs.GetString("RightKey");
        SkillReleasingInputField.text = PlayerPrefs.GetString("Skill-Releasing");
    }

    public void ClearingWarning()
    {
        Model.SetActive(false);
    }

    public void ClearHistory()
    {
        // Removes every PlayerPrefs entry, including bindings, progress, AccessToAllLevels and
        // EnteringGame. Reloading the current scene runs Start again, which re-seeds the default
        // keys and zero progress.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}

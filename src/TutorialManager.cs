/*
 * Shows a tutorial panel that pauses the player. Start decides from PlayerPrefs whether the
 * tutorial applies, StartDelayForTutorial schedules it after TutorialDelayTime seconds, and Update
 * closes it on a key press, a tap or ContinueWithoutPress. Pausing sets IsPausedTime and makes the
 * player's Rigidbody kinematic, and the Score object is hidden while the panel is visible.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialManager : MonoBehaviour
{
    public float TutorialDelayTime = 1f;

    private GameObject SceneCanvas;
    private GameObject Player;
    public bool IsTutorialRequired;
    private bool IsTutorialEnabled;
    public bool ContinueWithoutPress;
    [HideInInspector]
    public bool IsPausedTime;
    private string SceneName;

    void Start()
    {
        // GlobalTutorialConfig defaults to 1, so the tutorial applies unless that pref holds
        // another value.
        if (IsTutorialRequired && PlayerPrefs.GetInt("GlobalTutorialConfig", 1) == 1)
        {
            SceneName = SceneManager.GetActiveScene().name;
            DetectLocalEnableConfig();
            // Checked again because DetectLocalEnableConfig may have cleared it.
            if (IsTutorialRequired)
            {
                SceneCanvas = GameObject.Find("Canvas");
                Player = GameObject.Find("Player");
            }
            else
            {
                enabled = false;
            }
        }
        else
        {
            // Clearing the flag makes StartDelayForTutorial do nothing, and disabling the
            // component stops Update.
            IsTutorialRequired = false;
            enabled = false;
        }
    }

    void Update()
    {
        if (IsTutorialEnabled)
        {
            if (Input.anyKeyDown || ContinueWithoutPress)
            {
                // A left mouse click in the same frame does not close the panel.
                // ContinueWithoutPress is never reset here, so once it is set, each later tutorial
                // closes on its first frame without a left click.
                if (!Input.GetMouseButtonDown(0)) DisableTutorial();
            }

            if (Input.touchCount >= 1)
            {
                // Touch y is measured from the bottom of the screen, so only touches above the
                // lowest 30% close the panel.
                if (Input.GetTouch(0).position.y > 0.3 * Screen.height)
                {
                    DisableTutorial();
                }
            }
        }
    }

    public void StartDelayForTutorial()
    {
        if (IsTutorialRequired)
        {
            // Calls EnableTutorial once, TutorialDelayTime seconds later.
            Invoke(nameof(EnableTutorial), TutorialDelayTime);
        }
    }

    private void EnableTutorial()
    {
        PauseGame();
        ConfigTutorialPanel("enable");
        IsTutorialEnabled = true;
    }

    private void DisableTutorial()
    {
        ContinueGame();
        ConfigTutorialPanel("disable");
        IsTutorialEnabled = false;
    }

    private void PauseGame()
    {
        IsPausedTime = true;
        // Making the Rigidbody kinematic stops physics from moving the player while the panel is
        // up.
        Player.GetComponent<Rigidbody>().isKinematic = true;
    }

    private void ContinueGame()
    {
        IsPausedTime = false;
        Player.GetComponent<Rigidbody>().isKinematic = false;
    }

    private void ConfigTutorialPanel(string state = "disable")
    {
        // Any value other than 'enable' hides the panel and shows Score.
        if (state == "enable")
        {
            SceneCanvas.transform.Find("TutorialPanel").gameObject.SetActive(true);
            SceneCanvas.transform.Find("Score").gameObject.SetActive(false);
        }
        else
        {
            SceneCanvas.transform.Find("TutorialPanel").gameObject.SetActive(false);
            SceneCanvas.transform.Find("Score").gameObject.SetActive(true);
        }
    }

    private void DetectLocalEnableConfig()
    {
        // Checking general tutorial
        if (PlayerPrefs.GetString("IsPlayerTutorialEnabled", "true") == "false")
        {
            IsTutorialRequired = false;
        }

        TutorialLocalConfig();
    }

    private void TutorialLocalConfig()
    {
        if (PlayerPrefs.GetString("Is" + SceneName +"TutorialEnabled", "true") == "false")
        {
            IsTutorialRequired = false;
            return;
        }
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level from the "GameManager" object: starts the run, registers a win and restarts after a
/// fall.
/// </summary>
public class GameManagrer : MonoBehaviour
{
    public static GameManagrer singleton;
    public float WonDelay = 1f;

    void Awake()
    {
        singleton = this;
    }

    public void GameStart()
    {
        GetComponent<TutorialManager>().StartDelayForTutorial();
    }

    public void GameWon()
    {
        // The level menu reads "<category><slot>Percent", the level's scene name plus "Percent".
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Percent", 100);
        Invoke(nameof(BackToMenu), WonDelay);
    }

    void BackToMenu()
    {
        SceneManager.LoadScene(1);
    }

    public void Restart()
    {
        // The cheat page's Immortal toggle keeps the player in the run after a fall.
        if (PlayerPrefs.GetInt("Immortal", 0) != 1)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}

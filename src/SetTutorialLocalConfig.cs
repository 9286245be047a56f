/*
 * Opts out of the current scene's tutorial: it stores the per-scene flag that TutorialManager
 * reads on Start and closes the open tutorial through ContinueWithoutPress.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.EventSystems;

public class SetTutorialLocalConfig : MonoBehaviour
{
    public void NoMoreHintOnThisLevel()
    {
        string name = SceneManager.GetActiveScene().name;
        PlayerPrefs.SetString("Is" + name + "TutorialEnabled", "false");
        GameObject.Find("GameManager").GetComponent<TutorialManager>().ContinueWithoutPress = true;
    }
}

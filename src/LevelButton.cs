using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    // Build index of the level's scene.
    public int Level;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(StartLevel);
    }

    void StartLevel()
    {
        // A shown "Lock" child keeps the level closed.
        if (!transform.Find("Lock").gameObject.activeSelf)
        {
            SceneManager.LoadScene(Level);
        }
    }
}

using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReadSceneNames : MonoBehaviour
{
    public static ReadSceneNames singleton;

    // Scene names of the build list; the index is the build index.
    public string[] scenes;

    void Awake()
    {
        singleton = this;
        scenes = new string[SceneManager.sceneCountInBuildSettings];
        for (int i = 0; i < scenes.Length; i++)
        {
            scenes[i] = Path.GetFileNameWithoutExtension(SceneUtility.GetScenePathByBuildIndex(i));
        }
    }
}

// Stand-in for the Unity engine: UI controls, events and scene management, written from the game's callers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction call in listeners.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Button : Behaviour { public UnityEvent onClick = new UnityEvent(); }
    public class Toggle : Behaviour { public bool isOn; }
    public class Slider : Behaviour { public float value; }
    public class InputField : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
        /// <summary>
        /// Returns every parentless object in GameObject.all whatever the scene, whereas Unity
        /// returns only this scene's roots.
        /// </summary>
        public GameObject[] GetRootGameObjects() => GameObject.all.Where(g => g.transform.parent is null).ToArray();
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.Scenes.Count;
        public static Scene GetActiveScene() => new Scene { name = Host.Scenes[Host.active].name, buildIndex = Host.active };
        public static void LoadScene(int sceneBuildIndex) => Host.pending = sceneBuildIndex;
        public static void LoadScene(string sceneName) => Host.pending = Host.Scenes.FindIndex(s => s.name == sceneName);
    }

    public static class SceneUtility
    {
        /// <summary>
        /// Paths are built under Assets/Scenes here rather than read from the build settings as in
        /// Unity.
        /// </summary>
        public static string GetScenePathByBuildIndex(int buildIndex) => "Assets/Scenes/" + Host.Scenes[buildIndex].name + ".unity";
    }
}

// Named only in a using: a namespace reaches another assembly through a type in it.
namespace UnityEngine.EventSystems { class Named { } }
namespace UnityEngine.Video { class Named { } }

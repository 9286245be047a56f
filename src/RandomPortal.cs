/*
 * Runs a chain of randomly chosen segments through a portal trigger. Each time the player enters,
 * a white fade covers the swap: the previous segment (or the start scene) is destroyed, an unused
 * segment from GameScenes is activated and started, and the portal's parent moves under that
 * segment's END marker. After RepeatScene segments the end scene is shown. A progress percentage
 * is written to PercentageText at each step.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class RandomPortal : MonoBehaviour
{
    public GameObject WhiteImage;
    public Text PercentageText;
    public GameObject StartScene;
    public GameObject EndScene;
    public GameObject[] GameScenes;
    public int RepeatScene = 4;

    /// <summary>
    /// Counts portal entries: entries 1 to RepeatScene load segments, and entry RepeatScene + 1
    /// loads the end scene.
    /// </summary>
    private int sceneCount;
    /// <summary>
    /// -1 means the start scene is still the current one.
    /// </summary>
    private int currentSceneNum = -1;
    private GameUI gameUI;

    private void Start()
    {
        WhiteImage.SetActive(false);
        StartScene.SetActive(true);
        EndScene.SetActive(false);
        foreach (var s in GameScenes)
        {
            s.SetActive(false);
        }

        gameUI = FindObjectOfType<GameUI>();
    }

    private void Update()
    {
        // Turns the game UI text off every frame while this portal is active, so a true value set
        // by StartLine lasts at most until the next Update.
        gameUI.enableText = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            sceneCount++;

            WhiteImage.SetActive(true);
            WhiteImage.GetComponent<Animation>().Play("WhiteFadeIn");

            if (sceneCount <= RepeatScene)
            {
                int i;
                // Random retries: a destroyed segment compares equal to null in Unity, so each
                // segment is used at most once, and if RepeatScene exceeds the number of segments,
                // later entries run through all 100 tries.
                for (i = 0; i < 100; i++)
                {
                    int index = UnityEngine.Random.Range(0, GameScenes.Length);
                    if ((GameScenes[index] != null) && (index != currentSceneNum))
                    {
                        if (currentSceneNum != -1)
                        {
                            Destroy(GameScenes[currentSceneNum]);
                        }
                        else
                        {
                            Destroy(StartScene);
                        }

                        currentSceneNum = index;
                        GameScenes[index].SetActive(true);
                        Vector3 target = GameScenes[index].transform.Find("END").position;
                        // The portal's parent goes 18 units below the END marker, and the marker
                        // is then hidden.
                        target.y = target.y - 18;
                        transform.parent.position = target;
                        GameScenes[index].transform.Find("END").gameObject.SetActive(false);
                        // Integer division: with RepeatScene = 4 the step is 100 / 6 = 16, so
                        // entries 1 to 4 show 16%, 32%, 48% and 64%.
                        PercentageText.text = (100 / (RepeatScene + 2) * sceneCount).ToString("0") + "%";
                        GameScenes[index].transform.Find("Player").GetComponent<PlayerMovement>().GameStarted =
                            true;
                        GameManagrer.singleton.GameStart();
                        WhiteImage.GetComponent<Animation>().Play("WhiteFadeOut");
                        break;
                    }
                }

                if (i >= 100)
                {
                    Debug.LogWarning("Haven't found suitable scene to load after 100 random numbers!");
                    return;
                }
            }
            else
            {
                if (sceneCount == RepeatScene + 1)
                {
                    Destroy(GameScenes[currentSceneNum]);
                    EndScene.SetActive(true);
                    // The same step times RepeatScene + 1, for example 16 * 5 = 80% with the
                    // default.
                    PercentageText.text = (100 / (RepeatScene + 2) * (RepeatScene + 1)).ToString("0") + "%";
                    //画完成游戏的传送点
                    Vector3 target = EndScene.transform.Find("END").position;
                    target.y = target.y - 18;
                    transform.parent.position = target;
                    transform.parent.Find("GFX").gameObject.SetActive(false);
                    // Hides the portal graphics and reshapes its trigger box to 10 by 0 by about 4
                    // units.
                    GetComponent<BoxCollider>().size = new Vector3(10,0,4.022147f);
                    EndScene.transform.Find("Player").GetComponent<PlayerMovement>().GameStarted = true;
                    GameManagrer.singleton.GameStart();
                    WhiteImage.GetComponent<Animation>().Play("WhiteFadeOut");
                    return;
                }
                else
                {
                    // Any later entry shows 100% and removes the white overlay.
                    PercentageText.text = "100%";
                    WhiteImage.SetActive(false);
                }
            }
        }
    }
}

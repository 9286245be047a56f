/*
 * Once enableText is set, writes the z of the first Player-tagged object into the score Text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public Text score;
    public bool enableText;

    void Update()
    {
        if (enableText)
        {
            // The distance run, in whole units.
            score.text = ((int)GameObject.FindGameObjectWithTag("Player").transform.position.z).ToString();
        }
    }
}

/*
 * When the player enters this trigger, the score field shows the localized 'startdisplay' text;
 * when the player leaves, the game UI text is re-enabled and the clone appears.
 */
using UnityEngine;

public class StartLine : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            FindObjectOfType<GameUI>().score.text = GameObject.Find("GameManager").GetComponent<LanguageManagement>().GetChangableText("startdisplay");
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            FindObjectOfType<GameUI>().enableText = true;
            FindObjectOfType<Clone>().AppearClone();
        }
    }
}

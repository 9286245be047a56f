/*
 * A page that hands over to another page: GoToNextPage shows the target and hides this page,
 * unless KeepDisplay was called just before.
 */
using UnityEngine;

public class UI_individual_page : MonoBehaviour
{
    bool keep_displaying = false;

    public void KeepDisplay()
    {
        keep_displaying = true;
    }

    public void GoToNextPage(UI_individual_page NextPage)
    {
        NextPage.gameObject.SetActive(true);
        if (!keep_displaying)
        {
            gameObject.SetActive(false);
        }
        // The keep flag lasts for one transition only.
        keep_displaying = false;
    }

    public void DeactivatePage()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;

public class Level_cube : MonoBehaviour
{
    // The menu page that opens the level selection.
    public GameObject ReturnPage;

    public void Back()
    {
        ReturnPage.SetActive(true);
        gameObject.SetActive(false);
    }
}

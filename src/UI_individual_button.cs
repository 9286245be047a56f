/*
 * A button that switches pages: a click asks the nearest ancestor UI_individual_page to show
 * NextPage. NextPage is read at click time, so assigning it later, as NewLevel does, still takes
 * effect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UI_individual_button : MonoBehaviour
{
    public UI_individual_page NextPage;

    private UI_individual_page parentPage;

    void Awake()
    {
        this.GetComponent<Button>().onClick.AddListener(ToNextPage);
    }

    void Start()
    {
        Transform parentobj = gameObject.transform.parent;
        // Walks up from the parent and stops at the first ancestor that has a page component; if
        // there is none, a warning is logged and parentPage stays unset.
        while (parentobj != null)
        {
            if (parentobj.GetComponent<UI_individual_page>() != null)
            {
                parentPage = parentobj.GetComponent<UI_individual_page>();
                break;
            }
            parentobj = parentobj.transform.parent;
        }
        if (parentobj == null)
        {
            Debug.LogWarning("UI_individual_button: Unworkable button [" + gameObject.name + "]" +
                             " detected. No UI_individual_page component on any of its parent gameobjects.");
        }
    }

    public void ToNextPage()
    {
        parentPage.GoToNextPage(NextPage);
    }
}

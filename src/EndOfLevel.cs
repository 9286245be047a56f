using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndOfLevel : MonoBehaviour
{
    // Start is called before the first frame update

    public GameObject ExitButton;
    void Start()
    {

        ExitButton.SetActive(false);
        
        
        //Make sure the complete mission flag has been set
        if(!PlayerPrefs.HasKey("CompleteAll"))
        {
            PlayerPrefs.SetInt("CompleteAll",1);
        }
    }

    void Update()
    {
        //show exit button

        if (Input.GetMouseButtonDown(0))
        {
            ExitButton.SetActive(true);
        }
    }
	public void GoToHome () {
		
		//Go to the menu Screen
		SceneManager.LoadScene(1);


	}


}

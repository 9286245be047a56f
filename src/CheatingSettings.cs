/*
 * Unlocks a hidden cheat menu whose choices are stored in PlayerPrefs. On desktop the player must
 * type ActivationCode key by key, with at most waitTime seconds between keys; on phones the menu
 * opens once CurrentCheatID, a public counter not changed in this class, reaches
 * MaxCheatCubeTriggered. Opening shows CheatingButton and calls InitiateToggleSetting to load the
 * saved Immortal, AccessToAllLevels and GyroMode values into the UI, and the three public setters
 * write the UI back. The static instance points at the newest object and is cleared on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheatingSettings : MonoBehaviour
{
    public static CheatingSettings instance;
    
    Toggle toggle_Immortal;
    Toggle toggle_Unlock;
    Slider gyroSlider;

    public GameObject CheatingButton;
    public string ActivationCode="dorvarix is the best studio";
    float waitTime=1;
    float t;
    int pointer;
    DeviceManager deviceManager;
    bool IsPhone;

    public bool cheated;
    public int MaxCheatCubeTriggered = 2;

    public int CurrentCheatID;
    void Awake() 
    {
        if (instance!=null)
        {
            Debug.LogWarning("There is more than one CheatingSettings Object in this scene!");
        }
        // A second object replaces the first reference after the warning, so only the newest is
        // reachable through instance.
        instance=this;
        //  Disable in the beginning
        CheatingButton.SetActive(false);

        //  Initialize gameObject and DeviceManager
        deviceManager=GameObject.Find("WelcomeManager").GetComponent<DeviceManager>();

        Debug.Log(deviceManager.IsPhone);
        IsPhone=deviceManager.IsPhone;
    }

    /// <summary>
    /// The page is switched on briefly because GameObject.Find only returns active objects; it is
    /// closed again once the controls are read.
    /// </summary>
    void InitiateToggleSetting()
    {
		//  Active Cheat Page
		GameObject.Find("CheatingSettings").transform.Find("CheatingPage").gameObject.SetActive(true);
        //  Immortal Toggle
        toggle_Immortal=GameObject.Find("ImToggle").GetComponent<Toggle>();
        gyroSlider=GameObject.Find("GyroModeSlider").GetComponent<Slider>();
        if(deviceManager.IsPhone){
            // GyroMode defaults to 1 when nothing is saved; on other devices the slider is hidden
            // and the saved mode is left as it is.
            gyroSlider.value=PlayerPrefs.GetInt("GyroMode",1);
        }else{
            gyroSlider.gameObject.SetActive(false);
            Debug.Log("Disabled gyro!");
        }
        if(PlayerPrefs.GetInt("Immortal",0)==1){
            toggle_Immortal.isOn=true;
        }else{
            toggle_Immortal.isOn=false;
        }
        //  Unlock Toggle
        toggle_Unlock=GameObject.Find("UnLockToggle").GetComponent<Toggle>();
        if(PlayerPrefs.GetInt("AccessToAllLevels",0)==1){
            toggle_Unlock.isOn=true;
        }else{
            toggle_Unlock.isOn=false;
        }
		//  Close
		GameObject.Find("CheatingSettings").transform.Find("CheatingPage").gameObject.SetActive(false);
    }
    
    /// <summary>
    /// cheated is public, so if it is already true the menu opens without the code.
    /// </summary>
    void Start()
    {
        //  After load from last scenes
        if (cheated)
        {
            CheatingButton.SetActive(true);
            InitiateToggleSetting();
        }
    }
    public void SetImmortal()
    {
        if(toggle_Immortal.isOn)
        {
            PlayerPrefs.SetInt("Immortal",1);
        }else{
            PlayerPrefs.SetInt("Immortal",0);
        }
    }
    public void SetGyroMode()
    {
        //  Control Modes - gyro or swipe
        PlayerPrefs.SetInt("GyroMode",(int)gyroSlider.value);
    }
    public void SetAccessToAllLevels()
    {
        if(toggle_Unlock.isOn)
        {
            PlayerPrefs.SetInt("AccessToAllLevels",1);
        }else{
            PlayerPrefs.SetInt("AccessToAllLevels",0);
        }
    }
    void OnDestroy() 
    {
        instance=null;    
    }

    void Update()
    {
        if (!cheated)
        {
            if (IsPhone)
            {
                if (CurrentCheatID >= MaxCheatCubeTriggered)
                {
                    CheatingButton.SetActive(true);
                    cheated=true;
                    InitiateToggleSetting();
                    Debug.Log("Set cheat true!");
                }
            }
            else
            {
                t-=Time.deltaTime;
                // A space in the code is matched by Unity's key name "space". t starts at 0, so
                // the first frame resets it to waitTime; each correct key refills it to 1 s, and a
                // 1 s gap sends pointer back to 0. Wrong keys are ignored.
                if(Input.GetKeyDown(ActivationCode[pointer]==' ' ? "space" : ActivationCode[pointer].ToString())&& t>0)
                {
                    // At the last index the menu opens and pointer is not advanced, keeping the
                    // indexing above in range.
                    if(pointer==ActivationCode.Length-1)
                    {
                        CheatingButton.SetActive(true);
                        cheated=true;
                        InitiateToggleSetting();
                    }else{
                        pointer++;
                        t=waitTime;
                        Debug.Log(ActivationCode[pointer-1].ToString());
                    }
                }
                else if (t<=0)
                {
                    pointer=0;
                    t=waitTime;
                }
            }
        }
    }

}

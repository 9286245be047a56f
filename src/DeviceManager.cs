using UnityEngine;

public class DeviceManager : MonoBehaviour
{
    // Read by other scripts' Awake, so it does not wait for this script's own.
    public bool IsPhone
    {
        get { return Application.isMobilePlatform; }
    }
}

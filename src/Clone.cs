using UnityEngine;

public class Clone : MonoBehaviour
{
    /// <summary>
    /// Shows the clone's model, its first child; the Clone object itself stays active.
    /// </summary>
    public void AppearClone()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
}

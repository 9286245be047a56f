/*
 * Deactivates its own GameObject when Unenable is called.
 */
using UnityEngine;

public class UnenableImage : MonoBehaviour
{
    public void Unenable()
    {
        gameObject.SetActive(false);
    }

}

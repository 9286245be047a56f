using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform Player;

    Vector3 offset;
    bool ceased;
    Vector3 drift;

    void Start()
    {
        offset = transform.position - Player.position;
    }

    void Update()
    {
        if (ceased)
        {
            transform.position = transform.position + drift;
        }
        else
        {
            transform.position = Player.position + offset;
        }
    }

    /// <summary>
    /// Stops following; from then on the camera moves by drift every frame.
    /// </summary>
    public void Cease(Vector3 drift)
    {
        ceased = true;
        this.drift = drift;
    }
}

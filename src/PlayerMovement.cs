using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public bool GameStarted;
    public float Speed = 20f;
    public float SideSpeed = 10f;

    void Update()
    {
        if (!GameStarted)
        {
            // The first key press starts the run.
            if (Input.anyKeyDown)
            {
                GameStarted = true;
                GameManagrer.singleton.GameStart();
            }
            return;
        }
        // The menu stores the keys; a level started on its own uses the same defaults.
        float side = 0;
        if (Input.GetKey(PlayerPrefs.GetString("LeftKey", "a")))
        {
            side -= SideSpeed;
        }
        if (Input.GetKey(PlayerPrefs.GetString("RightKey", "d")))
        {
            side += SideSpeed;
        }
        // Moving through the velocity leaves a kinematic body where it is.
        Rigidbody body = GetComponent<Rigidbody>();
        body.velocity = new Vector3(side, body.velocity.y, Speed);
    }
}

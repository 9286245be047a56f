using UnityEngine;

public class ReleaseSkillTouch : MonoBehaviour
{
    /// <summary>
    /// True in the frame a touch ends.
    /// </summary>
    public bool TouchReleaseSkill()
    {
        return Input.touchCount >= 1 && Input.GetTouch(0).phase == TouchPhase.Ended;
    }
}

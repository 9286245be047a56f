/*
 * Holds the skill state as a string; setting it to "normal" puts NormalMaterial back on the first
 * Player-tagged object's Renderer.
 */
using UnityEngine;

public class Skills : MonoBehaviour
{
    public Material NormalMaterial;
    public bool ReleasingSkill;
    public string State = "normal";

    public void SetState(string state)
    {
        State = state;
        if (state == "normal")
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<Renderer>().material = NormalMaterial;
        }
    }
}

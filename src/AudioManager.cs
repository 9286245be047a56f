/*
 * Plays the fire sound through the AudioSource set in FireBulletEffect.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource FireBulletEffect;

    public void PlayFireBulletEffect()
    {
        FireBulletEffect.Play();
    }
}

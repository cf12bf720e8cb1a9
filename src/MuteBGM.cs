/*
 * Toggles every listed background source between volume 0 and 1. isMute starts false, so the first
 * call mutes, and unmuting always sets volume 1.
 */
using UnityEngine;

public class MuteBGM : MonoBehaviour
{
    [SerializeField] private AudioSource[] BGMs;
    private bool isMute;

    public void ToggleBGM()
    {
        if (isMute)
        {
            isMute = false;
            for (int i = 0; i < BGMs.Length; i++)
            {
                BGMs[i].volume = 1f;
            }
        }
        else
        {
            isMute = true;
            for (int i = 0; i < BGMs.Length; i++)
            {
                BGMs[i].volume = 0f;
            }
        }
    }
}

/*
 * Keeps the sound setting, reached through Instance set in Awake; PlayButtonSound plays the button
 * sound only while sound is on.
 */
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance;

    public bool isSoundTurnedOn;
    public AudioSource buttonSound;

    private void Awake()
    {
        Instance = this;
    }

    public void PlayButtonSound()
    {
        if (isSoundTurnedOn)
            buttonSound.Play();
    }
}

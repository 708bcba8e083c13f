/*
 * Applies volume and quality settings. SetVolume turns a linear value into decibels, so 1 gives 0
 * dB and 0.01 gives -40 dB.
 */
using UnityEngine;
using UnityEngine.Audio;

public class UI_Options : MonoBehaviour
{
    public AudioMixer mixer;

    void Awake()
    {
        mixer.SetFloat("volume", Mathf.Log10(0.01f) * 20);
    }

    public void SetVolume(float volume)
    {
        mixer.SetFloat("volume", Mathf.Log10(volume) * 20);
    }

    public void SetQuality(int i)
    {
        QualitySettings.SetQualityLevel(i);
    }

    public void Return()
    {
        gameObject.SetActive(false);
    }
}

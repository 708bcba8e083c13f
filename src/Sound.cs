/*
 * Holds one sound's settings and, once set up, the AudioSource that plays it.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    [Range(1f, 3f)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;
}

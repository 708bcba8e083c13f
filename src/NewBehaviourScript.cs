/*
 * Gives each Sound in the array its own AudioSource on this object when it wakes, copying clip,
 * volume and pitch into it.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour
{
    public Sound[] sounds;
     void Awake()
    {
        foreach (Sound snd in sounds)
        {
            snd.source = gameObject.AddComponent<AudioSource>();

            snd.source.clip = snd.clip;
            snd.source.volume = snd.volume;
            snd.source.pitch = snd.pitch;
        }
    }

}

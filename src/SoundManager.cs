/*
 * Keeps one persistent sound player: the first instance becomes the static instance and survives
 * scene loads, and later ones destroy their object. music needs at least three sources, and each
 * Play method stops two of them and starts one: 0 for city, 1 for map, 2 for combat.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource sfx;
    public AudioSource[] music;
    public static SoundManager instance = null;
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    public void PlayCity()
    {
        this.music[1].Stop();
        this.music[2].Stop();
        this.music[0].Play();
    }
    public void PlayMap()
    {
        this.music[0].Stop();
        this.music[2].Stop();
        this.music[1].Play();
    }
    public void PlayCombat()
    {
        this.music[0].Stop();
        this.music[1].Stop();
        this.music[2].Play();
    }


    public void PlaySingle(AudioClip clip)
    {
        this.sfx.clip = clip;
        this.sfx.Play();
    }

    public void RandomizeSfx(params AudioClip[] clips)
    {
        // Needs at least one clip; the integer range excludes its upper bound, so every clip can
        // be chosen, with a pitch between 0.95 and 1.05.
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        this.sfx.pitch = randomPitch;
        this.sfx.clip = clips[randomIndex];
        this.sfx.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}

/*
 * Plays horse sounds on the object's AudioSource for the unicorn controller's movement bands.
 * Every call does nothing unless local is true. The source is fetched in Start, or lazily if a
 * call comes first.
 */
using UnityEngine;

public class AudioUnicorn : MonoBehaviour {

    AudioSource audiosource ;

    public AudioClip BreathOfHorse;
    public AudioClip GallopingHorse;
    public AudioClip HorseWalk;
    public AudioClip HorseNeight;
    public AudioClip HorseEating;
    public AudioClip SeveralHorsesRaces;

    /// <summary>
    /// When false, every play method returns without touching the AudioSource.
    /// </summary>
    public bool local = true;

    // Use this for initialization
    void Start () {
        audiosource = GetComponent<AudioSource>();
    }


    // Update is called once per frame
    void Update () {
		
	}    

    public void play_IdleHorse()
    {
        if (local)
        {
            // The controller can call before Start has run, so the source is fetched here if
            // needed.
            if (audiosource == null)
            {
                audiosource = GetComponent<AudioSource>();
            }
            audiosource.loop = false;

            // Idle stops looping movement sounds and disables the source, but lets a breathing or
            // neigh clip finish.
            if (!(audiosource.clip == BreathOfHorse) && !(audiosource.clip == HorseNeight))
            {
                audiosource.Stop();
                audiosource.clip = null;
                audiosource.enabled = false;
            }
        }
    }
    public void play_BreathOfHorse()
    {
        play_Sound_Horse(BreathOfHorse, 1, false);
    }

    public void play_HorseNeight()
    {
        play_Sound_Horse(HorseNeight, 1, false);
    }

    public void play_GallopingHorse()
    {
        play_Sound_Horse(GallopingHorse, 1, true);
    }

    public void play_RunningHorse()
    {
        // Running reuses the galloping clip slowed to 0.75 pitch.
        play_Sound_Horse(GallopingHorse, 0.75f, true);
    }

    public void play_HorseWalk()
    {
        play_Sound_Horse(HorseWalk,1, true);
    }

    public void play_HorseEating()
    {
        play_Sound_Horse(HorseEating, 1, true);
    }

   
    public void play_SeveralHorsesRaces()
    {
        play_Sound_Horse(SeveralHorsesRaces, 1, true);
    }

    public void play_Sound_Horse(AudioClip clip, float pitch, bool loop)
    {
        if (local)
        {
            if (audiosource == null)
            {
                audiosource = GetComponent<AudioSource>();
            }
            audiosource.loop = loop;
            // Re-enable in case an idle call had disabled the source.
            audiosource.enabled = true;
            audiosource.pitch = pitch;
            audiosource.clip = clip;
            audiosource.Play();
        }
    }


}

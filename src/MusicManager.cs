/*
 * Persistent singleton that switches background music by transitioning audio mixer snapshots and
 * by starting or stopping two audio sources. currentSnapshot remembers the chosen track, so
 * unmuting returns to it. The mute state is stored in PlayerPrefs under musicMuted and read back
 * in Awake.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public bool muted;
    public AudioMixerSnapshot gameplayMusic;
    public AudioMixerSnapshot menuMusic;
    public AudioMixerSnapshot mutedMusic;
    public AudioMixerSnapshot postWinMusic;

    public AudioSource gamePlayMusicSource;
    public AudioSource menuMusicSource;

    public float transitionTime;

    AudioMixerSnapshot currentSnapshot;

    void Awake()
    {
        // Keeps one instance across scene loads, and a later copy removes its own GameObject.
        if(instance != null){
            Destroy(gameObject);
        } else {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        currentSnapshot = menuMusic;
        if(PlayerPrefs.GetInt("musicMuted", 0) == 1){   
            muted = true;
        } else {
            muted = false;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        if(!muted){
            return;
        } else {
            mutedMusic.TransitionTo(transitionTime);
        }
    }

    public void Mute(){
        // Unmuting returns to the last chosen track's snapshot, not a fixed one. The new state is
        // saved as 1 or 0.
        muted = !muted;
        if(!muted){
            currentSnapshot.TransitionTo(transitionTime);
        } else {
            mutedMusic.TransitionTo(transitionTime);
        }

        if (muted) {
            PlayerPrefs.SetInt("musicMuted", 1);
        } else {
            PlayerPrefs.SetInt("musicMuted", 0);
        }
    }

    public void ChangeTrack(AudioMixerSnapshot ams){
        currentSnapshot = ams;
        // Sources switch even while muted, so unmuting later plays the right track. Only the
        // snapshot transition is skipped.
        PlayNewTrack();
        if(muted){
            return;
        }

        ams.TransitionTo(transitionTime);
    }

    public void FadeOut() {
        mutedMusic.TransitionTo(0.1f);
    }

    public void PlayNewTrack()
    {
        // Any snapshot other than gameplayMusic, postWinMusic included, plays the menu source.
        if (currentSnapshot == gameplayMusic)
        {
            gamePlayMusicSource.Play();
            menuMusicSource.Stop();
        }
        else
        {
            gamePlayMusicSource.Stop();
            menuMusicSource.Play();
        }
    }
}

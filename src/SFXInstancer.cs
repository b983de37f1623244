/*
 * Keeps one sound-effect player alive across scene loads and spawns a new AudioSource from
 * sfxPrefab for each requested clip unless muted; the mute flag is read from and saved to
 * PlayerPrefs under "MutedSFX".
 */
using UnityEngine;

public class SFXInstancer : MonoBehaviour {
    public static SFXInstancer instance;
    public AudioClip buttonDownSound;
    public AudioClip buttonUpSound;
    public AudioClip unlockSFX;
    public AudioSource sfxPrefab;
    public bool muted;
    void Awake () {
        // A copy arriving with a later scene destroys itself, so the first one stays as the
        // instance.
        if (instance != null) {
            Destroy(this.gameObject);
        } else {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        if (PlayerPrefs.GetInt("MutedSFX", 0) == 0) {
            muted = false;
        } else {
            muted = true;
        }
    }
    public void CreateSound(AudioClip[] clips, float vol = 1) {
        // The int overload of Random.Range excludes its upper bound, so with three clips r is 0, 1
        // or 2.
        int r = Random.Range(0, clips.Length);
        CreateSound(clips[r], vol);
    }
    public void CreateSound(AudioClip clip, float vol = 1) {
        if (muted) {
            return;
        }
        AudioSource myNewSFXAudioSource = Instantiate(sfxPrefab);
        myNewSFXAudioSource.clip = clip;
        myNewSFXAudioSource.Play();
        myNewSFXAudioSource.volume = vol;
    }
    public void PlayButtonUp() {
        CreateSound(buttonUpSound);
    }
    public void PlayButtonDown() {
        CreateSound(buttonDownSound);
    }
    public void MuteSfx(bool b) {
        muted = b;
        if (muted) {
            PlayerPrefs.SetInt("MutedSFX", 1);
        } else {
            PlayerPrefs.SetInt("MutedSFX", 0);
        }
    }
}

/*
 * Drives a lock graphic's Animator from the highest level index saved under lastUnlockedLevel in
 * PlayerPrefs. A level that is not newer hides the object. A newer level shows it, and it is saved
 * and animated only when doUnlock is true.
 */
using UnityEngine;

public class MainMenuUnlocker : MonoBehaviour {
    public void PlayUnlockSfx() {
        SFXInstancer.instance.CreateSound(SFXInstancer.instance.unlockSFX, 1f);
    }

    public void Lock() {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetBool("Unlocked", false);
    }

    public void Unlock(int unlockedLevel, bool doUnlock) {
        // The default of -1 means that, with nothing saved, level 0 counts as newly unlocked.
        if (unlockedLevel > PlayerPrefs.GetInt("lastUnlockedLevel", -1)) {
            gameObject.SetActive(true);
            if (doUnlock == false)
                return;

            //unlocked
            PlayerPrefs.SetInt("lastUnlockedLevel", unlockedLevel);
            PlayUnlockSfx();
            GetComponent<Animator>().SetBool("Unlocked", true);
            
        } else {
            AlreadyUnlock();
        }
        
    }

    public void AlreadyUnlock() {
        GetComponent<Animator>().SetBool("Unlocked", false);
        gameObject.SetActive(false);
    }


}

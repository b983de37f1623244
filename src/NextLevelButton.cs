/*
 * Locks or unlocks the next-level button against the lastUnlockedLevel value in PlayerPrefs. Lock
 * disables the Button, recolours the text and freezes ButtonChildPositioner. Unlock animates,
 * plays a sound and saves a level that is newer than the saved one, and gives an already-reached
 * level the unlocked look at once. A newer level with doUnlock false leaves the button as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelButton : MonoBehaviour
{
    public Text text;
    public Color lockedColour;
    public Color origColour;

    public Animator lockIcon;

    void Awake()
    {
        lockIcon.SetBool("Unlocked", false);
        GetComponent<ButtonChildPositioner>().freezeMe = true;
    }

    public void Lock() {

        print("locking");
        lockIcon.SetBool("Unlocked", false);
        text.color = lockedColour;

        GetComponent<Button>().enabled = false;
        GetComponent<ButtonChildPositioner>().freezeMe = true;
    }

    public void Unlock(int unlockedLevel, bool doUnlock = true) {
        print(unlockedLevel + " >-< " + PlayerPrefs.GetInt("lastUnlockedLevel", -1));

        // The default of -1 means that, with nothing saved, level 0 counts as newly unlocked.
        if (unlockedLevel > PlayerPrefs.GetInt("lastUnlockedLevel", -1)) {
            if (doUnlock == false)
                return;

            print("new unlocking");
            //unlocked
            PlayerPrefs.SetInt("lastUnlockedLevel", unlockedLevel);
            text.color = origColour;
            lockIcon.SetBool("Unlocked", true);
            PlayUnlockSfx();
            GetComponent<Button>().enabled = true;
            GetComponent<ButtonChildPositioner>().freezeMe = false;
        } else {
            IsUnlocked();
        }

    }

    public void PlayUnlockSfx() {
        SFXInstancer.instance.CreateSound(SFXInstancer.instance.unlockSFX, 1f);
    }

    private void IsUnlocked() {
        print("old unlocking");
        // The already-unlocked path hides the lock icon instead of animating it open.
        lockIcon.gameObject.SetActive(false);
        text.color = origColour;


        GetComponent<Button>().enabled = true;
        GetComponent<ButtonChildPositioner>().freezeMe = false;
    }
}

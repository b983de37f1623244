/*
 * Switches the menu between the main, credits and options panels through one animator's Credits
 * bool, and records the open panel in aMenu. NewLevelSelect reads aMenu to ignore swipes outside
 * the main panel. The class also sets the animator's Dir integer for level-card slides and plays
 * the swipe sounds.
 */
using UnityEngine;

public class MenuButtonManager : MonoBehaviour {

    public Animator anim;
    public GameObject credits;
    public GameObject options;

    public enum ActiveMenu { main, credits, options };
    public ActiveMenu aMenu;

    public static MenuButtonManager instance;

    public AudioClip[] swipeBackSfx;
    public AudioClip[] swipeForwardSfx;

    private void Awake() {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Both panels start enabled. Each Go method then disables the other panel, so only the
        // chosen one shows while the shared Credits animation plays.
        options.SetActive(true);
        credits.SetActive(true);
    }

    public void GoToCredits() {
        credits.SetActive(true);
        options.SetActive(false);
        anim.SetBool("Credits", true);
        aMenu = ActiveMenu.credits;
    }

    public void GoToOptions() {
        credits.SetActive(false);
        options.SetActive(true);
        anim.SetBool("Credits", true);
        aMenu = ActiveMenu.options;
    }

    public void backToMain() {
        anim.SetBool("Credits", false);
        aMenu = ActiveMenu.main;
    }

    public void GoBackOne() {
        anim.SetInteger("Dir", -1);
    }

    public void GoForwardOne() {
        anim.SetInteger("Dir", 1);
    }

    public void PlaySwipeBackSound() {
        SFXInstancer.instance.CreateSound(swipeBackSfx, 1);
    }

    public void PlaySwipeForwardSound() {
        SFXInstancer.instance.CreateSound(swipeForwardSfx, 1);
    }

    /// <summary>
    /// Setting Dir back to 0 ends the slide. NewLevelSelect then redraws its main card and allows
    /// held-button repeats again.
    /// </summary>
    public void ResetLevelDir() {
        anim.SetInteger("Dir", 0);
        NewLevelSelect.instance.ResetDir();
    }
}

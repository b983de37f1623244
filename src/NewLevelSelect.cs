/*
 * Runs the level-select screen. The chosen index lives in LevelLoader.instance.selectedLevel, and
 * ChangeLevel clamps it, updates two LevelCards, shows arrow buttons only where a neighbour exists
 * and asks MenuButtonManager to play the slide. Input comes from a horizontal mouse swipe, a tap
 * on an arrow button, or holding that button, which repeats after heldDownTime. Each repeat also
 * waits for the resetDir flag, which is set only when ResetDir is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewLevelSelect : MonoBehaviour {

    public Color greyedOutText;
    public Color nonGreyText;

    public GameObject leftButton;
    public GameObject rightButton;

    public MenuButtonManager menuButtMan;

    public static NewLevelSelect instance;

    public LevelCard mainCard;
    public LevelCard backupCard;

    bool swiping;
    Vector2 startSwipe;
    public float minSwipeDist;

    bool resetDir;

    float heldDownClock;
    public float heldDownTime;
    public float heldDownGap;

    int buttonHeldDown;
    bool normalNonHeldDownClick;

    private void Awake() {
        instance = this;
    }


    // Start is called before the first frame update
    void Start() {
        // A value of -1 means no saved choice, and first-time players go straight into level 0.
        // Others see the saved card, and their music starts once the fade-out ends.
        LevelLoader.instance.selectedLevel = PlayerPrefs.GetInt("lastLevelSelected", -1);
        if (LevelLoader.instance.selectedLevel == -1) {
            LevelLoader.instance.selectedLevel = 0;
            LevelLoader.instance.SelectLevel();
        } else {
            ChangeLevel(0);
            TransitionBlit.instance.OnTransitionEndOut += () => {
                MusicManager.instance.PlayNewTrack();
            };
            TransitionBlit.instance.StartCoroutine("FadeOut");
            MusicManager.instance.ChangeTrack(MusicManager.instance.menuMusic);
        }
    }

    // Update is called once per frame
    void Update() {
        if (buttonHeldDown != 0) {
            // After a repeat the clock is reduced by heldDownGap instead of zeroed. With
            // heldDownTime 0.5 and gap 0.3, the clock drops to about 0.2, so the next step needs
            // only 0.3 more seconds.
            heldDownClock += Time.deltaTime;
            if (resetDir && heldDownClock > heldDownTime) {
                resetDir = false;
                // Clearing this means that releasing the button after a repeat won't add an extra
                // step.
                normalNonHeldDownClick = false;
                ChangeLevel(buttonHeldDown);
                heldDownClock -= heldDownGap;
            }
        }

        if (Input.GetMouseButtonDown(0) && MenuButtonManager.instance.aMenu == MenuButtonManager.ActiveMenu.main) {
            swiping = true;
            startSwipe = Input.mousePosition;
        } else if (swiping && Input.GetMouseButtonUp(0) && MenuButtonManager.instance.aMenu == MenuButtonManager.ActiveMenu.main) {
            swiping = false;

            Vector2 endSwipe = Input.mousePosition;
            float distX =  endSwipe.x - startSwipe.x ;

            // Swiping right goes to the previous level and swiping left to the next. Drags no
            // longer than minSwipeDist are ignored.
            if (distX > minSwipeDist) {
                ChangeLevel(-1);
            } else if (distX < -minSwipeDist) {
                ChangeLevel(1);
            }
            swiping = false;
        } else if(MenuButtonManager.instance.aMenu != MenuButtonManager.ActiveMenu.main){
            // Leaving the main panel cancels any swipe in progress.
            swiping = false;
        }
    }

    public void HoldDownChangeLevel(int dir) {
        heldDownClock = 0;
        buttonHeldDown = dir;
        normalNonHeldDownClick = true;
    }

    public void ReleaseChangeLevel() {
        if(normalNonHeldDownClick)
            ChangeLevel(buttonHeldDown);
        resetDir = false;
        buttonHeldDown = 0;
    }

    public void ChangeLevel(int dir) {
        LevelLoader.instance.selectedLevel += dir;

        // At either edge, clamping zeroes dir and stops the held button, so the edge card is
        // redrawn in place without a slide.
        if (LevelLoader.instance.selectedLevel < 0) {
            LevelLoader.instance.selectedLevel = 0;
            buttonHeldDown = 0;
            dir = 0;
        }

        if (LevelLoader.instance.selectedLevel >= LevelLoader.instance.levelData.Length) {
            LevelLoader.instance.selectedLevel = LevelLoader.instance.levelData.Length - 1;
            buttonHeldDown = 0;
            dir = 0;
        }

        // Going forward, the main card shows the new level and the backup card the one just left.
        // Going back, only the backup card is set to the new level.
        if (dir > 0) {
            mainCard.SetCard(LevelLoader.instance.selectedLevel, false);
            backupCard.SetCard(LevelLoader.instance.selectedLevel - dir, false);
        } else if(dir < 0) {
            backupCard.SetCard(LevelLoader.instance.selectedLevel, false);
        } else {
            mainCard.SetCard(LevelLoader.instance.selectedLevel, true);
        }

        // Each arrow is shown only where a neighbouring level exists.
        leftButton.SetActive(LevelLoader.instance.selectedLevel > 0);
        rightButton.SetActive(LevelLoader.instance.selectedLevel < LevelLoader.instance.levelData.Length - 1);

        if (dir > 0) {
            menuButtMan.GoForwardOne();
        } else if (dir < 0) {
            menuButtMan.GoBackOne();
        }
    }

    public void ResetDir() {
        mainCard.SetCard(LevelLoader.instance.selectedLevel, true);
        resetDir = true;
    }
}

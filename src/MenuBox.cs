/*
 * Runs the in-game pause menu and the end-of-level choices. Popup and Dismiss open and close the
 * menu, flip GameController's uiActive flag, stop or restart the level timer and start a
 * TransitionBlit fade. BackToMain, NextLevel and ReplayLevel each fade the screen, raise Exit on
 * the listed animators and the victory screen, move on, and send two analytics events. The option
 * toggles forward to the music and SFX managers and redraw their checkboxes through TickBox.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuBox : MonoBehaviour {
    public static MenuBox instance;

    Animator myAnim;
    public Animator bottomBarAnim;

    bool active;

    public Image musicMutedCheckbox;
    public Image sfxMutedCheckbox;
    public Image colBLindCheckbox;

    public Text musicText;
    public Text sfxText;
    public Text cBlindText;

    public Sprite tickedBox;
    public Sprite untickedBox;

    public Color tickedTextCol;
    public Color untickedTextCol;

    public Animator[] letKnowWhenExitHappens;

    public Animator vicScreen;

    bool goToNextLevel;

    private void Awake() {
        instance = this;
        myAnim = GetComponent<Animator>();
    }

    // Start is called before the first frame update
    void Start() {
        // Checkboxes are drawn from the managers' current state before the object hides itself, so
        // the menu starts inactive but already shows the right settings.
        TickBox(colBLindCheckbox, cBlindText, ColourBlindManager.instance.modeIsActive);
        TickBox(musicMutedCheckbox, musicText, MusicManager.instance.muted);
        TickBox(sfxMutedCheckbox, sfxText, SFXInstancer.instance.muted);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // GetKey stays true while the key is held, but Dismiss clears active, so the key dismisses
        // only once.
        if (active && Input.GetKey(KeyCode.Escape)) {
            Dismiss();
        }
    }

    public void Popup() {
        gameObject.SetActive(true);
        active = true;
        bottomBarAnim.SetBool("Opened", true);

        TransitionBlit.instance.StartCoroutine("FadeIn");
        myAnim.SetBool("MenuActive", true);
        GameController.instance.uiActive = true;
        LevelTimer.instance.StopTime();
    }

    public void Dismiss() {
        active = false;
        bottomBarAnim.SetBool("Opened", false);
        // Hiding waits until the fade-out ends, so the closing animation stays visible.
        TransitionBlit.instance.OnTransitionEndOut += () => {
            gameObject.SetActive(false);
        };
        TransitionBlit.instance.StartCoroutine("FadeOut");
        myAnim.SetBool("MenuActive", false);
        GameController.instance.uiActive = false;
        LevelTimer.instance.StartTime();
    }

    public void BackToMain() {
        BlackScreen.instance.Fade(false);

        // The scene load is deferred until the fade-in transition completes.
        TransitionBlit.instance.OnTransitionEndIn += () => {
            SceneManager.LoadScene("LevelSelect");
        };
        for (int a = 0; a < letKnowWhenExitHappens.Length; a++) {
            letKnowWhenExitHappens[a].SetBool("Exit", true);
        }

        vicScreen.SetBool("Exit", true);

        TransitionBlit.instance.StartCoroutine("FadeIn");

        // Did double is true once the coin-doubler button is no longer active in the hierarchy.
        AnalyticsManager.instance.SendEvent("DidCoinDOubler", new Dictionary<string, object>() { 
            { "Did double", !EndGameCoinCounter.instance.doubleCoinButt.activeInHierarchy }});
        AnalyticsManager.instance.SendEvent("EndedLevel", new Dictionary<string, object>() { { "Next Action", "Back to main" }, { "On Level", LevelLoader.instance.selectedLevel - 1 } });
    }

    public void ActivateTransitionEvent() { }

    public void NextLevel() {
        BlackScreen.instance.Fade(false);

        for (int a = 0; a < letKnowWhenExitHappens.Length; a++) {
            letKnowWhenExitHappens[a].SetBool("Exit", true);
        }

        vicScreen.SetBool("Exit", true);

        // The index is incremented before SelectLevel so that the loader picks up the following
        // level.
        LevelLoader.instance.selectedLevel++;
        LevelLoader.instance.SelectLevel();

        MusicManager.instance.ChangeTrack(MusicManager.instance.gameplayMusic);

        AnalyticsManager.instance.SendEvent("DidCoinDOubler", new Dictionary<string, object>() {
            { "Did double", !EndGameCoinCounter.instance.doubleCoinButt.activeInHierarchy }});
        // selectedLevel was already incremented above, so subtracting one reports the level just
        // finished. Finishing level 4 makes it 5, and 4 is sent.
        AnalyticsManager.instance.SendEvent("EndedLevel", new Dictionary<string, object>() { { "Next Action", "Next Level" }, { "On Level", LevelLoader.instance.selectedLevel - 1 } });
    }

    public void ReplayLevel() {
        BlackScreen.instance.Fade(false);
        for (int a = 0; a < letKnowWhenExitHappens.Length; a++) {
            letKnowWhenExitHappens[a].SetBool("Exit", true);
        }

        vicScreen.SetBool("Exit", true);

        LevelLoader.instance.SelectLevel();

        MusicManager.instance.ChangeTrack(MusicManager.instance.gameplayMusic);

        AnalyticsManager.instance.SendEvent("DidCoinDOubler", new Dictionary<string, object>() {
            { "Did double", !EndGameCoinCounter.instance.doubleCoinButt.activeInHierarchy } });
        // No subtraction here, because replaying leaves the level index unchanged.
        AnalyticsManager.instance.SendEvent("EndedLevel", new Dictionary<string, object>() { { "Next Action", "Replay Level" }, { "On Level", LevelLoader.instance.selectedLevel } });
    }

    public void HideBottomBar() {
        for (int a = 0; a < letKnowWhenExitHappens.Length; a++) {
            letKnowWhenExitHappens[a].SetBool("Exit", true);
        }
    }

    public void SwitchTeam() {
        TeamManager.instance.SwitchTeam();
    }

    public void MuteMusic() {
        MusicManager.instance.Mute();
        TickBox(musicMutedCheckbox, musicText, MusicManager.instance.muted);
    }

    public void MuteSFX() {
        // SFX mute takes the new state as an argument, while the music Mute toggles itself. Both
        // then read muted back, so the box matches the manager.
        SFXInstancer.instance.MuteSfx(!SFXInstancer.instance.muted);
        TickBox(sfxMutedCheckbox, sfxText, SFXInstancer.instance.muted);
    }

    void TickBox(Image im, Text t, bool b) {
        if (b) {
            im.sprite = tickedBox;
            t.color = tickedTextCol;
        } else {
            im.sprite = untickedBox;
            t.color = untickedTextCol;
        }
    }

    public void GoToUrl(string url) {
        Application.OpenURL(url);
    }

}

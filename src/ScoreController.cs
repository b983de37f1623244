/*
 * Drives the level-complete medal display. AwardMedals waits for readyToShowMedals and then plays
 * the medal animations one after another through nested callbacks, stopping after howMany. It
 * raises the top-bar counter only for medals beyond those already earned. The other methods fill
 * in the best-time, target-time and share texts. PlaySound steps through medalSounds from an
 * offset that AwardMedals sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;

public class ScoreController : MonoBehaviour {
    public Medal[] medals;
    public AudioClip[] medalSounds;
    public static ScoreController instance;
    public bool readyToShowMedals;
    public Text bestTimeText;
    public GameObject newBestIcon;
    public GameObject bestTimeIcon;
    public Text shareText;
    int soundsToPlay;
    public StarCounter topBarMedalsCounter;
	// Use this for initialization
	void Awake () {
        instance = this;
	}

    /// <summary>
    /// Coroutine that must be started with StartCoroutine. medalsGiven runs once, when the last
    /// medal animation that plays has finished. previousLevelComp is the count of medals earned
    /// before, and the counter is updated only past it.
    /// </summary>
    public IEnumerator AwardMedals(int howMany, Action medalsGiven, int previousLevelComp) {
        while (!readyToShowMedals) {
            yield return null;
        }
        // Disabling the layout group stops it from repositioning the medal children while they
        // animate.
        GetComponent<VerticalLayoutGroup>().enabled = false;
        // With howMany = 1 the first PlaySound uses medalSounds[2], and with 3 it uses 0, 1, then
        // 2. With one call per medal, the sequence ends on the last clip.
        soundsToPlay = 3 - howMany;
        medals[0].PlayAnim(delegate {
            if (howMany > 1) {
                medals[1].PlayAnim(delegate {
                    if (howMany > 2) {
                        medals[2].PlayAnim(delegate {
                            print("giving for medal 2");
                            medalsGiven();
                            if (previousLevelComp < 3) {
                                topBarMedalsCounter.UpdateValue(3);
                            }
                        });
                    } else {
                        print("giving for medal 1");                        
                        medalsGiven();
                    }
                    if (previousLevelComp < 2) {
                        topBarMedalsCounter.UpdateValue(2);
                    }
                });
            } else {
                print("giving for medal 0");
                medalsGiven();
            }
            // This runs when medal 0 finishes, right after medal 1's animation is started. For
            // example, with previousLevelComp 1 and howMany 3 the counter receives 2 and then 3.
            if (previousLevelComp < 1) {
                topBarMedalsCounter.UpdateValue(1);
            }
        });
    }

    public void SetBestTime(string bestTime, bool newBest) {
        // For a selectedLevel below 1 the best-time icon is hidden, but the text is still set.
        if (LevelLoader.instance.selectedLevel < 1) {
            bestTimeIcon.SetActive(false);
        }
        bestTimeText.text = "Best Time: <b>" + bestTime + "</b>";
        newBestIcon.SetActive(newBest);
    }

    /// <summary>
    /// Each call advances soundsToPlay to the next clip.
    /// </summary>
    public void PlaySound() {
        SFXInstancer.instance.CreateSound(medalSounds[soundsToPlay]);
        soundsToPlay++;
    }

    public void SetTimes(string silver, string gold) {
        medals[1].SetText("Clear level in <b>" + silver + "</b>");
        medals[2].SetText("Clear level in <b>" + gold + "</b>");
    }

    public void HideSilverGold() {
        medals[1].gameObject.SetActive(false);
        medals[2].gameObject.SetActive(false);
    }

    public void SetShareTime() {
        shareText.text = "Share your time <b>" + LevelTimer.instance.text.text + "</b>";
    }
}

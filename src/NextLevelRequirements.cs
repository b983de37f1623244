/*
 * Shows how much more of a resource is needed to reach the next player level. Setup reads the
 * saved PlayerLevel and takes expNeeded or starsNeeded from the next LevelLoader entry. SetReqs
 * prints the amount still missing, so Setup must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextLevelRequirements : MonoBehaviour {

    int nextLevelReq;
    Text text;

    public bool doCash;

    public void Setup() {
        int lev = PlayerPrefs.GetInt("PlayerLevel", 0);
        // At the last level the requirement is 0, so the label shows 0.
        if (lev + 1 >= LevelLoader.instance.levelData.Length) {
            nextLevelReq = 0;
        } else if (doCash) {
            nextLevelReq = LevelLoader.instance.levelData[lev + 1].expNeeded;
        } else {
            nextLevelReq = LevelLoader.instance.levelData[lev + 1].starsNeeded;
        }
        text = GetComponent<Text>();
    }

    public void SetReqs(int totalVal) {
        // Clamped at 0: needing 10 while holding 14 shows "x 0".
        int toGet = nextLevelReq - totalVal;
        if (toGet < 0)
            toGet = 0;
        if (doCash) {
            text.text = "x " + LevelLoader.instance.FundsToDisplay(toGet);
        } else {
            text.text = "x " + toGet;
        }
    }
}

/*
 * Fills a level preview card from the level's entry in LevelLoader and from saved progress in
 * PlayerPrefs. The saved score for the level lights up medals step by step: above 0 bronze, above
 * 1 silver, above 2 gold. It also saves the level as the last one selected. It shows either the
 * locked or the unlocked panel, depending on the saved PlayerLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCard : MonoBehaviour {

    public Text stateNameText;
    public Text descText;
    public Text expToWinText;
    public Text bronzeText, silverText, goldText, bestTime;
    public Sprite bronzeMedal, silverMedal, goldMedal, noMedal;
    /// <summary>
    /// Needs at least four entries: 0 to 2 are the bronze, silver and gold medals, and 3 is shown
    /// alongside the best time.
    /// </summary>
    public Image[] medalDisplay;
    public GameObject unlockedUi, lockedUi;
    public MainMenuUnlocker mainMenuUnlocker;
    public Text starsNeeded, fundsNeeded;
    public Text lvlNumText;
    public Text elSizeText;

    public Button playButt;
    
    // sets the levelcard's info to the appropriate level
	public void SetCard (int pickedLevel, bool doUnlock = false)
    {
        // The saved score for the level, 0 if it has never been finished.
        int score = PlayerPrefs.GetInt("LC_" + pickedLevel, 0);
        stateNameText.text = LevelLoader.instance.levelData[pickedLevel].stateName;
        expToWinText.text = "District Value: $" + LevelLoader.instance.FundsToDisplay(LevelLoader.instance.levelData[pickedLevel].levelExp);

        if (score > 0)
        {
            bronzeText.text = "Finished";
            medalDisplay[0].sprite = bronzeMedal;
            medalDisplay[3].enabled = true;
            bestTime.text = "Best Time: <b>" + LevelLoader.instance.SecondsToTextTime(PlayerPrefs.GetInt("Time_" + pickedLevel, 0)) + "</b>";
        }
        else
        {
            bronzeText.text = "Finish once";
            medalDisplay[0].sprite = noMedal;
            medalDisplay[3].enabled = false;
            bestTime.text = string.Empty;
        }

        // The first level never shows a best time, even once finished.
        if (pickedLevel < 1)
        {

            medalDisplay[3].enabled = false;
            bestTime.text = string.Empty;
        }

        // Each medal tier checks the same score independently, so a score of 2 shows bronze and
        // silver but not gold.
        if (score > 1)
        {
            silverText.text = "Finished in ";
            medalDisplay[1].sprite = silverMedal;
        }
        else
        {
            silverText.text = "Finish in ";
            medalDisplay[1].sprite = noMedal;
        }

        if (score > 2)
        {
            goldText.text = "Finished in ";
            medalDisplay[2].sprite = goldMedal;
        }
        else
        {
            goldText.text = "Finish in ";
            medalDisplay[2].sprite = noMedal;
        }
        // Appends the target time to whichever prefix was chosen above, e.g. a silverTime of 95
        // gives "Finish in <b>1:35</b>".
        silverText.text += "<b>" + LevelLoader.instance.SecondsToTextTime(LevelLoader.instance.levelData[pickedLevel].silverTime) + "</b>";
        goldText.text += "<b>" + LevelLoader.instance.SecondsToTextTime(LevelLoader.instance.levelData[pickedLevel].goldTime) + "</b>";

        // The first level only offers the bronze medal.
        if (pickedLevel == 0)
        {
            medalDisplay[1].gameObject.SetActive(false);
            medalDisplay[2].gameObject.SetActive(false);
        }
        else
        {
            medalDisplay[1].gameObject.SetActive(true);
            medalDisplay[2].gameObject.SetActive(true);
        }

        // Shown one-based with a fixed total of 50, e.g. index 4 gives "#5/50".
        lvlNumText.text = "#" + (pickedLevel + 1) +"/50";
        elSizeText.text = "X "+ LevelLoader.instance.levelData[pickedLevel].electorateSize;

        PlayerPrefs.SetInt("lastLevelSelected", pickedLevel);


        // unlocks
        int unlocked = PlayerPrefs.GetInt("PlayerLevel", 0);
        // set the fund and star requirement text
        starsNeeded.text = "x" + LevelLoader.instance.levelData[pickedLevel].starsNeeded;
        fundsNeeded.text = "x" + LevelLoader.instance.FundsToDisplay(LevelLoader.instance.levelData[pickedLevel].expNeeded);
        // A level is unlocked when its index is at most the saved PlayerLevel, so PlayerLevel 3
        // unlocks indexes 0 to 3.
        if (unlocked < pickedLevel)
        {
            lockedUi.SetActive(true);
            unlockedUi.SetActive(false);
            descText.text = "???";
                mainMenuUnlocker.Lock();
            // The play button is optional on this card.
            if (playButt != null)
            {
                playButt.enabled = false;
            }

        }
        else
        {
            lockedUi.SetActive(false);
            unlockedUi.SetActive(true);
            mainMenuUnlocker.Unlock(pickedLevel, doUnlock);
            descText.text = LevelLoader.instance.levelData[pickedLevel].description;
            if (playButt != null)
            {
                playButt.enabled = true;
            }
        }
    }
}

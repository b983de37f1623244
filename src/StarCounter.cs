/*
 * A top-bar counter of the victory screen: the player's medals (Stars) or funds (EXP, with
 * doCash). Awake takes the saved total from before this level's win; UpdateValue adds what this
 * level has given so far, never past the saved total, shows it and hands it to the next-level
 * needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCounter : MonoBehaviour
{

    public Text text;
    public bool doCash;
    public NextLevelRequirements nextLevelReqs;
    private int startTotal;

    void Awake()
    {
        startTotal = PlayerPrefs.GetInt(SavedKey(), 0);
        UpdateValue(0);
    }

    public void UpdateValue(int levelValue)
    {
        int total = startTotal + levelValue;
        int saved = PlayerPrefs.GetInt(SavedKey(), 0);
        if (total > saved)
        {
            total = saved;
        }

        if (doCash)
        {
            text.text = "$ " + LevelLoader.instance.FundsToDisplay(total);
        }
        else
        {
            text.text = "x " + total;
        }

        if (nextLevelReqs != null)
        {
            nextLevelReqs.Setup();
            nextLevelReqs.SetReqs(total);
        }
    }

    string SavedKey()
    {
        if (doCash)
        {
            return "EXP";
        }
        return "Stars";
    }
}

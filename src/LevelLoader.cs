using UnityEngine;

using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour {


    // Singleton to control level data, and loading that information back and forth from 
    // the states-stuff to places. 
    // data struct to store dimensions and electorates and the like

    public float silverMult;
    public float goldMult;

    public static LevelLoader instance;

    public LevelData[] levelData;
    public int selectedLevel = 0;        // the level index of the level currently being played
    public int lastElSize;              // used to inform the next electorate
    public bool interstitialsAreOn;        // interstitials trigger when player has been sent back from game screen to main menu or loads a new game.

    public bool waitingOnAd;            // used to tell the loading screen when to end.

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        DoLevelUnlock();
    }

    // loads the currently selected level
    void LoadTheLevel()
    {
        MusicManager.instance.PlayNewTrack();
        SceneManager.LoadScene("RandomisedGrid");
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    // CALLED TO WATCH AN AD
    public void CallForAd()
    {
        print("calling ad");
        AdManager.instance.WatchAd(delegate
        {
            waitingOnAd = false;
            TransitionBlit.instance.OnTransitionEndIn = null;
        });
    }


    public void SelectLevel()
    {
        // Lets the level loader know what level we want to play
        // pops up controller to load it and sets this to denote that we are waiting for it to load.
        if(selectedLevel == 0)
        {
            TeamManager.instance.switchedToBlue = false;
        }
        MusicManager.instance.ChangeTrack(MusicManager.instance.gameplayMusic);

        TransitionBlit.instance.OnTransitionEndIn = delegate
        {
            // WATCH AN AD
            int adsToSkip = PlayerPrefs.GetInt("LastAd", 0);
            print("Checking if ad watch needed");
            if (adsToSkip >= AdManager.instance.maxAdGap && interstitialsAreOn)
            {
                print("add watch needed");
                waitingOnAd = true;
            }
            else
            {
                adsToSkip++;
                PlayerPrefs.SetInt("LastAd", adsToSkip);
                waitingOnAd = false;
            }
            LoadTheLevel();
        };
        TransitionBlit.instance.StartCoroutine("FadeIn");
        PlayerPrefs.SetInt("lastLevelSelected", instance.selectedLevel);
    }

    // takes the relevent level data and sets the randomise grid before generation
    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        BiomeController.instance.SetBiome(levelData[selectedLevel].biome);
        if (waitingOnAd)
        {
            CallForAd();
        }
        RandomGrid grid = FindObjectOfType<RandomGrid>();
            grid.electorateSize = levelData[selectedLevel].electorateSize;
            grid.electorateCount = levelData[selectedLevel].electorateCount;
            grid.totalMode = levelData[selectedLevel].totalMode;
        if (levelData[selectedLevel].premadeMap != null)
        {
            grid.premadeMap = levelData[selectedLevel].premadeMap;

            if (levelData[selectedLevel].tutorialText != null)
            {
                grid.tutorialText = levelData[selectedLevel].tutorialText;
            }
            grid.PremadeSetup();
            ScoreController.instance.HideSilverGold();
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
            return;
        }
            grid.premadeMap = null;
            grid.chanceOfDouble = levelData[selectedLevel].doubleChance;

            grid.maxWidth = levelData[selectedLevel].maxWidth;
            grid.maxHeight = levelData[selectedLevel].maxHeight;
            grid.extraReds = levelData[selectedLevel].extraReds;

            grid.chanceOfTriple = levelData[selectedLevel].chanceOfTriple;
            grid.chanceOfNone = levelData[selectedLevel].chanceOfNull;

            grid.lengthener = levelData[selectedLevel].lengthener;
            grid.lengthenerAlternator = levelData[selectedLevel].lengthenerAlternator;

            grid.chanceOfDoubleNear = levelData[selectedLevel].doubleMult;
            grid.chanceOfNoneNear = levelData[selectedLevel].nullMult;
            grid.chanceOfTripleNear = levelData[selectedLevel].tripleMult;

        if(levelData[selectedLevel].tutorialText != null)
        {
            grid.tutorialText = levelData[selectedLevel].tutorialText;
        }
        

        LevelTimer.instance.silverStandard = levelData[selectedLevel].silverTime;
        LevelTimer.instance.goldStandard = levelData[selectedLevel].goldTime;

        ScoreController.instance.SetTimes(SecondsToTextTime(LevelTimer.instance.silverStandard), SecondsToTextTime(LevelTimer.instance.goldStandard));

        grid.levelIndex = selectedLevel;
        grid.StartCoroutine("Setup");
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }

    public string SecondsToTextTime(float t)
    {
        float min = Mathf.Floor(t / 60);
        float sec = Mathf.Round(t - (min * 60));
        string s = min + ":";
        if (sec < 10)
        {
            s += "0";
        }
        s += sec;
        return s;
    }


    public void GiveExp(int starsEarned, int totalStars, float overideFloat = -1)
    {
        print("giving exp???");
        // stars are given out on the min-max scale. ish. 

        int exp = levelData[selectedLevel].levelExp;

        if (overideFloat > 0)
        {
            exp = Mathf.RoundToInt(overideFloat);
        }
        else if (starsEarned == 3)
        {
            exp = Mathf.RoundToInt(exp * goldMult);
            EndGameCoinCounter.instance.GiveCoins(exp, goldMult);
        }
        else if (starsEarned == 2)
        {
            exp = Mathf.RoundToInt(exp * silverMult);
            EndGameCoinCounter.instance.GiveCoins(exp, silverMult);
        }
        else
        {
            EndGameCoinCounter.instance.GiveCoins(exp,1);
        }

        int levelUnlocked = PlayerPrefs.GetInt("PlayerLevel", 0);
        int playerEXP = PlayerPrefs.GetInt("EXP", 0);
        if (playerEXP < 2147000000)
        {
            playerEXP += exp;
        }
        if (playerEXP < -1)
        {
            playerEXP = 2147000001;
        }

        PlayerPrefs.SetInt("EXP", playerEXP);
        DoLevelUnlock();
    }

    public void DoLevelUnlock()
    {
        int levelUnlocked = PlayerPrefs.GetInt("PlayerLevel", 0);
        int playerEXP = PlayerPrefs.GetInt("EXP", 0);
        int playerMedals = PlayerPrefs.GetInt("Stars", 0);

        // are we at max level already
        if (levelUnlocked + 1 >= levelData.Length)
        {
            return;
        }

        // checks to see what we've earned so far
        for (int i = 0; i < levelData.Length; i++)
        {
            if (playerEXP >= levelData[i].expNeeded && playerMedals >= levelData[i].medalsNeeded)
            {
                if (levelUnlocked < i)
                {
                    levelUnlocked = i;
                }
            }
            else
            {
                break;
            }
        }

        print("setting to " + levelUnlocked);
        PlayerPrefs.SetInt("PlayerLevel", levelUnlocked);
    }

    // shortens number strings so they'll fit onto the screen.
    // NOTE: there is no settup here for int values over 2147mil
    // just so you know. 
    public string FundsToDisplay(int c)
    {
        print("Getting string for : " + c);
        int num = c;
        string diffString = string.Empty;

        if(num >= 2147000000)
        {
                return "WE'VE LOST COUNT!!!";
        }

        if (num >= 1000000000)
        {
            num = num / 1000000;
            diffString = "M";
        }
        else if (num >= 1000000)
        {
            num = num / 1000;
            diffString = "K";
        }

        string s = num.ToString();

        if (s.Length >= 7)
        {
            s = s.Insert(s.Length - 6, ",");
            s = s.Insert(s.Length - 3, ",");
        }
        else if (s.Length >= 4)
        {
            s = s.Insert(s.Length - 3, ",");
        }
        return s + diffString;
    }
	
    // stores all the level data. made so we could do this through the UI.
    [System.Serializable]
    public struct LevelData
    {
        public string stateName;        // just a way to store voter levels as their names for sorting purposes
        public string description;
        public BiomeController.Biome biome;

        public int maxWidth;
        public int maxHeight;

        public int electorateSize;
        public int electorateCount;

        public int extraReds;
        public float doubleChance;
        public float chanceOfTriple;
        public float chanceOfNull;

        public bool totalMode;

        public int lengthener;
        public float lengthenerAlternator;

        public float doubleMult;
        public float tripleMult;
        public float nullMult;

        public float silverTime;
        public float goldTime;

        public string tutorialText;

        public int starsNeeded;

        public Texture2D premadeMap;


        public int levelExp;
        public int expNeeded;       // exp needed to unlock
        public int medalsNeeded;    // by this stage, the player should have gotten this many medals

    }
}

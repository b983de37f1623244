// One test for each job of shared/JOBS.md: the game is started as Program.Main starts it and
// played with typed commands, and what the player gets is checked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;
using Xunit;

/// <summary>
/// Each test starts the game through GameTest, types commands into it, and then checks what the
/// player sees: screen text, the active scene, PlayerPrefs values and live objects. Saved progress
/// is set with Progress or PlayerPrefs before Run, because that start reads it; Type then continues
/// the same run. PlayLevelOne and CallAndWin are used in order: the map is formed before the
/// election is called. When a test calls Run twice, the second start uses the same prefs file,
/// which shows what the game keeps between starts.
/// </summary>
public class JobTests : GameTest
{
    // Level 1 played up to a formed map: Play on its card, then the designed districts fenced.
    string PlayLevelOne()
    {
        // This marks the tutorial as done (LC_0) and selects the level 1 card, so the start opens
        // the card instead of the tutorial; it has to come before Run.
        Progress(1, 1, 50);
        Run("wait 1\nclick Play");
        WaitForLevel();
        // The taps fence the districts RandomGrid designed, one line between each pair of
        // neighbours in different districts; the wait lets the scores update before the screen is
        // read.
        return Type(Fences(Designed()) + "\nwait 1\nscreen");
    }

    // Calls the election on a formed map and waits for the victory screen to count up.
    string CallAndWin()
    {
        // The two Ok clicks follow the same pattern WaitForLevel uses to close a popup, and the
        // long wait gives the victory screen time to count up.
        return Type("click CallElection\nwait 1\nclick Ok\nclick Ok\nwait 8\nscreen");
    }

    [Fact]
    public void Job01_FirstStartIsTheTutorialLaterStartsShowTheLastCard()
    {
        // There is no saved progress yet, so the first start goes to the tutorial scene.
        string first = Run("wait 2\nscreen");
        Assert.Equal("RandomisedGrid", SceneName);
        Assert.Contains("Text PopupText: Welcome aboard", LastScreen(first));

        // This second start reads only the prefs file left by the first start, with no Progress
        // call, and lands on the level select card.
        string later = Run("wait 1\nscreen");
        Assert.Equal("LevelSelect", SceneName);
        Assert.Contains("Text StateName: Practice Town", LastScreen(later));
        Assert.False(TransitionBlit.instance.cover.gameObject.activeSelf);
        Assert.Equal("menu", AudioMixerSnapshot.current.name);
        Assert.True(MusicManager.instance.menuMusicSource.isPlaying);
    }

    [Fact]
    public void Job02_BrowsingShowsEachCardAndPlaysANewUnlock()
    {
        // PlayerLevel 2 makes level 2 reachable, but lastUnlockedLevel stays at 1, so browsing to
        // that card plays its unlock; LC_1 = 2 and Time_1 = 30 give card 1 its silver medal and
        // its 0:30 best time.
        Progress(2, 4, 250);
        PlayerPrefs.SetInt("lastUnlockedLevel", 1);
        PlayerPrefs.SetInt("lastLevelSelected", 1);
        PlayerPrefs.SetInt("LC_1", 2);
        PlayerPrefs.SetInt("Time_1", 30);
        // s[0] is card 1, s[1] is card 2 half a second into its unlock, s[2] is after a second
        // Right, and s[3] is after a left-to-right drag back.
        string[] s = Screens(Run("wait 1\nscreen\nclick Right\nwait 0.5\nscreen\nclick Right\nwait 1\nscreen\ndrag -2 0 2 0\nwait 1\nscreen"));

        Assert.Contains("Text StateName: Meadow Vale", s[0]);
        Assert.Contains("Image Medal2: silver", s[0]);
        Assert.Contains("Text BestTime: Best Time: 0:30", s[0]);
        Assert.Contains("Text StateName: Brickport", s[1]);
        Assert.Contains("Image Lock: lock", s[1]);

        // on again during its unlock, to a locked card that keeps its padlock
        Assert.Contains("Text StateName: Shell Beach", s[2]);
        Assert.Contains("Image Lock: lock", s[2]);
        Assert.Contains("Text Description: ???", s[2]);
        Assert.Contains("Text MedalsNeeded: x3", s[2]);
        Assert.Contains("Text FundsNeeded: x300", s[2]);
        Assert.Contains("Text DistrictSize: X 4", s[2]);
        // The trailing newline makes this match only a button named exactly Play, not one whose
        // name just starts with Play.
        Assert.DoesNotContain("Button Play\n", s[2]);

        Assert.Contains("Text StateName: Brickport", s[3]);
        Assert.Contains("Button Play", s[3]);
        Assert.DoesNotContain("Image Lock", s[3]);
        // After the unlock has played, lastUnlockedLevel has caught up to 2, so the unlock will
        // not play again.
        Assert.Equal(2, PlayerPrefs.GetInt("lastUnlockedLevel"));
        Assert.Contains("Text LevelNumber: #3/50", s[3]);
        Assert.Contains("Text DistrictValue: District Value: $150", s[3]);
    }

    [Fact]
    public void Job03_PlayBuildsTheLevelAfterAnInterstitial()
    {
        Progress(4, 10, 1000);
        PlayerPrefs.SetInt("LastAd", 3);
        string loading = Run("wait 1\nclick Play\nwait 1\nscreen");
        Assert.Contains("Ad shown", loading);
        Assert.Equal(0, PlayerPrefs.GetInt("LastAd"));
        Assert.Equal("RandomisedGrid", SceneName);
        // The screen taken one second after Play still shows the loading text, before the grid is
        // built.
        Assert.Contains("Text LoadingText:", LastScreen(loading));

        WaitForLevel();
        string level = LastScreen(Type("wait 2\nscreen"));
        List<Voter[]> districts = Designed();
        Voter[] voters = Object.FindObjectsOfType<Voter>();
        // Level 4 has five districts of five votes each, so the voters hold 25 votes in total, and
        // red must hold 10 of them.
        Assert.Equal(5, districts.Count);
        Assert.All(districts, d => Assert.Equal(5, d.Sum(v => v.myValue)));
        Assert.Equal(25, voters.Sum(v => v.myValue));
        Assert.Equal(3 * 3 + 1, voters.Where(v => v.party == GameController.Party.Red).Sum(v => v.myValue));
        Assert.Contains("Text DistrictSize: x5", level);
        // Summing each voter's neighbours counts every adjacent pair twice, so half the sum is the
        // number of pairs, and there must be exactly one line per pair. For example, a 2×2 block
        // gives 2+2+2+2 = 8, halved to 4 lines.
        Assert.Equal(voters.Sum(a => voters.Count(b => Near(a, b))) / 2, Object.FindObjectsOfType<LineSegment>().Length);
        Assert.Contains("=", level);
        Assert.Contains("#", level);
        Assert.Equal(BiomeController.Biome.city, BiomeController.instance.currentBiome.thisBiome);
        Camera cam = Camera.main;
        // The orthographic size is half the view's height; multiplying it by 1080/1920 gives half
        // the width of a portrait view. Every voter must lie within that distance of the camera's
        // x.
        float halfWidth = cam.orthographicSize * 1080f / 1920f;
        Assert.All(voters, v => Assert.True(Mathf.Abs(v.transform.position.x - cam.transform.position.x) < halfWidth));
        Assert.False(LevelTimer.instance.stopped);
        // The regex accepts only 0:02 to 0:09, which shows the timer is running after the waits.
        Assert.Matches("Text Timer: 0:0[2-9]", level);
    }

    [Fact]
    public void Job04_FencesFormDistrictsAndEraseAgain()
    {
        // a map the other party wins pops up WrongTeamWon, once (on a level where blue can win)
        Progress(1, 1, 50);
        List<Voter[]> lost = null;
        // The loop restarts the game with a new seed until the voters can be split into 3-vote
        // districts where blue wins at least two. With 3 votes, a district needs 2 blue votes: 2*2
        // = 4 > 3.
        for (int seed = 1; lost == null; seed++)
        {
            Run("wait 1\nclick Play", null, seed);
            WaitForLevel();
            lost = Split(Object.FindObjectsOfType<Voter>().ToList(), 3, ds => ds.Count(d => Winner(d) == GameController.Party.Blue) >= 2);
        }
        // Fencing that split hands the map to the other party, so the enemy score reads 2/3 and
        // there is no election button.
        string lostScreen = LastScreen(Type(Fences(lost) + "\nwait 1\nscreen"));
        Assert.Contains("Text EnemyScore: 2/3", lostScreen);
        Assert.DoesNotContain("Button CallElection", lostScreen);
        Assert.True(PopupBox.instance.active);
        // The regex accepts either of two wordings for the popup line.
        Assert.Matches("hands the win to us|wins it for the other side", PopupLine());
        string fence = Tap(Object.FindObjectsOfType<LineSegment>().First(l => l.active).transform.position);
        // After the popup is closed, the same fence is tapped twice, so the map leaves the losing
        // split and reaches it again; the popup must stay closed, because it is shown only once.
        Type("click Ok\nclick Ok\nwait 1\n" + fence + "\n" + fence + "\nwait 1");
        Assert.False(PopupBox.instance.active);

        // a drag that starts on a fence erases every fence it passes
        IEnumerable<Vector3> drawn = Object.FindObjectsOfType<LineSegment>().Where(l => l.active).Select(l => l.transform.position);
        // The drag passes through every active fence's position and starts on one of them, so it
        // erases each fence it crosses and both scores drop to 0/3.
        string erased = LastScreen(Type(Drag(drawn) + "\nwait 1\nscreen"));
        Assert.Contains("Text PlayerScore: 0/3", erased);
        Assert.Contains("Text EnemyScore: 0/3", erased);
        Assert.DoesNotContain(Object.FindObjectsOfType<LineSegment>(), l => l.active);

        // Drawing the designed districts gives the player 2 of 3 districts, which brings up the
        // election button and stops the timer.
        string formed = LastScreen(Type(Fences(Designed()) + "\nwait 1\nscreen"));
        Assert.Contains("Text PlayerScore: 2/3", formed);
        Assert.Contains("Text EnemyScore: 1/3", formed);
        Assert.Contains("Button CallElection", formed);
        Assert.All(Object.FindObjectsOfType<LineSegment>().Where(l => l.active), l => Assert.True(l.completedVerSprite.activeSelf));
        Assert.True(LevelTimer.instance.stopped);
        // Each voter's myElectorateParty must match the Winner rule applied to its whole district.
        Assert.All(Designed(), d => Assert.All(d, v => Assert.Equal(Winner(d), v.myElectorateParty)));
    }

    [Fact]
    public void Job05_CallingTheElectionWinsMedalsFundsAndTheNextLevel()
    {
        PlayLevelOne();
        // Level 1 is won with gold (Medal3). The saved numbers follow from Progress(1, 1, 50):
        // Stars goes from 1 to 4, and EXP goes from 50 to 250 with the $200 earned.
        string won = LastScreen(CallAndWin());
        Assert.Contains("Text LevelComplete: Election won!", won);
        Assert.Contains("Image Medal3: gold", won);
        Assert.Contains("Text FundsEarned: Funds Earned: $ 200", won);
        Assert.Contains("Text MedalMultiplier: Medal Multiplier: x2", won);
        Assert.Contains("Text MedalsCounter: x 4", won);
        Assert.Contains("Text FundsCounter: $ 250", won);
        Assert.Contains("Text NextMedalsNeeded: x 0", won);
        Assert.Contains("Text NextFundsNeeded: x 50", won);
        Assert.Contains("Button Next\n", won);
        Assert.Equal(3, PlayerPrefs.GetInt("LC_1"));
        Assert.Equal(4, PlayerPrefs.GetInt("Stars"));
        Assert.Equal(250, PlayerPrefs.GetInt("EXP"));
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        // The best time saved for level 1 equals the timer's last time.
        Assert.Equal(LevelTimer.instance.GetLastTime(), PlayerPrefs.GetInt("Time_1"));

        // Next goes straight to the grid for level 2, without passing through the level select
        // card.
        Type("click Next\nwait 3");
        Assert.Equal("RandomisedGrid", SceneName);
        Assert.Equal(2, RandomGrid.instance.levelIndex);
        Assert.Equal(5, RandomGrid.instance.electorateCount);
    }

    [Fact]
    public void Job06_DoubleFundsReplayAndBackToMain()
    {
        PlayLevelOne();
        // The DoubleFunds click comes 1.5 seconds after the popups close, while the counting is
        // still running, so the button is not active yet; the wait 8 lets the counting finish.
        Assert.Contains("No active object DoubleFunds", Type("click CallElection\nwait 1\nclick Ok\nclick Ok\nwait 1.5\nclick DoubleFunds\nwait 8"));
        // A skipped ad brings up a popup and leaves EXP at 250; the dim BlackScreen stays after
        // that popup is closed.
        Advertisement.nextResult = ShowResult.Skipped;
        Type("click DoubleFunds\nwait 2");
        Assert.Contains("funds stay as they are", PopupLine());
        Assert.Equal(250, PlayerPrefs.GetInt("EXP"));
        Assert.Contains("Image BlackScreen: dim", LastScreen(Type("click Ok\nclick Ok\nwait 1\nscreen")));

        Advertisement.nextResult = ShowResult.Finished;
        string doubled = LastScreen(Type("click DoubleFunds\nwait 8\nscreen"));
        // A finished ad doubles the $200 earned: the screen shows $400, and EXP goes from 250 to
        // 450. The button is then hidden.
        Assert.Equal(450, PlayerPrefs.GetInt("EXP"));
        Assert.Contains("Text FundsEarned: Funds Earned: $ 400", doubled);
        Assert.DoesNotContain("Button DoubleFunds", doubled);

        // Replay rebuilds the same level with scores reset to 0/3; after a second win, Main
        // returns to the level 1 card.
        Type("click Replay\nwait 1");
        WaitForLevel();
        Assert.Equal(1, RandomGrid.instance.levelIndex);
        Assert.Contains("Text PlayerScore: 0/3", LastScreen(Type("screen")));
        Type(Fences(Designed()) + "\nwait 1");
        CallAndWin();
        string menu = LastScreen(Type("click Main\nwait 3\nscreen"));
        Assert.Equal("LevelSelect", SceneName);
        Assert.Contains("Text StateName: Meadow Vale", menu);
    }

    [Fact]
    public void Job07_HintShowsADistrictAfterTheSpyAndTheAd()
    {
        Progress(1, 1, 50);
        Run("wait 1\nclick Play");
        WaitForLevel();
        List<Voter[]> districts = Designed();

        // Hint first opens the spy popup offering an ad; the hint appears only after the ad is
        // watched.
        string asked = LastScreen(Type("click Hint\nwait 1\nscreen"));
        Assert.Contains("Image Spy: spy", asked);
        Assert.Contains("Button WatchAd", asked);
        string shown = Type("click WatchAd\nclick WatchAd\nwait 2");
        Assert.Contains("Ad shown", shown);
        HashSet<LineSegment> hinted = Hinted();
        // The hinted lines must be exactly the border of the first designed district.
        Assert.True(hinted.SetEquals(Border(districts[0])));

        // With the ad skipped, a popup explains this and the set of hinted lines stays the same.
        Advertisement.nextResult = ShowResult.Skipped;
        Type("click Hint\nwait 1\nclick WatchAd\nclick WatchAd\nwait 2");
        Assert.Contains("skipped the ad", PopupLine());
        Assert.True(Hinted().SetEquals(hinted));
    }

    [Fact]
    public void Job08_InGameMenuPausesMutesSwitchesAndLeaves()
    {
        Progress(1, 1, 50);
        Run("wait 1\nclick Play");
        WaitForLevel();
        // Opening the menu stops the timer; closing it with CloseMenu or the Escape key hides the
        // menu, and closing it restarts the timer.
        Assert.Contains("Text MenuTitle: Menu", LastScreen(Type("click Menu\nwait 1\nscreen")));
        Assert.True(LevelTimer.instance.stopped);
        Type("click CloseMenu\nwait 1");
        Assert.False(MenuBox.instance.gameObject.activeSelf);
        Assert.False(LevelTimer.instance.stopped);
        Type("click Menu\nwait 1\nkey Escape\nwait 1");
        Assert.False(MenuBox.instance.gameObject.activeSelf);

        // One menu visit mutes music and sound effects, switches team and follows the link; the
        // link shows up as an Open URL line in the output.
        string menu = Type("click Menu\nwait 1\nclick MuteMusic\nclick MuteSfx\nclick SwitchTeam\nclick Link\nscreen");
        Assert.Contains("Image MusicBox: ticked", LastScreen(menu));
        Assert.Contains("Image SfxBox: ticked", LastScreen(menu));
        Assert.Equal("muted", AudioMixerSnapshot.current.name);
        Assert.Contains("Open URL: https://example.org/districts", menu);
        Assert.True(TeamManager.instance.switchedToBlue);
        Type("click MenuMain\nwait 2");
        Assert.Equal("LevelSelect", SceneName);

        // A fresh start on the same prefs must bring back the muting, the team switch and the
        // ticked music checkbox.
        Run("wait 1\nclick Play");
        WaitForLevel();
        Assert.True(MusicManager.instance.muted);
        Assert.True(SFXInstancer.instance.muted);
        Assert.True(TeamManager.instance.switchedToBlue);
        Assert.Equal(Assets.ticked, MenuBox.instance.musicMutedCheckbox.sprite);
    }

    [Fact]
    public void Job09_TutorialGuidesToTheTeamPickAndTheWin()
    {
        // Four NextLine clicks and two Ok clicks take the player through the opening tutorial
        // popup.
        string start = Run("wait 2\nscreen\nclick NextLine\nclick NextLine\nclick NextLine\nclick NextLine\nclick Ok\nclick Ok\nwait 1\nscreen");
        Vector3 hand = Object.FindObjectOfType<TutorialHand>().transform.position;
        // The tutorial hand sits on a line that is not drawn yet, which shows where to drag first.
        Assert.Contains(Object.FindObjectsOfType<LineSegment>(), l => !l.active && l.transform.position == hand);
        Assert.DoesNotContain("Button Hint", Screens(start)[1]);
        Assert.DoesNotContain("Text Timer", Screens(start)[1]);

        // The first fence removes the hand; the second fence forms the map. The CallElection
        // clicks then bring up the team pick.
        Type("drag -1 -1.5 -1 0.5\nwait 0.5");
        Assert.Null(Object.FindObjectOfType<TutorialHand>());
        string pick = LastScreen(Type("drag 0 -1.5 0 0.5\nclick CallElection\nwait 1\nclick CallElection\nscreen"));
        Assert.Contains("Button PickRed", pick);
        Assert.Contains("Button PickBlue", pick);

        // Picking red finishes with a bronze medal only, and the saved values match what
        // Progress(1, 1, 50) writes, with SwitchedToBlue at 0.
        string won = LastScreen(Type("click PickRed\nwait 6\nscreen"));
        Assert.Contains("Text LevelComplete: Election won!", won);
        Assert.Contains("Image Medal1: bronze", won);
        Assert.DoesNotContain("Medal2", won);
        Assert.Equal(0, PlayerPrefs.GetInt("SwitchedToBlue"));
        Assert.Equal(1, PlayerPrefs.GetInt("LC_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Stars"));
        Assert.Equal(50, PlayerPrefs.GetInt("EXP"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel"));
    }

    [Fact]
    public void Job10_PlayingBlueTurnsTheWholeGameBlue()
    {
        // This is the same tutorial path as the one above, but it ends with PickBlue.
        Run("wait 2\nclick NextLine\nclick NextLine\nclick NextLine\nclick NextLine\nclick Ok\nclick Ok\nwait 1\n"
            + "drag -1 -1.5 -1 0.5\ndrag 0 -1.5 0 0.5\nclick CallElection\nwait 1\nclick PickBlue\nwait 6");
        Assert.Equal(1, PlayerPrefs.GetInt("SwitchedToBlue"));
        // Back on the menu, the blue face replaces the red one.
        string menu = LastScreen(Type("click Main\nwait 3\nscreen"));
        Assert.Contains("Image BlueFace: blueManager", menu);
        Assert.DoesNotContain("RedFace", menu);

        Type("click Right\nwait 1\nclick Play");
        WaitForLevel();
        Type(Fences(Designed()) + "\nwait 1");
        // Once the player is blue, a red-party voter with votes is drawn with the B and b sprites,
        // the names Job17 gives to team B frames.
        Voter red = Object.FindObjectsOfType<Voter>().First(v => v.party == GameController.Party.Red && v.myValue > 0);
        Assert.StartsWith("B", red.activeVoterSprite[0].GetComponent<SpriteRenderer>().sprite.name);
        Assert.StartsWith("b", red.grassSprite.sprite.name);
        Color gain = GameObject.Find("PlayerGain").GetComponent<UnityEngine.UI.Text>().color;
        Color blue = GameObject.Find("PlayerGain").GetComponent<ScoreIncreaseMarker>().blueCol;
        // Only red, green and blue are compared, so the text's alpha can differ from blueCol.
        Assert.Equal(new[] { blue.r, blue.g, blue.b }, new[] { gain.r, gain.g, gain.b });
        Type("click CallElection\nwait 1");
        // This checks the exact wording of the poll-closing popup for a blue player.
        Assert.Equal("Polls closed! Let's see how blue did.", PopupLine());
        Assert.Contains("Image BlueBoss: blueManager", LastScreen(Type("screen")));
    }

    [Fact]
    public void Job11_OptionsAndCreditsComeAndGoAndEscapeQuits()
    {
        Progress(1, 1, 50);
        // The command list has five screen commands, but the last one comes after Escape on the
        // plain card, where the game quits, so only four screens are printed.
        string[] s = Screens(Run("wait 1\nclick Options\nwait 0.5\nscreen\nkey Escape\nwait 0.5\nscreen\nclick Credits\nwait 0.5\nscreen\nclick Back\nwait 0.5\nscreen\nkey Escape\nscreen"));
        Assert.Contains("Text OptionsTitle: Custom level", s[0]);
        Assert.DoesNotContain("Button Play\n", s[0]);
        Assert.Contains("Button Play\n", s[1]);
        Assert.DoesNotContain("OptionsTitle", s[1]);
        Assert.Contains("Text CreditsTitle: Credits", s[2]);
        // Substring(17) drops the "Text CreditLine: " prefix, which is 17 characters long.
        string line = s[2].Split('\n').Single(l => l.StartsWith("Text CreditLine: ")).Substring(17);
        // The credit line shown must be one of LevelSelectScene's creditLines, read through
        // reflection.
        string[] lines = (string[])typeof(LevelSelectScene).GetField("creditLines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.Contains(line, lines);
        Assert.Contains("Button Play\n", s[3]);
        Assert.Equal(4, s.Length);
    }

    [Fact]
    public void Job12_TheHeadTalksForTheTeam()
    {
        Progress(1, 1, 50);
        Run("wait 1");
        MainMenuHead head = Tapped();
        Assert.Contains(head.text.text, head.possibleRedTexts);
        Assert.Contains(HeardOverHalfASecond(), c => c.StartsWith("redVoice"));

        // SwitchedToBlue is set before the next Run so that start reads the blue team.
        PlayerPrefs.SetInt("SwitchedToBlue", 1);
        Run("wait 1");
        head = Tapped();
        string blue = LastScreen(Type("screen"));
        Assert.Contains(head.text.text, head.possibleBlueTexts);
        Assert.Contains("Image BlueFace: blueManager", blue);
        Assert.Contains(HeardOverHalfASecond(), c => c.StartsWith("blueVoice"));
    }

    // The head with its line cleared, then tapped: the line it shows comes from the tap.
    MainMenuHead Tapped()
    {
        MainMenuHead head = Object.FindObjectOfType<MainMenuHead>();
        // The line is cleared first, so whatever text the head shows afterwards came from the tap.
        head.text.text = "";
        Type("click Head");
        return head;
    }

    HashSet<string> HeardOverHalfASecond()
    {
        HashSet<string> heard = new HashSet<string>();
        // The test samples 15 times, 0.03 seconds apart, for 0.45 seconds in all, and collects the
        // clips playing at each sample; a clip that starts and ends between two samples is missed.
        for (int i = 0; i < 15; i++)
        {
            Type("wait 0.03");
            heard.UnionWith(Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name));
        }
        return heard;
    }

    [Fact]
    public void Job13_CustomLevelPlaysTheChosenValues()
    {
        Progress(1, 1, 50);
        // One click on each More button and two on SparseMore give district size 4, five
        // districts, total mode and chanceOfTriple 0.1, so the voters hold 4 × 5 = 20 votes.
        string chosen = LastScreen(Run("wait 1\nclick Options\nwait 0.5\nclick SizeMore\nclick CountMore\nclick TotalMore\nclick SparseMore\nclick SparseMore\nscreen\nclick PlayCustom"));
        Assert.Contains("Text SizeValue: District size 4", chosen);
        Assert.Contains("Text CountValue: 5 districts", chosen);
        Assert.Contains("Text TotalValue: Win every district", chosen);
        Assert.Contains("Text SparseValue: Big houses and gaps", chosen);
        WaitForLevel();
        RandomGrid grid = RandomGrid.instance;
        Assert.Equal(4, grid.electorateSize);
        Assert.Equal(5, grid.electorateCount);
        Assert.True(grid.totalMode);
        Assert.Equal(0.1f, grid.chanceOfTriple);
        Assert.Equal(20, Object.FindObjectsOfType<Voter>().Sum(v => v.myValue));
        Assert.Contains("Text DistrictSize: x4", LastScreen(Type("screen")));
    }

    [Fact]
    public void Job14_ColourBlindModeTintsVotersAndIsRemembered()
    {
        Progress(1, 1, 50);
        Run("wait 1\nclick Play");
        WaitForLevel();
        // Ticking colour blind mode saves CBMode = 1, turns the label the ticked colour and tints
        // the voters.
        Assert.Contains("Image ColourBlindBox: ticked", LastScreen(Type("click Menu\nwait 1\nclick ColourBlind\nscreen")));
        Assert.Equal(1, PlayerPrefs.GetInt("CBMode"));
        Assert.Equal(MenuBox.instance.tickedTextCol, MenuBox.instance.cBlindText.color);
        AssertTinted();

        // A second start reads CBMode, so the checkbox is ticked again and the tint comes back.
        Run("wait 1\nclick Play");
        WaitForLevel();
        Assert.Equal(Assets.ticked, MenuBox.instance.colBLindCheckbox.sprite);
        AssertTinted();
    }

    static void AssertTinted()
    {
        ColourBlindManager cb = ColourBlindManager.instance;
        // Voters with no votes are skipped; every other voter must carry its party's tint on its
        // first sprite.
        foreach (Voter v in Object.FindObjectsOfType<Voter>().Where(v => v.myValue > 0))
        {
            Color tint = v.party == GameController.Party.Red ? cb.redTint : cb.blueTint;
            Assert.Equal(tint, v.activeVoterSprite[0].GetComponent<SpriteRenderer>().color);
        }
    }

    [Fact]
    public void Job15_PopupsTypeOutStepThroughLinesAndEscape()
    {
        // At 1.6 seconds the first line is only partly typed. NextLine first completes it, then
        // moves to the Drag line; two more clicks reach the last line, which offers Ok instead of
        // NextLine.
        string[] s = Screens(Run("wait 1.6\nscreen\nclick NextLine\nscreen\nclick NextLine\nwait 0.2\nscreen\nclick NextLine\nclick NextLine\nwait 0.2\nscreen"));
        string full = "Welcome aboard, campaign manager! This little town needs three districts of three votes each.";
        Assert.Contains("Text PopupText: Welcome", s[0]);
        Assert.DoesNotContain(full, s[0]);
        Assert.Contains("Text PopupText: " + full, s[1]);
        Assert.Contains("Text PopupText: Drag", s[2]);
        Assert.Contains("Text PopupText: Win two", s[3]);
        Assert.Contains("Button Ok", s[3]);
        Assert.DoesNotContain("Button NextLine", s[3]);
        Type("click Ok\nclick Ok\nwait 1");
        Assert.False(PopupBox.instance.active);

        // Progress is set after the tutorial run, so the next Run opens level 1 instead.
        Progress(1, 1, 50);
        Run("wait 1\nclick Play");
        WaitForLevel();
        string spy = LastScreen(Type("click Hint\nwait 1\nscreen"));
        Assert.Contains("Image Spy: spy", spy);
        Assert.Contains("Button Cancel", spy);
        Assert.Contains("Button WatchAd", spy);
        // Escape closes the spy popup without any ad being shown in the four seconds that follow.
        Assert.DoesNotContain("Ad shown", Type("key Escape\nwait 4"));
        Assert.False(PopupBox.instance.active);
    }

    [Fact]
    public void Job16_PrototypeMapsOpenTheirBoard()
    {
        PlayerPrefs.SetInt("lastLevelSelected", 0);
        // Run is passed MainMenu, so the game opens the prototype map screen. Its three icons sit
        // at x 0, 8 and 16, and one Right click moves the camera to x 8.
        string maps = LastScreen(Run("wait 1\nscreen\nclick Right\nwait 1", "MainMenu"));
        Assert.Equal(3, Object.FindObjectsOfType<MenuLevelIcon>().Length);
        Assert.Equal(new[] { 0f, 8f, 16f }, Object.FindObjectsOfType<MenuLevelIcon>().Select(m => m.transform.position.x).OrderBy(x => x));
        Assert.Contains("   0.0      o   o   o\n", maps);
        Assert.Equal(8.0, Camera.main.transform.position.x, 3);

        Type("click Left\nwait 1\nclick Select\nwait 3");
        Assert.Equal("Test", SceneName);
        Voter[] voters = Object.FindObjectsOfType<Voter>();
        // The board for the first map has nine voters in three districts of three, and blue holds
        // at least 2 of the 3 voters in two of those districts.
        Assert.Equal(9, voters.Length);
        IEnumerable<IGrouping<Grid.Electorate, Voter>> districts = voters.GroupBy(v => v.myElectorate);
        Assert.Equal(3, districts.Count());
        Assert.All(districts, d => Assert.Equal(3, d.Count()));
        Assert.Equal(2, districts.Count(d => d.Count(v => v.party == GameController.Party.Blue) >= 2));
        Type("click StartGame\nwait 1");
        Assert.Equal("RandomisedGrid", SceneName);

        // EndGame on a map's board leads back to the level select scene.
        Run("click Select\nwait 3\nclick EndGame\nwait 1", "MainMenu");
        Assert.Equal("LevelSelect", SceneName);
    }

    [Fact]
    public void Job17_VoterFramesComeFromResources()
    {
        string screen = LastScreen(Run("wait 2\nscreen"));
        SpriteManager sm = SpriteManager.instance;
        foreach (SpriteManager.Mood mood in new[] { sm.sad, sm.happy, sm.neutral, sm.attention, sm.wavingLeft, sm.wavingRight })
        {
            SpriteManager.AnimationData anim = mood.animsInThisMood[0];
            // Each mood's first animation must use frames named R or B, then the animation name,
            // then 0 and 1, for team A and team B.
            Assert.Equal(new[] { "R" + anim.animName + "0", "R" + anim.animName + "1" }, anim.teamA.Select(f => f.name));
            Assert.Equal(new[] { "B" + anim.animName + "0", "B" + anim.animName + "1" }, anim.teamB.Select(f => f.name));
        }
        Assert.Contains("# R . B . R #", screen);
    }
}

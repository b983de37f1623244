// Tests of the rules the jobs rest on, one class for each part of the game. They run the game and
// call the component, or build the few objects they need.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// Level 1 ready to play or won (with the progress a test seeded, else just after the tutorial),
// and dialogue entries for building stores.
public abstract class RuleTest : GameTest
{
    protected void LevelOne()
    {
        // HasKey is checked rather than a value, so a test that seeded PlayerLevel as 0 still
        // keeps its own progress.
        if (!PlayerPrefs.HasKey("PlayerLevel"))
        {
            Progress(1, 1, 50);
        }
        Run("wait 1\nclick Play");
        WaitForLevel();
    }

    protected string WinLevelOne()
    {
        LevelOne();
        // The fences must be in place before CallElection is clicked. The two Ok clicks dismiss
        // the election popups, and the 8-second wait gives the victory screen time to appear
        // before the last screen text is returned for the win tests to search.
        return LastScreen(Type(Fences(Designed()) + "\nwait 1\nclick CallElection\nwait 1\nclick Ok\nclick Ok\nwait 8\nscreen"));
    }

    /// <summary>
    /// Builds a single dialogue entry holding one red line set and one blue line set, so the
    /// dialogue and popup tests can feed GetDia and PopUp without the game's own store.
    /// </summary>
    protected static DialougeStorage.Dia Entry(string code, string[] red, string[] blue = null)
    {
        DialougeStorage.Dia d = new DialougeStorage.Dia();
        d.code = code;
        d.dialougeRed = new List<DialougeStorage.DiArray> { new DialougeStorage.DiArray { dia = red } };
        // With no blue lines given, the red lines are reused, so the entry still has text after a
        // team switch.
        d.dialougeBlue = new List<DialougeStorage.DiArray> { new DialougeStorage.DiArray { dia = blue ?? red } };
        return d;
    }
}

public class DistrictRules : RuleTest
{
    [Fact]
    public void ARegionCountsOnlyAtTheDistrictSizeAndGoesToTheMajorityOfVotes()
    {
        // The four NextLine clicks and two Oks get past the opening dialogue. The drag from (-1,
        // -1.5) to (-1, 0.5) then draws one region down the left column.
        Run("wait 2\nclick NextLine\nclick NextLine\nclick NextLine\nclick NextLine\nclick Ok\nclick Ok\nwait 1\ndrag -1 -1.5 -1 0.5\nwait 0.5");
        UiController ui = UiController.instance;
        Assert.Equal("1/3", ui.playerScoreText.text);   // the left column R, R, B; the other six votes form no district
        Assert.Equal("0/3", ui.enemyScoreText.text);

        // Sorted by descending yGridPos, so column[0] is the voter with the highest yGridPos and
        // column[2] the lowest.
        Voter[] column = Object.FindObjectsOfType<Voter>().Where(v => v.xGridPos == 0).OrderByDescending(v => v.yGridPos).ToArray();
        column[2].SetMyValue(2);                         // the blue home holds two votes: four in the column
        // The votes were changed directly on the voters, so the electorates are recounted here
        // before the score texts are read.
        RandomGrid.instance.CalculateElectorates();
        // The column now holds R, R, B, B, which is four votes against a district size of three,
        // so neither side scores. A region must match the size exactly, not merely reach it.
        Assert.Equal("0/3", ui.playerScoreText.text);
        Assert.Equal("0/3", ui.enemyScoreText.text);

        column[0].SetMyValue(0);                         // three votes again, two of them blue
        RandomGrid.instance.CalculateElectorates();
        Assert.Equal("0/3", ui.playerScoreText.text);
        // With column[0] set to 0, the column holds three votes again, one red and two blue, so
        // the majority gives the enemy the region.
        Assert.Equal("1/3", ui.enemyScoreText.text);
    }

    [Fact]
    public void TheDesignedDistrictsWinEveryGeneratedLevel()
    {
        List<int> lost = new List<int>();
        // Levels 1 to 5 are each played with enough progress to open them. Losing levels are
        // collected rather than asserted one at a time, so a single run reports every level that
        // fails.
        for (int level = 1; level < 6; level++)
        {
            Progress(level, 20, 5000);
            Run("wait 1\nclick Play");
            WaitForLevel();
            Type(Fences(Designed()) + "\nwait 1");
            // An inactive CallElection button after the designed fences are drawn is counted as a
            // level those districts do not win.
            if (!CallElectionButton.instance.theButt.activeSelf)
            {
                lost.Add(level);
            }
        }
        Assert.Empty(lost);
    }
}

public class WinRules : RuleTest
{
    [Fact]
    public void TheTimerKeepsGoldUpToItsTimeThenSilverThenNeither()
    {
        EmptyWorld();
        LevelTimer timer = new GameObject("LevelTimer").AddComponent<LevelTimer>();
        timer.text = new GameObject("Timer").AddComponent<Text>();
        timer.goldStandard = 2;
        timer.silverStandard = 4;
        timer.StartTime();
        Frames(75);
        Assert.True(timer.gotGold);
        Frames(30);
        Assert.False(timer.gotGold);
        Assert.True(timer.gotSilver);
        Frames(60);
        Assert.False(timer.gotSilver);
        Assert.Equal("0:05", timer.text.text);
        // After StopTime the clock holds: sixty more frames leave GetLastTime at the five seconds
        // the text showed.
        timer.StopTime();
        Frames(60);
        Assert.Equal(5, timer.GetLastTime());
    }

    /// <summary>
    /// Steps the engine n frames, so the timer's per-frame update runs n times.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void ASilverWinKeepsTheBestTimeAndAddsOnlyTheNewMedal()
    {
        Progress(1, 2, 50);
        PlayerPrefs.SetInt("LC_1", 1);
        PlayerPrefs.SetInt("Time_1", 0);
        LevelOne();
        // The 21-second wait before drawing makes this a silver finish, not gold, while level 1
        // already holds one medal from the seeded LC_1.
        string won = LastScreen(Type("wait 21\n" + Fences(Designed()) + "\nwait 1\nclick CallElection\nwait 1\nclick Ok\nclick Ok\nwait 8\nscreen"));
        Assert.Equal(2, PlayerPrefs.GetInt("LC_1"));
        // Stars rises from the seeded 2 to 3: only the medal the level did not already hold is
        // added.
        Assert.Equal(3, PlayerPrefs.GetInt("Stars"));
        // The seeded best time of 0 is not beaten by the new run, so it stays 0 and no NewBest
        // appears on the screen.
        Assert.Equal(0, PlayerPrefs.GetInt("Time_1"));
        Assert.Equal(50 + 150, PlayerPrefs.GetInt("EXP"));
        Assert.Contains("Image Medal2: silver", won);
        Assert.Contains("Image Medal3: noMedal", won);
        Assert.Contains("Text BestTime: Best Time: 0:00", won);
        Assert.DoesNotContain("NewBest", won);
        Assert.Contains("Text MedalsCounter: x 3", won);
    }

    [Fact]
    public void NextStaysOnTheVictoryScreenOfALevelBeforeTheLast()
    {
        Progress(5, 20, 5000);
        PlayerPrefs.SetInt("lastLevelSelected", 1);
        string won = WinLevelOne();
        Assert.Contains("Text LevelComplete: Election won!", won);
        // The trailing newline makes the check match a button named exactly Next, not one whose
        // name only starts with it.
        Assert.Contains("Button Next\n", won);
        Assert.DoesNotContain("Text FinalLevel", won);
    }
}

public class ProgressRules : RuleTest
{
    [Fact]
    public void LevelsUnlockInOrderOnceFundsAndMedalsBothReach()
    {
        EmptyWorld();
        LevelLoader loader = new GameObject("Managers").AddComponent<LevelLoader>();
        loader.levelData = GameData.Levels();
        Assert.Equal(2, UnlockedWith(loader, 5000, 2));     // level 3 needs 3 medals
        Assert.Equal(1, UnlockedWith(loader, 100, 10));     // level 2 needs $150
        Assert.Equal(5, UnlockedWith(loader, 5000, 10));
        Assert.Equal(4, UnlockedWith(loader, 0, 0, 4));     // never locked again
    }

    /// <summary>
    /// All three prefs are written before each unlock, so one case's PlayerLevel, funds or medals
    /// never carry into the next. The result is the PlayerLevel that DoLevelUnlock leaves.
    /// </summary>
    static int UnlockedWith(LevelLoader loader, int exp, int medals, int level = 0)
    {
        PlayerPrefs.SetInt("PlayerLevel", level);
        PlayerPrefs.SetInt("EXP", exp);
        PlayerPrefs.SetInt("Stars", medals);
        loader.DoLevelUnlock();
        return PlayerPrefs.GetInt("PlayerLevel");
    }

    [Fact]
    public void TimesAndFundsReadShort()
    {
        EmptyWorld();
        LevelLoader loader = new GameObject("Managers").AddComponent<LevelLoader>();
        Assert.Equal("0:00", loader.SecondsToTextTime(0));
        Assert.Equal("0:09", loader.SecondsToTextTime(9));
        // Minutes, then seconds padded to two digits: 65 seconds is 1 minute and 5 seconds, shown
        // as 1:05.
        Assert.Equal("1:05", loader.SecondsToTextTime(65));
        Assert.Equal("10:00", loader.SecondsToTextTime(600));
        Assert.Equal("999", loader.FundsToDisplay(999));
        Assert.Equal("1,000", loader.FundsToDisplay(1000));
        Assert.Equal("999,999", loader.FundsToDisplay(999999));
        // From a million up, funds show in thousands with the remainder dropped, not rounded:
        // 1,234,567 becomes 1,234K. From a billion up they show in millions.
        Assert.Equal("1,234K", loader.FundsToDisplay(1234567));
        Assert.Equal("1,234M", loader.FundsToDisplay(1234567890));
        // A value this close to the int maximum shows as text instead of a number.
        Assert.Equal("WE'VE LOST COUNT!!!", loader.FundsToDisplay(2147000000));
    }
}

public class HintRules : RuleTest
{
    void Hint()
    {
        // Opens the hint, accepts the ad offer and waits for the hinted border to be drawn.
        Type("click Hint\nwait 1\nclick WatchAd\nclick WatchAd\nwait 2");
    }

    [Fact]
    public void EachHintShowsTheNextDistrictNeitherFormedNorHintedBefore()
    {
        LevelOne();
        List<Voter[]> districts = Designed();
        // The returned index is the district already formed by hand. The other two indices are
        // kept in order in rest.
        int formed = FormOneDistrict();
        List<int> rest = Enumerable.Range(0, 3).Where(i => i != formed).ToList();

        Hint();
        Assert.True(Hinted().SetEquals(Border(districts[rest[0]])));
        Hint();
        Assert.True(Hinted().SetEquals(Border(districts[rest[0]]).Concat(Border(districts[rest[1]]))));
        // The third hint adds nothing, since by then every district is either formed or already
        // hinted.
        Hint();
        Assert.True(Hinted().SetEquals(Border(districts[rest[0]]).Concat(Border(districts[rest[1]]))));
    }

    [Fact]
    public void WithoutAdsThreeHintsAreFreeThenNone()
    {
        LevelOne();
        Advertisement.available = false;
        // With ads unavailable, each of the first three hints is given free with an "on the house"
        // popup, and FreeAds counts them.
        for (int i = 0; i < 3; i++)
        {
            Type("click Hint\nwait 1\nclick WatchAd\nclick WatchAd\nwait 4");
            Assert.Contains("on the house", PopupLine());
            Type("click Ok\nclick Ok\nwait 1");
        }
        Assert.Equal(3, PlayerPrefs.GetInt("FreeAds"));
        // Three free hints on a level where nothing is formed show the borders of all three
        // designed districts.
        Assert.True(Hinted().SetEquals(Designed().SelectMany(d => Border(d))));

        Type("click Hint\nwait 1\nclick WatchAd\nclick WatchAd\nwait 4");
        Assert.Contains("no free hints left", PopupLine());
    }
}

public class DialogueRules : RuleTest
{
    [Fact]
    public void TheLastEntryOfACodeSpeaksForTheTeamWithTheNameFilledIn()
    {
        EmptyWorld();
        TeamManager team = new GameObject("TeamManager").AddComponent<TeamManager>();
        DialougeStorage store = new GameObject("Dialogue").AddComponent<DialougeStorage>();
        store.allDialouge = new[]
        {
            Entry("Hi", new[] { "First" }, new[] { "Blue first" }),
            Entry("Hi", new[] { "SPYHello [x], [x]!", "Bye [x]" }, new[] { "ENEMYBlue [x]" }),
        };

        // Both entries share the code Hi, and the later one is used. Its SPY prefix is stripped
        // into the manager type, and each [x] is replaced by the name given.
        DialougeStorage.CompiledDia d = store.GetDia("Hi", "Sam");
        Assert.Equal(new[] { "Hello Sam, Sam!", "Bye Sam" }, d.text.dia);
        Assert.Equal(CampaignManagerManagerManager.ManagerType.spy, d.managerType);
        // Filling in the name leaves the stored line untouched, so the same entry can be filled
        // again with another name.
        Assert.Equal("SPYHello [x], [x]!", store.allDialouge[1].dialougeRed[0].dia[0]);

        team.SwitchTeam();
        // After the team switch the blue lines are used. No name is passed, so [x] stays as
        // written.
        d = store.GetDia("Hi");
        Assert.Equal(new[] { "Blue [x]" }, d.text.dia);
        Assert.Equal(CampaignManagerManagerManager.ManagerType.enemy, d.managerType);

        // An unknown code falls back to the first entry, for the current team, and prints an
        // error. That line carries no prefix, so the manager type is myTeam.
        d = store.GetDia("Missing");
        Assert.Equal(new[] { "Blue first" }, d.text.dia);
        Assert.Equal(CampaignManagerManagerManager.ManagerType.myTeam, d.managerType);
        Assert.Contains("Error: No code for Missing", Printed);
    }
}

public class PopupRules : RuleTest
{
    /// <summary>
    /// Nullable, so a test can tell a callback that never ran from one that answered false.
    /// </summary>
    bool? answer;

    void Ready()
    {
        LevelOne();
        DialougeStorage store = DialougeStorage.instance;
        // Two entries are added to the loaded store: Two has two short lines, Long has a single
        // line of 300 characters.
        store.allDialouge = store.allDialouge.Concat(new[] { Entry("Two", new[] { "One.", "Two." }), Entry("Long", new[] { new string('a', 300) }) }).ToArray();
    }

    void Open(bool justOk, bool watchAd, float timeout = -1f)
    {
        answer = null;
        // The default timeout of -1 is passed through unless a test gives one.
        PopupBox.instance.PopUp(justOk ? "Long" : "Two", b => answer = b, CampaignManagerManagerManager.ManagerType.myTeam, justOk, watchAd, "OnScreen", timeout);
        Type("wait 1");
    }

    static string Buttons()
    {
        PopupBox p = PopupBox.instance;
        // Active buttons are listed in the fixed order justOk, ok, cancel, next, watchAd by object
        // name. That is why the okButt shows as Accept and the justOkButt as Ok in the expected
        // strings.
        return string.Join(" ", new[] { p.justOkButt, p.okButt, p.cancelButt, p.nextButt, p.watchAdButt }.Where(b => b.activeInHierarchy).Select(b => b.name));
    }

    [Fact]
    public void TheButtonsFollowTheLinesAndTheKindOfPopup()
    {
        Ready();
        Open(false, false);
        // Only the first of the two lines is shown, so NextLine is the only choice.
        Assert.Equal("NextLine", Buttons());
        Type("click NextLine\nwait 1");
        Assert.Equal("Accept Cancel", Buttons());
        Type("click Cancel\nwait 1");
        Assert.False(answer);
        Assert.False(PopupBox.instance.active);

        Open(false, true);
        Type("click NextLine\nwait 1");
        // In the ad variant, WatchAd takes the place of Accept on the last line, and choosing it
        // answers true.
        Assert.Equal("Cancel WatchAd", Buttons());
        Type("click WatchAd\nwait 1");
        Assert.True(answer);

        Open(true, false);
        // A justOk popup of one long line shows Ok alone, with no NextLine.
        Assert.Equal("Ok", Buttons());
    }

    [Fact]
    public void ATimeoutClosesThePopup()
    {
        Ready();
        Open(true, false, 7f);
        // The 9-second wait passes the 7-second timeout. The box closes on its own, and the
        // callback receives true.
        Type("wait 9");
        Assert.False(PopupBox.instance.active);
        Assert.True(answer);
    }
}

public class CoinRules : RuleTest
{
    [Fact]
    public void TheCountEndsExactlyOnTheTarget()
    {
        WinLevelOne();
        EndGameCoinCounter.instance.GiveCoins(12345, 1.5f);
        Type("wait 10");
        // After the count has run its 1.5-second span, the text ends exactly on 12345, with no
        // shortfall from stepping.
        Assert.Equal("Funds Earned: <b>$ 12345</b>", EndGameCoinCounter.instance.text.text);
        Assert.Equal("Medal Multiplier: <b>x1.5</b>", EndGameCoinCounter.instance.multText.text);
    }

    [Fact]
    public void WithNoAdTheFundsStayAndThePopupSaysSo()
    {
        WinLevelOne();
        Advertisement.available = false;
        Type("click DoubleFunds\nwait 1");
        Assert.Equal("No ad is ready, so your funds could not be doubled.", PopupLine());
        Type("click Ok\nclick Ok\nwait 1");
        // The win's funds stay as they were because no ad played. The button stays active, so a
        // second click opens the popup again.
        Assert.Equal(250, PlayerPrefs.GetInt("EXP"));
        Assert.True(EndGameCoinCounter.instance.doubleCoinButt.activeSelf);
        Type("click DoubleFunds\nwait 1");
        Assert.True(PopupBox.instance.active);
    }
}

public class CardRules : RuleTest
{
    [Fact]
    public void TheCardShowsTheTutorialsOneMedalAndEachMedalsText()
    {
        Progress(2, 4, 250);
        // Time_0 is seeded, yet the tutorial card still shows no best time. LC_1 and LC_2 give
        // levels 1 and 2 one medal and three medals.
        PlayerPrefs.SetInt("Time_0", 40);
        PlayerPrefs.SetInt("LC_1", 1);
        PlayerPrefs.SetInt("LC_2", 3);
        Run("wait 1");
        LevelCard card = NewLevelSelect.instance.mainCard;

        // The tutorial card shows the bronze medal only, and the other two medal images are
        // hidden.
        card.SetCard(0);
        Assert.Equal(Assets.bronze, card.medalDisplay[0].sprite);
        Assert.False(card.medalDisplay[1].gameObject.activeSelf);
        Assert.False(card.medalDisplay[2].gameObject.activeSelf);
        Assert.Equal("", card.bestTime.text);

        card.SetCard(1);
        Assert.Equal("Finished", card.bronzeText.text);
        Assert.Equal(Assets.noMedal, card.medalDisplay[1].sprite);
        // A medal not yet earned shows as a goal, "Finish in", while an earned one reads "Finished
        // in", as the gold text on card 2 does.
        Assert.Equal("Finish in <b>0:45</b>", card.silverText.text);

        card.SetCard(2);
        Assert.Equal(Assets.gold, card.medalDisplay[2].sprite);
        Assert.Equal("Finished in <b>0:30</b>", card.goldText.text);
    }
}

public class SelectorRules : RuleTest
{
    static CustomLevelData Selector(int defaultVal)
    {
        // Builds a selector with three entries named a, b and c, holding the values 1, 2 and 3.
        CustomLevelData data = new GameObject("Selector").AddComponent<CustomLevelData>();
        data.text = new GameObject("Value").AddComponent<Text>();
        data.defaultVal = defaultVal;
        data.levelData = new CustomLevelData.LevelData[3];
        for (int i = 0; i < 3; i++)
        {
            data.levelData[i].dataName = "abc"[i].ToString();
            data.levelData[i].val = new[] { i + 1f };
        }
        return data;
    }

    [Fact]
    public void StepsStayWithinTheEntries()
    {
        EmptyWorld();
        CustomLevelData data = Selector(1);
        CustomLevelData high = Selector(7);
        // The frame runs the selectors' start-up, which picks the default entry: index 1 is b, and
        // a default of 7 is held to the last entry, c.
        Engine.Frame();
        Assert.Equal("b", data.text.text);
        Assert.Equal("c", high.text.text);
        // Steps are clamped to the entries: +5 from b stops at c, and -9 from c stops at a.
        data.ChangeVal(5);
        Assert.Equal("c", data.text.text);
        data.ChangeVal(-9);
        Assert.Equal("a", data.text.text);
        Assert.Equal(new[] { 1f }, data.GetVal());
        data.ChangeVal(1);
        Assert.Equal(new[] { 2f }, data.GetVal());
    }
}

public class BorderRules : RuleTest
{
    static LineSegment Point(float x, float y)
    {
        LineSegment ls = new GameObject("Point").AddComponent<LineSegment>();
        ls.transform.position = new Vector3(x, y, 0f);
        return ls;
    }

    /// <summary>
    /// Neighbours are added on both points, so a border can be walked from either end.
    /// </summary>
    static void Link(LineSegment a, LineSegment b)
    {
        a.adjacenLines.Add(b);
        b.adjacenLines.Add(a);
    }

    [Fact]
    public void TheBorderIsOneClosedLoopThroughNeighbours()
    {
        EmptyWorld();
        LineSegment a = Point(0, 0), b = Point(1, 0), c = Point(1, 1), d = Point(0, 1);
        Link(a, b);
        Link(b, c);
        Link(c, d);
        Link(d, a);
        ElectorateLines lines = new GameObject("Lines").AddComponent<ElectorateLines>();
        lines.myLine = lines.gameObject.AddComponent<LineRenderer>();
        // The points are given out of order. DrawLine must walk the neighbour links to form the
        // loop a, b, c, d, a.
        lines.mainPoints = new[] { a, c, b, d };
        lines.DrawLine();

        Vector3[] loop = ((Vector3[])Field(lines.myLine, "m_Positions")).ToArray();
        // The loop has five positions, because the first point is repeated at the end to close it.
        Assert.Equal(5, loop.Length);
        Assert.Equal(loop[0], loop[4]);
        Assert.Equal(4, loop.Take(4).Distinct().Count());
        // Every step is a side of the unit square, length 1, never a diagonal of about 1.414.
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(1.0, Vector3.Distance(loop[i], loop[i + 1]), 3));

        // a point not joined to the others leaves the border as it was, and so does a single point
        lines.mainPoints = new[] { a, b, Point(5, 5) };
        lines.DrawLine();
        lines.mainPoints = new[] { a };
        lines.DrawLine();
        // Both invalid inputs leave the line's positions as the square drew them.
        Assert.Equal(loop, (Vector3[])Field(lines.myLine, "m_Positions"));
    }
}

public class GridRules : RuleTest
{
    /// <summary>
    /// Makes a voter in electorate e at (x, y). When dependentTo is given, the link is recorded on
    /// both sides: in its dependency list and in the voter's iAmDependentTo.
    /// </summary>
    static Voter At(Grid.Electorate e, int x, int y, Voter dependentTo)
    {
        Voter v = new GameObject("Voter").AddComponent<Voter>();
        v.gameObject.AddComponent<MeshRenderer>();
        v.xGridPos = x;
        v.yGridPos = y;
        v.myElectorate = e;
        v.inElectorate = true;
        e.voters.Add(v);
        if (dependentTo != null)
        {
            dependentTo.dependenceyInSetUp.Add(v);
            v.iAmDependentTo = dependentTo;
        }
        return v;
    }

    [Fact]
    public void AVoterTakenByAnotherElectorateTakesTheVotersCutOffWithIt()
    {
        EmptyWorld();
        Grid.Electorate e = new Grid.Electorate { voters = new List<Voter>() };
        Voter root = At(e, 0, 0, null);
        Voter taken = At(e, 1, 0, root);
        Voter next = At(e, 2, 0, taken);
        Voter last = At(e, 2, 1, next);    // beside next alone: cut off from the root with it
        // Clearing the taken voter also removes every voter that hangs on it in the chain, taken,
        // next and last, leaving only root in e.
        taken.SetupClearDependencies(true);
        Assert.Equal(new[] { root }, e.voters);
        Assert.Empty(last.dependenceyInSetUp);

        // a taken root keeps its first voter; a voter beside no one else but the root goes with it
        e = new Grid.Electorate { voters = new List<Voter>() };
        root = At(e, 1, 1, null);
        Voter first = At(e, 1, 0, root);
        Voter side = At(e, 0, 1, root);
        // When the root is taken, first stays in e and side is removed, with its dependency link
        // cleared.
        root.SetupClearDependencies(true);
        Assert.Equal(new[] { first }, e.voters);
        Assert.Null(side.iAmDependentTo);
    }
}

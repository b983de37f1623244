/*
 * Builds a board of voters on a grid and keeps its electorates scored. The grid comes either from
 * a premade texture or from growing electorates cell by cell in a coroutine that spreads its work
 * over frames. EndSetup then walls off the occupied cells, creates a line segment between every
 * pair of adjacent voters and sizes the orthographic cameras to fit. CalculateElectorates regroups
 * voters into electorates by joining neighbours whose shared segment is not active, scores each
 * complete electorate for red or blue, and updates the score markers, particles and election
 * button. The voters, horLs and vertLs grids are shared by all methods, so PremadeSetup or Setup
 * must allocate them before EndSetup, CalculateElectorates or the hint methods run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class RandomGrid : MonoBehaviour
{
    /// <summary>
    /// Number of electorates Setup generates, and the count the win checks in CalculateElectorates
    /// compare against.
    /// </summary>
    public int electorateCount;
    /// <summary>
    /// Vote total each electorate must reach, counted in voter values rather than cells: a value-3
    /// voter counts three and a value-0 voter takes a cell without adding a vote.
    /// </summary>
    public int electorateSize;
    /// <summary>
    /// Setup reads maxWidth times maxHeight as the minimum number of cells, then overwrites both
    /// fields with the grid size it grows to.
    /// </summary>
    public int maxWidth;
    public int maxHeight;
    /// <summary>
    /// When set, every generated electorate gets a red majority and the election button needs red
    /// to win all of them. Otherwise half of them, rounded up, get a red majority, and red needs
    /// more won electorates than blue.
    /// </summary>
    public bool totalMode;

    /// <summary>
    /// Board cells indexed [x, y]; a null entry means there is no cell at that position.
    /// </summary>
    private Voter[,] voters;

    /// <summary>
    /// vertLs[x, y] is the segment between cells (x, y) and (x + 1, y), and horLs[x, y] is the one
    /// between (x, y) and (x, y + 1). Entries stay null where either cell is empty.
    /// </summary>
    private LineSegment[,] vertLs;
    private LineSegment[,] horLs;
    public Voter voterPrefab;
    public LineSegment lsPrefab;
    public float spacer;
    /// <summary>
    /// Relative weights for rolling a voter value of 2, 3 or 0; a single vote always has weight 1,
    /// so the three are compared against that.
    /// </summary>
    public float chanceOfDouble;
    public float chanceOfTriple;
    public float chanceOfNone;
    /// <summary>
    /// Multipliers applied once for each of the four neighbours already holding the matching value.
    /// For example, four value-0 neighbours at 1.4 multiply the chance of a 0 by 1.4^4, about 3.84.
    /// </summary>
    public float chanceOfDoubleNear = 1.1f;
    public float chanceOfTripleNear = 1.1f;
    public float chanceOfNoneNear = 1.4f;
    /// <summary>
    /// Signed strength of the walk that grows an electorate. Its absolute value plus one is the
    /// number of random neighbour tries per step. Positive values prefer cells farther from the
    /// last placed cell, and negative values prefer nearer ones. Setup clamps it to -5..5.
    /// </summary>
    public int lengthener;
    /// <summary>
    /// Multiplier applied to lengthener before each electorate. For example, -1 turns 3 into -3 and
    /// back, alternating stretched and compact electorates.
    /// </summary>
    public float lengthenerAlternator;
    public int levelIndex;
    public Texture map;

    /// <summary>
    /// Copies of the voters array dimensions, used by CalculateElectorates and AddToElectorate for
    /// bounds checks; every reallocation of voters must update them.
    /// </summary>
    int gridWidth = 0;
    int gridHeight = 0;
    public GameObject brickHor;
    public GameObject brickVer;
    public AudioClip regionFormed;
    /// <summary>
    /// Extra vote total that Setup turns red at random after the majority colouring, counted in
    /// voter values.
    /// </summary>
    public int extraReds = 0;
    public Camera[] orthCams;
    public float camSize;
    public Texture2D premadeMap;
    public TutorialHand tutHand;

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other classes reach.
    /// </summary>
    public static RandomGrid instance;

    public ScoreIncreaseMarker playerSIM;
    public ScoreIncreaseMarker enemySIM;
    public RectTransform topPanel;
    public RectTransform bottomPanel;
    public RectTransform rightAnchor;
    public RectTransform leftAnchor;
    public LoadingTextAnim loadingText;
    public bool loadingDone;
    /// <summary>
    /// Frame-time threshold: Setup yields a frame whenever the previous frame's deltaTime exceeded
    /// it. It starts at 0, so any frame yields until the first placement loop sets it to 0.06.
    /// </summary>
    float buildWaitTime;
    float buildWateClock = 0;
    public ElectorateWonParticles redParticles;
    public Transform redParticlesTarget;
    public ElectorateWonParticles blueParticles;
    public Transform blueParticlesTarget;
    public string tutorialText;
    public Text elCountText;
    private bool heightAdded;
    List<Electorate> electorates;
    /// <summary>
    /// Won-electorate counts from the previous CalculateElectorates call. The difference from the
    /// new counts decides sounds, particles and score-marker changes.
    /// </summary>
    int lastBlueScore = 0;
    int lastRedScore = 0;
    /// <summary>
    /// Keeps the WrongTeamWon popup to the first time every electorate is decided without a red
    /// majority.
    /// </summary>
    bool wonForWrongTeamAlready = false;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds the board directly from premadeMap, one cell per pixel, then finishes with the common
    /// EndSetup and starts the tutorial hand on the resulting lines. No voter value is set here, so
    /// voters keep whatever value the prefab gives them.
    /// </summary>
    public void PremadeSetup()
    {
        gridWidth = premadeMap.width;
        gridHeight = premadeMap.height;
        voters = new Voter[gridWidth, gridHeight];
        horLs = new LineSegment[gridWidth, gridHeight];
        vertLs = new LineSegment[gridWidth, gridHeight];
        electorates = new List<Electorate>();
        for(int x = 0; x < gridWidth; x++)
        {
            for(int y= 0;y<gridHeight;y++)
            {
                // Only exact pure red or pure blue pixels become voters; any other colour leaves a
                // null cell that EndSetup walls off. GetPixel requires the texture to be readable.
                if(premadeMap.GetPixel(x,y) == Color.red)
                {
                    Voter v = Instantiate(voterPrefab);
                    // Centres the board on the origin: with a width of 5 and spacer 1, x = 0 lands
                    // at -2.5 and x = 4 at 1.5.
                    v.transform.position = new Vector3((x-voters.GetLength(0)/2f) * (spacer), (y - voters.GetLength(1) / 2f) * spacer, 0);
                    v.SetParty(GameController.Party.Red);
                    voters[x, y] = v;
                }
                else if(premadeMap.GetPixel(x, y) == Color.blue)
                {
                    Voter v = Instantiate(voterPrefab);
                    v.transform.position = new Vector3((x - voters.GetLength(0) / 2f) * (spacer), (y - voters.GetLength(1) / 2f) * spacer, 0);
                    v.SetParty(GameController.Party.Blue);
                    voters[x, y] = v;
                }
            }
        }

        print("Called endsetup from here");
        // EndSetup must run first because it fills vertLs and horLs, which the tutorial hand
        // receives on the following lines.
        EndSetup();
        TutorialHand t = Instantiate<TutorialHand>(tutHand);
        TutorialController.instance.DoTut();
        t.TakeLines(vertLs, horLs);
    }
	/// <summary>
	/// Coroutine that generates a random board. It shapes the grid to the screen, grows
	/// electorateCount contiguous electorates by random walk, and restarts or enlarges the grid
	/// when growth gets stuck. It then centres the voters, gives chosen electorates a red majority
	/// and hands off to EndSetup. It yields often, so generation spans many frames.
	/// </summary>
	IEnumerator Setup ()
    {
        // The product is kept because both fields are reset to 1 and regrown below.
        int maxSquares = maxHeight * maxWidth;
        int originalLengthener = lengthener;
        float height = topPanel.position.y - bottomPanel.position.y;
        float width = rightAnchor.position.x - leftAnchor.position.x;
        float screenRatio = width / height;
        maxWidth = 1;
        maxHeight = 1;
        // Grows the grid one row or column at a time, keeping width/height near the panel aspect,
        // until the area reaches maxSquares. Example with 16 squares and screenRatio 1.5: 1x1,
        // 2x1, 2x2, 3x2, 3x3, 4x3, 5x3, then 5x4, which stops at 20 cells.
        while (maxWidth * maxHeight < maxSquares)
        {
            // Gives up the rest of the frame only when the last frame already ran longer than
            // buildWaitTime, so fast frames keep working without yielding.
            if(Time.deltaTime > buildWaitTime)
            {
                yield return null;
            }
            float squaresRatio = (float)maxWidth / maxHeight;
            if (squaresRatio >= screenRatio)
            {
                maxHeight++;
                heightAdded = true;
            }
            else
            {
                maxWidth++;
                heightAdded = false;
            }
        }
        
        

        // errorsCorrected counts abandoned electorates since the last full reset; failures counts
        // full resets of the board.
        int errorsCorrected = 0;
        int failures = 0;
        voters = new Voter[maxWidth, maxHeight];
        // The first voter goes in the grid centre. That cell is empty, so the search loop below is
        // skipped and the voter is placed straight away.
        int x = maxWidth / 2;
        int y = maxHeight / 2;
        gridWidth = voters.GetLength(0);
        gridHeight = voters.GetLength(1);
        voters = new Voter[gridWidth, gridHeight];
        horLs = new LineSegment[gridWidth, gridHeight];
        vertLs = new LineSegment[gridWidth, gridHeight];
        electorates = new List<Electorate>();
        List<CoordinateInts> allVoters = new List<CoordinateInts>();
        List<CoordinateInts[]> allElecs = new List<CoordinateInts[]>();
        for (int i = 0; i < electorateCount; i++)
        {
            List<CoordinateInts> thisElVoters = new List<CoordinateInts>();
            // Mathf.RoundToInt uses banker's rounding, so 4.5 becomes 4. With alternator -1 and
            // lengthener 3, successive electorates use -3, 3, -3 and so on.
            lengthener = Mathf.RoundToInt(lengthenerAlternator * lengthener);
            if (lengthener > 5)
            {
                lengthener = 5;
            }
            if (lengthener < -5)
            {
                lengthener = -5;
            }
            // j counts votes, not cells: the placement branch advances it by the placed voter's
            // value, and the failure branch resets it to restart the electorate.
            for (int j = 0; j < electorateSize; j++)
            {
                int loops = 0;
                int maxLoops = 100;
                // Repeats until (x, y) points at an empty cell, giving up after 100 attempts. Each
                // attempt picks an anchor and tries a short random step from it.
                while (voters[x, y] != null && loops < maxLoops)
                {
                    if (Time.deltaTime > buildWaitTime)
                    {
                        yield return null;
                    }
                    // Distance reference is the last cell placed in this electorate, or (0, 0)
                    // when it has none yet.
                    Vector2 centrePoint = new Vector2();
                    if(thisElVoters.Count > 0)
                    {
                        centrePoint.x = thisElVoters[thisElVoters.Count - 1].x;
                        centrePoint.y = thisElVoters[thisElVoters.Count - 1].y;
                    }
                    if (thisElVoters.Count <= 0)
                    {
                        // Starting a new electorate: the very first one (or one after a full
                        // reset) starts in the grid centre; later ones start next to an existing
                        // voter.
                        if (allVoters.Count <= 0)
                        {
                            x = maxWidth / 2;
                            y = maxHeight / 2;
                        }
                        else
                        {
                            // Draws one random placed voter, then makes five more draws and keeps
                            // whichever is closest by Manhattan distance to the mean of all placed
                            // voters. This pulls new electorates toward the existing clump instead
                            // of its fringes.
                            int r = Random.Range(0, allVoters.Count);
                            int clumploops = 0;
                            Vector2 totalCentre = new Vector2();
                            for(int z = 0; z < allVoters.Count; z++)
                            {
                                totalCentre.x += allVoters[z].x;
                                totalCentre.y += allVoters[z].y;
                            }
                            totalCentre.x /= (allVoters.Count);
                            totalCentre.y /= (allVoters.Count);
                            while(clumploops < 5)
                            {
                                if (Time.deltaTime > buildWaitTime)
                                {
                                    yield return null;
                                }
                                clumploops++;
                                int r2 = Random.Range(0, allVoters.Count);
                                if(GetSquareDist(allVoters[r2],totalCentre,allVoters) < GetSquareDist(allVoters[r], totalCentre, allVoters))
                                {
                                    r = r2;
                                }
                            }
                            x = allVoters[r].x;
                            y = allVoters[r].y;
                        }
                            
                    }
                    else
                    {
                        // Growing an existing electorate: anchoring on one of its own cells keeps
                        // it contiguous.
                        int z = Random.Range(0, thisElVoters.Count);
                        x = thisElVoters[z].x;
                        y = thisElVoters[z].y;
                    }
                    // If no try below finds an empty cell, (x, y) stays on the occupied anchor and
                    // the search loop runs again.
                    int newX = x;
                    int newY = y;
                    int storedX = x;
                    int storedY = y;

                    int lengthenerLoopsB = 0;
                    bool firstStoreDone = false;
                    int abLengthener = Mathf.Abs(lengthener);
                    float lastDist = 0;
                    // Makes |lengthener| + 1 tries, each a single step from the same anchor,
                    // because newX and newY are reset every pass. Tries that leave the grid still
                    // use up a try.
                    while (lengthenerLoopsB <= abLengthener)
                    {
                        if(Time.deltaTime > buildWaitTime)
                        {
                            yield return null;
                        }
                        newX = x;
                        newY = y;
                        lengthenerLoopsB++;
                        // Splits (-2, 2) into quarters: above 1 steps right, 0 to 1 steps left, -1
                        // to 0 steps up, and -1 or below steps down.
                        float ranDir = Random.Range(-2f, 2f);
                        if (ranDir > 0)
                        {
                            if (ranDir > 1)
                            {
                                newX = x + 1;
                            }
                            else
                            {
                                newX = x - 1;
                            }
                        }
                        else
                        {
                            if (ranDir > -1)
                            {
                                newY = y + 1;
                            }
                            else
                            {
                                newY = y - 1;
                            }
                        }
                        if (newX < 0)
                        {
                            continue;
                        }
                        if (newY < 0)
                        {
                            continue;
                        }
                        if (newX >= voters.GetLength(0))
                        {
                            continue;
                        }
                        if (newY >= voters.GetLength(1))
                        {
                            continue;
                        }
                        if (voters[newX, newY] == null)
                        {
                            // The first empty candidate is always stored, and later ones replace
                            // it only if distance times lengthener is higher. With lengthener -2,
                            // a candidate at distance 1 scores -2 and beats one at distance 3
                            // scoring -6, so nearer cells win; a positive lengthener favours
                            // farther cells. With lengthener 0 there is one try only.
                            if (GetSquareDist(newX, newY, centrePoint, thisElVoters) * lengthener > lastDist || firstStoreDone == false)
                            {
                                storedX = newX;
                                storedY = newY;
                                lastDist = GetSquareDist(storedX, storedY, centrePoint, thisElVoters) * lengthener;
                                firstStoreDone = true;
                            }
                        }
                    }

                    x = storedX;

                    y = storedY;


                    loops++;
                    // After the first search pass, frames shorter than 0.06 s no longer cause a
                    // yield.
                    buildWaitTime = 0.06f;
                    if (Time.deltaTime > buildWaitTime)
                    {
                        yield return null;
                    }
                }
                // Reaching maxLoops means no empty cell was found, so the else branch discards
                // this electorate.
                if (loops < maxLoops)
                {
                    voters[x, y] = Instantiate(voterPrefab);
                    voters[x, y].name = "x:" + x + "-y:" + y;
                    voters[x, y].SetParty(GameController.Party.Blue);
                    CoordinateInts a = new CoordinateInts();
                    a.x = x;
                    a.y = y;
                    thisElVoters.Add(a);
                    // Starts from the base weights and raises them for each orthogonal neighbour
                    // holding a value of 2, 3 or 0, so equal values tend to cluster.
                    float doubleChanceMod = chanceOfDouble;
                    float tripleChanceMod = chanceOfTriple;
                    float noneChanceMod = chanceOfNone;
                    if (x - 1 >= 0 && voters[x - 1, y] != null)
                    {
                        if (voters[x - 1, y].myValue == 2)
                        {
                            doubleChanceMod *= chanceOfDoubleNear;
                        }
                        else
                        {
                            if (voters[x - 1, y].myValue == 3)
                            {
                                tripleChanceMod *= chanceOfTripleNear;
                            }
                            else
                            {
                                if (voters[x - 1, y].myValue == 0)
                                {
                                    noneChanceMod *= chanceOfNoneNear;
                                }
                            }
                        }
                    }
                    if (x + 1 < voters.GetLength(0) && voters[x + 1, y] != null)
                    {
                        if (voters[x + 1, y].myValue == 2)
                        {
                            doubleChanceMod *= chanceOfDoubleNear;
                        }
                        else
                        {
                            if (voters[x + 1, y].myValue == 3)
                            {
                                tripleChanceMod *= chanceOfTripleNear;
                            }
                            else
                            {
                                if (voters[x + 1, y].myValue == 0)
                                {
                                    noneChanceMod *= chanceOfNoneNear;
                                }
                            }
                        }
                    }
                    if (y - 1 >= 0 && voters[x, y - 1] != null)
                    {
                        if (voters[x, y - 1].myValue == 2)
                        {
                            doubleChanceMod *= chanceOfDoubleNear;
                        }
                        else
                        {
                            if (voters[x, y - 1].myValue == 3)
                            {
                                tripleChanceMod *= chanceOfTripleNear;
                            }
                            else
                            {
                                if (voters[x, y - 1].myValue == 0)
                                {
                                    noneChanceMod *= chanceOfNoneNear;
                                }
                            }
                        }
                    }
                    if (y + 1 < voters.GetLength(1) && voters[x, y + 1] != null)
                    {
                        if (voters[x, y + 1].myValue == 2)
                        {
                            doubleChanceMod *= chanceOfDoubleNear;
                        }
                        else
                        {
                            if (voters[x, y + 1].myValue == 3)
                            {
                                tripleChanceMod *= chanceOfTripleNear;
                            }
                            else
                            {
                                if (voters[x, y + 1].myValue == 0)
                                {
                                    noneChanceMod *= chanceOfNoneNear;
                                }
                            }
                        }
                    }

                    // The extra 1 is the weight of a single vote. Example: double 0.22, triple 0.1
                    // and none 0.1 give a total of 1.42. A roll below 0.22 gives 2, below 0.32
                    // gives 3, below 0.42 gives 0, and anything else gives 1.
                    float chancesTotal = doubleChanceMod + tripleChanceMod + noneChanceMod + 1;
                    float myChance = Random.Range(0, chancesTotal);
                    if (myChance < doubleChanceMod)
                    {
                        voters[x, y].SetMyValue(2);
                    }
                    else
                    {
                        if (myChance < doubleChanceMod + tripleChanceMod)
                        {
                            voters[x, y].SetMyValue(3);
                        }
                        else
                        {
                            if (myChance < doubleChanceMod + tripleChanceMod + noneChanceMod)
                            {
                                voters[x, y].SetMyValue(0);
                            }
                            else
                            {
                                voters[x, y].SetMyValue(1);
                            }
                        }
                    }
                    // Caps the value so the electorate never exceeds electorateSize. With size 5
                    // and j = 3, a rolled 3 becomes 2, and the electorate closes exactly at 5.
                    if (voters[x, y].myValue + j >= electorateSize)
                    {
                        voters[x, y].SetMyValue(electorateSize - j);
                            
                    }
                    // Combined with the loop's j++, this advances j by the voter's value. A
                    // value-0 voter leaves j unchanged and so takes a cell without counting toward
                    // the total.
                    j += (voters[x, y].myValue - 1);
                }
                else
                {
                    // Throws away the partial electorate: its voters are destroyed and cleared,
                    // and lengthener returns to its configured value.
                    lengthener = originalLengthener;
                    for (int im = 0; im < thisElVoters.Count; im++)
                    {
                        Destroy(voters[thisElVoters[im].x, thisElVoters[im].y].gameObject);
                        voters[thisElVoters[im].x, thisElVoters[im].y] = null;
                    }
                    // Set to -1 so the loop's j++ restarts the electorate at 0.
                    j = -1;
                    thisElVoters.Clear();
                    errorsCorrected++;
                    // More than 50 abandoned electorates since the last reset clears the whole
                    // board and starts over.
                    if (errorsCorrected > 50)
                    {
                        // The electorate built next is counted as index 0, and the outer i++ moves
                        // on to 1 after it, so all electorates are regenerated.
                        i = 0;
                        errorsCorrected = 0;
                        failures++;
                        for (int k = 0; k < voters.GetLength(0); k++)
                        {
                            for (int q = 0; q < voters.GetLength(1); q++)
                            {
                                if(voters[k,q] != null)
                                {
                                    Destroy(voters[k, q].gameObject);
                                }
                                voters[k, q] = null;
                            }
                        }
                        // From the twentieth full reset on, every further reset also adds one row
                        // or column on the side that brings the ratio closer to the screen, and
                        // reallocates all three grids.
                        if (failures >= 20 ) { 
                            if (Time.deltaTime > buildWaitTime)
                            {
                                yield return null;
                            }
                            float squaresRatio = (float)maxWidth / maxHeight;
                            print("screen ration - " + screenRatio + " square ratio " + squaresRatio);
                            if (squaresRatio > screenRatio)
                            {
                                maxHeight++;
                                print("adding to height - " + maxHeight);
                            }
                            else
                            {
                                maxWidth++;
                                print("adding to width - " + maxWidth);
                            }
                            voters = new Voter[maxWidth, maxHeight];
                            gridWidth = voters.GetLength(0);
                            gridHeight = voters.GetLength(1);
                            horLs = new LineSegment[gridWidth, gridHeight];
                            vertLs = new LineSegment[gridWidth, gridHeight];
                        }
                        // After a reset the centre cell is empty, so the next voter goes straight
                        // there.
                        x = maxWidth / 2;
                        y = maxHeight / 2;
                        allVoters.Clear();
                        allElecs.Clear();
                    }
                }
                // Yields once per vote step regardless of frame time, so generation takes at least
                // one frame for each step.
                yield return null;
            }
            // Commits the finished electorate. allVoters feeds anchor selection for later
            // electorates, and allElecs feeds colouring and the hint system.
            allVoters.AddRange(thisElVoters);
            allElecs.Add(thisElVoters.ToArray());
            thisElVoters.Clear();
            yield return null;
        }

        // Final positions use the possibly enlarged grid, centred on the origin as in
        // PremadeSetup.
        for (int q = 0; q < voters.GetLength(0); q++)
        {
            for (int w = 0; w < voters.GetLength(1); w++)
            {
                if (voters[q, w] != null)
                {
                    voters[q, w].transform.position = new Vector3((q - voters.GetLength(0) / 2f) * (spacer), (w - voters.GetLength(1) / 2f) * spacer, 0);
                }
            }
        }
        List<int> elecsToColour = new List<int>();
        if (totalMode)
        {
            for (int q = 0; q < electorateCount; q++)
            {
                elecsToColour.Add(q);
            }
        }
        else
        {
            // Half the electorates rounded up, for example 3 of 5, are drawn at random without
            // repeats.
            int toCol = Mathf.CeilToInt(electorateCount / 2f);
            while (elecsToColour.Count < toCol)
            {
                int q = Random.Range(0, allElecs.Count);
                if (!elecsToColour.Contains(q))
                {
                    elecsToColour.Add(q);
                }
            }
        }
        // Hands HintSystem the generated electorates as voter arrays, in generation order.
        List<Voter[]> tempEls = new List<Voter[]>();
        for (int i = 0; i < allElecs.Count; i++)
        {
            Vector3 pos0 = new Vector3();
            bool first = true;
            Voter[] elVoters = new Voter[allElecs[i].Length];
            for (int j = 0; j < allElecs[i].Length; j++)
            {
                elVoters[j] = voters[allElecs[i][j].x, allElecs[i][j].y];
                pos0 = voters[allElecs[i][j].x, allElecs[i][j].y].transform.position;
                first = false;
            }
            tempEls.Add(elVoters);
        }
        HintSystem.instance.RecieveElectorates(tempEls);
        // Shared across electorates. Each voter belongs to only one generated electorate, so the
        // Contains checks only ever match voters of the current one.
        List<Voter> votersToColour = new List<Voter>();
        for (int i = 0; i < elecsToColour.Count; i++)
        {
            int votesOfColour = 0;
            // values that cannot make exactly half (a triple in a district of three) keep a larger
            // majority once a hundred removals have not found it
            int removals = 0;
            while (votesOfColour < Mathf.CeilToInt(electorateSize / 2f) || (votesOfColour > Mathf.CeilToInt(electorateSize / 2f) && removals < 100))
            {
                // Adds random voters of the electorate until the red total reaches half the size
                // rounded up (3 for size 5). Already chosen voters are skipped, and value-0 voters
                // join without raising the total.
                int r = Random.Range(0, allElecs[elecsToColour[i]].Length);
                Voter v = voters[allElecs[elecsToColour[i]][r].x, allElecs[elecsToColour[i]][r].y];
                if (!votersToColour.Contains(v))
                {
                    votersToColour.Add(v);
                    votesOfColour += v.myValue;
                }
                // While over the target, drops a random chosen voter, which can push the total
                // below target again and trigger more additions.
                if (votesOfColour > Mathf.CeilToInt(electorateSize / 2f) && removals < 100)
                {
                    removals++;
                    r = Random.Range(0, allElecs[elecsToColour[i]].Length);
                    v = voters[allElecs[elecsToColour[i]][r].x, allElecs[elecsToColour[i]][r].y];
                    if (votersToColour.Contains(v))
                    {
                        votersToColour.Remove(v);
                        votesOfColour -= v.myValue;
                    }
                }
            }

        }
        // Only the chosen voters turn red; every other generated voter keeps the blue party set
        // when it was placed.
        for (int i = 0; i < votersToColour.Count; i++)
        {
            votersToColour[i].SetParty(GameController.Party.Red);
        }
        int extrasDone = 0;
        // Picks random cells until the flipped values sum exactly to extraReds. With extraReds 2,
        // a value-3 voter is rejected and a value-2 voter finishes the loop. Value-0 voters can
        // flip without counting.
        while(extrasDone < extraReds)
        {
            int X = Random.Range(0, voters.GetLength(0));
            int Y = Random.Range(0, voters.GetLength(1));
            if(voters[X,Y] != null &&
                voters[X,Y].party != GameController.Party.Red &&
                voters[X,Y].myValue + extrasDone <= extraReds)
            {
                voters[X, Y].SetParty(GameController.Party.Red);
                extrasDone += voters[X, Y].myValue;
            }
        }
        print("Called endsetup from here");
        // After EndSetup the coroutine keeps running until LevelLoader clears its waitingOnAd
        // flag.
        EndSetup();
        while (LevelLoader.instance.waitingOnAd)
        {
            yield return null;
        }
        yield break;
    }
    /// <summary>
    /// Shared finish for both board sources. It builds segments and walls, hands the grids to other
    /// controllers, fits the cameras, schedules the intro popup or timer for when the screen
    /// transition ends, and computes the first scores.
    /// </summary>
    private void EndSetup()
    {
        // Rich text: the electorate size is shown in bold after an x.
        elCountText.text = "x<b>" + electorateSize.ToString() + "</b>";
        // Exchanges the two particle prefabs, so red wins play the blue effect and blue wins the
        // red one.
        if (TeamManager.instance.switchedToBlue)
        {
            ElectorateWonParticles t = redParticles;
            redParticles = blueParticles;
            blueParticles = t;
        }
        // A segment is made only where both cells hold voters. The pair (x, y)-(x + 1, y) gets a
        // 90 degree segment stored in vertLs, and the pair (x, y)-(x, y + 1) gets an unrotated one
        // stored in horLs.
        for (int x = 0; x < voters.GetLength(0); x++)
        {
            for (int y = 0; y < voters.GetLength(1); y++)
            {
                if (x + 1 < voters.GetLength(0))
                {
                    MakeLineSeg(x, y, x + 1, y, 90);
                }
                if (y + 1 < voters.GetLength(1))
                {
                    MakeLineSeg(x, y, x, y + 1);
                }
            }
        }
        // One extra row because horizontal walls sit on row boundaries: the bottom edge of row y
        // uses index y, and the top edge uses y + 1.
        BrickWall[,] bricks = new BrickWall[voters.GetLength(0),voters.GetLength(1) + 1];
        for (int x = 0; x < voters.GetLength(0); x++)
        {
            for (int y = 0; y < voters.GetLength(1); y++)
            {
                if (voters[x, y] != null)
                {
                    Vector3 bPos = voters[x, y].transform.position;
                    Vector3 shift = Vector3.zero;
                    voters[x, y].xGridPos = x;
                    voters[x, y].yGridPos = y;
                    shift.y = 0.5f;
                    // A wall goes on every side that faces the grid edge or an empty cell. The top
                    // of (2, 3) is made only if (2, 4) is empty, and the bottom of (2, 4) only if
                    // (2, 3) is empty, so the shared slot bricks[2, 4] is never filled twice.
                    if (y == voters.GetLength(1) - 1 || voters[x, y + 1] == null)
                    {
                        GameObject brick = Instantiate(brickHor, bPos + shift, Quaternion.identity);
                        bricks[x, y + 1] = brick.GetComponent<BrickWall>();
                    }
                    shift.y = -0.5f;
                    if (y == 0 || voters[x, y - 1] == null)
                    {
                        GameObject brick = Instantiate(brickHor, bPos + shift, Quaternion.identity);
                        bricks[x, y] = brick.GetComponent<BrickWall>();
                    }

                    shift.y = 0;
                    shift.x = 0.5f;
                    // Right-side walls are flipped horizontally. Vertical walls are not recorded
                    // in bricks, so the shadow pass below only affects horizontal ones.
                    if (x == voters.GetLength(0) - 1 || voters[x + 1, y] == null)
                    {
                        GameObject brick = Instantiate(brickVer, bPos + shift, Quaternion.identity);
                        brick.GetComponent<VerticalBrickWall>().mainWallPart.flipX = true;
                    }
                    shift.x = -0.5f;
                    if (x == 0 || voters[x - 1, y] == null)
                    {
                        GameObject brick = Instantiate(brickVer, bPos + shift, Quaternion.identity);
                    }
                }
            }
        }
        // A horizontal wall with another horizontal wall directly to its right on the same
        // boundary loses its side shadow, so only the rightmost wall of each run keeps one.
        for (int x = 0; x < bricks.GetLength(0); x++)
        {
            for (int y = 0; y < bricks.GetLength(1); y++)
            {
                if (bricks[x, y] != null)
                {
                    if (x + 1 < bricks.GetLength(0))
                    {
                        if (bricks[x + 1, y] != null)
                        {
                            bricks[x, y].KillSideShadow();
                        }
                    }
                }
            }
        }
        // min and max start at (0, 0), so the bounds always include the world origin. Since voters
        // are centred on the origin, this matches the board.
        Vector2 camCenter = new Vector2();
        Vector2 max = new Vector2();
        Vector2 min = new Vector2();
        float voterCount = 0;
        for (int x = 0; x < voters.GetLength(0); x++)
        {
            for (int y = 0; y < voters.GetLength(1); y++)
            {
                if (voters[x, y] != null)
                {
                    if (voters[x, y].transform.position.x > max.x)
                    {
                        max.x = voters[x, y].transform.position.x;
                    }
                    if (voters[x, y].transform.position.y > max.y)
                    {
                        max.y = voters[x, y].transform.position.y;
                    }
                    if (voters[x, y].transform.position.x < min.x)
                    {
                        min.x = voters[x, y].transform.position.x;
                    }
                    if (voters[x, y].transform.position.y < min.y)
                    {
                        min.y = voters[x, y].transform.position.y;
                    }
                    voterCount += 1;
                    // Graphics are set only now, after values, parties and grid positions are
                    // final.
                    voters[x, y].SetGraphics();
                }
            }
        }
        camCenter.x = (min.x + max.x) / 2f;
        camCenter.y = (min.y + max.y) / 2f;
        Vector3 pos = Camera.main.transform.position;
        pos.x = camCenter.x;
        pos.y = camCenter.y;
        Camera.main.transform.position = pos;
        // Line and size data go out before camera sizing; the scoring at the end relies on the
        // same grids.
        SelectionController.instance.GiveLines(horLs, vertLs, voters.GetLength(0), voters.GetLength(1));
        UiController.instance.SetupUI(this.electorateCount, electorateSize);
        SpriteOrderer.instance.OrderSprites();
        // Fits the board into the panel area. For example, a vertical span of 4 units plus a 1
        // unit margin gives 5; if the panels span 540 of 1080 pixels this doubles to 10, and
        // halving gives an orthographic size of 5.
        camSize = max.y - min.y + 1;
        float xSize = max.x - min.x + 1;
        float height = topPanel.position.y - bottomPanel.position.y;
        float width = rightAnchor.position.x - leftAnchor.position.x;
        float pxHeight = Screen.height;
        float pxWidth = Screen.width;
        Vector3 pTop = orthCams[0].ScreenToWorldPoint(topPanel.position);
        Vector3 pBottom = orthCams[0].ScreenToWorldPoint(bottomPanel.position);
        Vector3 pRight = orthCams[0].ScreenToWorldPoint(rightAnchor.position);
        Vector3 pLeft = orthCams[0].ScreenToWorldPoint(leftAnchor.position);
        Vector3 centerWorldPoint = orthCams[0].ScreenToWorldPoint(new Vector3(width, height, 0));

        centerWorldPoint -= orthCams[0].transform.position;

        float ratio = pxWidth / pxHeight;
        camSize *= (pxHeight / height);
        camSize /= 2;
        xSize *= (pxWidth / width);
        xSize /= 2;
        // Orthographic size measures half the height, so the half-width is divided by the aspect
        // ratio to compare it with camSize.
        xSize /= ratio;
        print("Xsize is " + xSize + "\n camSize is " + camSize);
        float finalSize = camSize;
        if (xSize > camSize)
        {
            finalSize = xSize;
        }
        // The larger of the two fits wins, and never less than 4.
        if (finalSize < 4)
        {
            finalSize = 4f;
        }
        print("Screen height is " + Screen.height);
        float orig = finalSize;
        // Rounds pixels per world unit down to a multiple of 52. At a height of 1080 and a size of
        // 6: 180 becomes 156, and the size becomes 1080 / 156, about 6.92.
        float pxPerMetre = Screen.height / finalSize;
        print("pixels per metre is " + pxPerMetre);
        pxPerMetre -= pxPerMetre % 52;
        print("pixels per metre is " + pxPerMetre);
        finalSize = Screen.height / pxPerMetre;
        // Rejects snaps that enlarge the view by more than 2 units. This includes fewer than 52
        // pixels per unit, where the divisor becomes 0 and the size becomes infinite.
        if(finalSize - orig > 2)
        {
            finalSize = orig;
        }
        print(finalSize);
        for(int i = 0; i < orthCams.Length; i++) {
            orthCams[i].orthographicSize = finalSize;
            // Level 0 and below keep the cameras at y = 0; other levels centre them on the board
            // bounds.
            if (LevelLoader.instance.selectedLevel > 0)
            {
                orthCams[i].transform.position = new Vector3((min.x + max.x) / 2, (min.y + max.y) / 2, -5);
            }
            else
            {
                orthCams[i].transform.position = new Vector3((min.x + max.x) / 2, 0, -5);
            }
        }
        loadingDone = true;
        // Runs when the transition finishes fading out. The level timer starts either at once or
        // when the shown popup is closed.
        TransitionBlit.instance.OnTransitionEndOut += () =>
        {
            MenuBox.instance.bottomBarAnim.gameObject.SetActive(true);
            // The tutorial popup shows for any real text except NONE. SpyIntro shows only after a
            // hint has been used, as recorded by GetHint.
            if (tutorialText != null && tutorialText.Length > 0 && tutorialText != "NONE" &&
                (tutorialText != "SpyIntro" || (tutorialText == "SpyIntro" && PlayerPrefs.GetInt("HintUsed") == 1)))
            {
                PopupBox.instance.PopUp(tutorialText, (bool b) =>
                {
                    
                    GameController.instance.uiActive = false;
                    LevelTimer.instance.StartTime();
                }, CampaignManagerManagerManager.ManagerType.myTeam, true, false,"OnScreen");
                // Marks the UI busy while the popup is open; the popup callback clears the flag
                // and starts the timer.
                GameController.instance.uiActive = true;
            }
            else
            {
                // Without a tutorial, there is a 15% chance of a random popup, never on NONE
                // levels.
                if (UnityEngine.Random.Range(0f, 1f) < 0.15f && tutorialText != "NONE")
                {
                    PopupBox.instance.PopUp("Random", (bool b) =>
                    {
                        GameController.instance.uiActive = false;
                        LevelTimer.instance.StartTime();
                    }, CampaignManagerManagerManager.ManagerType.myTeam, true, false, "OnScreen");
                }
                else
                {
                    LevelTimer.instance.StartTime();
                }
              
                
            }
            
        };
        // Started by name on the TransitionBlit instance, so the handler above must already be
        // attached.
        TransitionBlit.instance.StartCoroutine("FadeOut");
        // First scoring pass, measured against the zero starting scores.
        CalculateElectorates();
    }

    /// <summary>
    /// Creates one segment at the midpoint of two occupied cells, rotated by ang. An angle of 0
    /// files it in horLs and any other angle in vertLs, each keyed by the first cell.
    /// </summary>
    void MakeLineSeg(int x1, int y1, int x2, int y2, float ang = 0)
    {
        if (voters[x1, y1] != null && voters[x2, y2] != null)
        {
            LineSegment ls = Instantiate(lsPrefab, (voters[x1, y1].transform.position + voters[x2, y2].transform.position) / 2, Quaternion.identity);
            ls.transform.Rotate(0, 0, ang);
            if (ang == 0)
            {
                horLs[x1, y1] = ls;
                ls.SetOrientation(true);
            }
            else
            {
                vertLs[x1, y1] = ls;
                ls.SetOrientation(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds all electorates from the current line segments, then scores them. Adjacent voters
    /// are joined when CheckConnection finds their shared segment inactive, and AddToElectorate
    /// merges groups that become linked. Each electorate whose vote total equals electorateSize
    /// goes to blue or red. The method then updates segment posts, particles, score markers and the
    /// election button.
    /// </summary>
    public void CalculateElectorates()
    {
        electorates.Clear();

        for (int i = 0; i < voters.GetLength(0); i++)
        {
            for (int j = 0; j < voters.GetLength(1); j++)
            {
                if (voters[i, j] != null)
                {
                    bool assigned = false;
                    //right check
                    if (i < gridWidth - 1)
                    {
                        
                        // A right neighbour is checked through vertLs[i, j]; CheckConnection is
                        // passed false for vertLs and true for horLs.
                        if (voters[i + 1, j] != null)
                        {
                            if (CheckConnection(i, j, false, 0))
                            {
                                assigned = true;
                                AddToElectorate(i, j, i + 1, j);
                            }
                        }
                    }
                    //up check
                    if (j < gridHeight - 1)
                    {
                        if (voters[i, j + 1] != null)
                        {
                            if (CheckConnection(i, j, true, 0))
                            {
                                assigned = true;
                                AddToElectorate(i,j,i, j + 1);
                            }
                        }
                    }
                    //left check
                    if (i > 0)
                    {

                        if (voters[i-1, j] != null)
                        {
                            // With dir -1, CheckConnection reads the segment keyed by the left
                            // cell, vertLs[i - 1, j]; the i > 0 guard keeps that index valid.
                            if (CheckConnection(i, j, false, -1))
                            {
                                assigned = true;
                                AddToElectorate(i, j, i - 1, j);
                            }
                        }
                    }
                    //down check
                    if (j > 0)
                    {
                        if (voters[i, j - 1] != null)
                        {
                            if (CheckConnection(i, j, true, -1))
                            {
                                assigned = true;
                                AddToElectorate(i, j, i, j - 1);
                            }
                        }
                    }
                    // A voter with no open connection on any side becomes an electorate of its
                    // own.
                    if (!assigned)
                    {
                        Electorate e = new Electorate();
                        e.voters = new List<Voter>();
                        e.voters.Add(voters[i, j]);
                        electorates.Add(e);
                    }
                }
            }
        }
        int numberOfBluesWon = 0;
        int numberOfRedsWon = 0;
        List<List<Voter>> newBlueElectorates = new List<List<Voter>>();
        List<List<Voter>> newRedElectorates = new List<List<Voter>>();
        for (int i = 0; i < electorates.Count; i++)
        {
            List<Voter> bp = new List<Voter>();
            List<Voter> rp = new List<Voter>();
            GameController.Party myVictor = GameController.Party.None;
            int numVoteB = 0;
            int numVoteR = 0;
            for (int j = 0; j < electorates[i].voters.Count; j++)
            {
                
                // Every voter not blue, including any with no party, counts toward red.
                if (electorates[i].voters[j].party == GameController.Party.Blue)
                {
                    numVoteB += electorates[i].voters[j].myValue;
                }
                else
                {
                    numVoteR += electorates[i].voters[j].myValue;
                }
            }
            // Only complete electorates are decided. With size 5, blue 3 and red 2 goes to blue.
            // With size 4, a 2-2 tie falls into the else branch and goes to red. Incomplete ones
            // keep the None victor.
            if (numVoteR + numVoteB == electorateSize)
            {
                if (numVoteB > numVoteR)
                {
                    myVictor = GameController.Party.Blue;
                    numberOfBluesWon++;
                }
                else
                {
                    myVictor = GameController.Party.Red;
                    numberOfRedsWon++;
                }
            }
            for (int j = 0; j < electorates[i].voters.Count; j++)
            {
                // Every voter receives the victor and how many cells the electorate has beyond
                // electorateSize. This is a cell count, not a vote total: 6 cells with size 5
                // gives 1, and 4 cells gives -1.
                Voter temp = electorates[i].voters[j].EnterElectorate(myVictor, electorates[i].voters.Count - electorateSize);
                if (temp != null)
                {
                    if (temp.myElectorateParty == GameController.Party.Blue)
                    {
                        bp.Add(temp);
                    }
                    else if (temp.myElectorateParty == GameController.Party.Red)
                    {
                        rp.Add(temp);
                    }
                }
            }
            // Non-null results are grouped by their electorate party; each non-empty group becomes
            // one particle burst below.
            if (bp.Count > 0)
            {
                newBlueElectorates.Add(bp);
            }
            if (rp.Count > 0)
            {
                newRedElectorates.Add(rp);
            }
        }

        // For each horizontal segment between (i, j) and (i, j + 1), hides a corner post when the
        // grid edge or an empty cell lies beside either end on that side.
        for (int i = 0; i < horLs.GetLength(0); i++)
        {
            for (int j = 0; j < horLs.GetLength(1); j++)
            {
                if (horLs[i, j] != null)
                {
                    if (i + 1 >= voters.GetLength(0) || voters[i + 1, j] == null)
                    {
                        horLs[i, j].rightHPost.SetActive(false);

                    }
                    if (i - 1 < 0 || voters[i - 1, j] == null)
                    {
                        horLs[i, j].leftHPost.SetActive(false);

                    }
                    if (i + 1 < voters.GetLength(0) && j + 1 < voters.GetLength(1))
                    {
                        if (voters[i + 1, j + 1] == null)
                        {
                            horLs[i, j].rightHPost.SetActive(false);
                        }

                    }

                    if (i - 1 >= 0 && j + 1 < voters.GetLength(1))
                    {
                        if (i - 1 < 0 || voters[i - 1, j + 1] == null)
                        {
                            horLs[i, j].leftHPost.SetActive(false);
                        }
                    }
                }

            }
        }
        

        bool redUp = false;
        bool blueUp = false;
        // Sound and particles fire only when a team's won count rose since the last call, never
        // when it fell.
        if (numberOfRedsWon > lastRedScore || numberOfBluesWon > lastBlueScore)
        {
            SFXInstancer.instance.CreateSound(regionFormed);
            if(numberOfBluesWon > lastBlueScore)
            {
                for (int i = 0; i < newBlueElectorates.Count; i++)
                {
                    ElectorateWonParticles p = Instantiate(blueParticles);
                    // Each burst starts at the voter nearest its group's centre and flies toward
                    // the team's score target.
                    p.PlaceParticles(FindMedianVoter(newBlueElectorates[i]),blueParticlesTarget.position);
                }
                blueUp = true;
            }
            if (numberOfRedsWon > lastRedScore)
            {
                for (int i = 0; i < newRedElectorates.Count; i++)
                {
                    ElectorateWonParticles p = Instantiate(redParticles);
                    p.PlaceParticles(FindMedianVoter(newRedElectorates[i]), redParticlesTarget.position);
                }
                redUp = true;
            }
        }
        // Markers get the signed change, so a lost electorate shows a negative step.
        enemySIM.ChangeScore(numberOfBluesWon - lastBlueScore);
        playerSIM.ChangeScore(numberOfRedsWon - lastRedScore);
        lastRedScore = numberOfRedsWon;
        lastBlueScore = numberOfBluesWon;
        UiController.instance.UpdateScore(numberOfBluesWon, numberOfRedsWon,redUp,blueUp);
        // Total mode enables the button only when red holds every electorate.
        if (totalMode)
        {
            if (numberOfRedsWon == this.electorateCount)
            {
                CallElectionButton.instance.ActivateButton(true);
            }
            else
            {
                CallElectionButton.instance.ActivateButton(false);
            }
        }
        else
        {
            // Otherwise all electorates must be complete. Red then needs strictly more; for
            // example, 3 of 5 enables the button, while 2 of 5 disables it and may show the popup.
            if (numberOfBluesWon + numberOfRedsWon == this.electorateCount)
            {
                if (numberOfRedsWon > numberOfBluesWon)
                {
                    CallElectionButton.instance.ActivateButton(true);
                }
                else
                {
                    CallElectionButton.instance.ActivateButton(false);
                    // Shown on levels above 0, and only the first time this happens.
                    if (wonForWrongTeamAlready == false && LevelLoader.instance.selectedLevel > 0)
                    {
                        PopupBox.instance.PopUp("WrongTeamWon", (bool b) =>
                        {
                        }, CampaignManagerManagerManager.ManagerType.myTeam, true, false, "OnScreen");
                    }
                    wonForWrongTeamAlready = true;
                }
            }
            else
            {
                CallElectionButton.instance.ActivateButton(false);
            }
        }
    }
    /// <summary>
    /// Returns the position of the voter nearest the mean position of the list, not a statistical
    /// median. Callers pass only non-empty lists, which the division and v[0] require.
    /// </summary>
    Vector2 FindMedianVoter(List<Voter> v)
    {
        Vector2 mean = new Vector2();
        for (int i = 0; i < v.Count; i++)
        {
            mean.x += v[i].transform.position.x;
            mean.y += v[i].transform.position.y;
        }
        mean.x /= v.Count;
        mean.y /= v.Count;
        int shortestV = 0;
        float shortestDist = Vector2.Distance(mean, new Vector2(v[0].transform.position.x,v[0].transform.position.y));
        for(int i = 1; i < v.Count; i++)
        {
            float thisDist = Vector2.Distance(mean, new Vector2(v[i].transform.position.x, v[i].transform.position.y));
            if(thisDist < shortestDist)
            {
                shortestDist = thisDist;
                shortestV = i;
            }
        }

        mean.x= v[shortestV].transform.position.x;
        mean.y = v[shortestV].transform.position.y;
        return mean;
    }
    public void WinGame()
    {
        GameController.instance.Win();
    }
    /// <summary>
    /// Links voters (i1, j1) and (i2, j2) in the electorate list. Any electorate holding exactly
    /// one of the pair gains the other. If none holds either, a new two-voter electorate is made.
    /// If two or more electorates gained a voter, they are merged into the first.
    /// </summary>
    void AddToElectorate(int i1, int j1, int i2, int j2)
    {
        if (i1 >= gridWidth || i2 >= gridWidth || j1 >= gridHeight || j2 >= gridHeight)
        {
            return;
        }
        bool inElectorate = false;
        List<int> appends = new List<int>();
        for (int i = 0; i < electorates.Count; i++)
        {
            if (electorates[i].voters.Contains(voters[i1, j1]) && !electorates[i].voters.Contains(voters[i2, j2]))
            {
                electorates[i].voters.Add(voters[i2, j2]);
                appends.Add(i);
            }
            else
            {
                if (electorates[i].voters.Contains(voters[i2, j2]) && !electorates[i].voters.Contains(voters[i1, j1]))
                {
                    electorates[i].voters.Add(voters[i1, j1]);
                    appends.Add(i);
                }
                else
                {
                    if (electorates[i].voters.Contains(voters[i2, j2]) && electorates[i].voters.Contains(voters[i1, j1]))
                    {
                        inElectorate = true;
                    }
                }
            }
        }
        // appends is empty and inElectorate is false only when no electorate holds either voter.
        if (appends.Count == 0 && !inElectorate)
        {
            Electorate e = new Electorate();
            e.voters = new List<Voter>();
            e.voters.Add(voters[i1, j1]);
            e.voters.Add(voters[i2, j2]);
            electorates.Add(e);
        }
        else
        {
            // Example: A sits in electorate 2 and B in electorate 5. Electorate 2 gains B and 5
            // gains A, giving appends [2, 5]; electorate 5's voters are copied into 2, skipping
            // duplicates, and 5 is removed.
            if (appends.Count >= 2)
            {
                for (int i = 1; i < appends.Count; i++)
                {
                    for (int j = 0; j < electorates[appends[i]].voters.Count; j++)
                    {
                        if (!electorates[appends[0]].voters.Contains(electorates[appends[i]].voters[j]))
                        {
                            electorates[appends[0]].voters.Add(electorates[appends[i]].voters[j]);
                        }
                    }
                }
                // appends is ascending, so removing from the end keeps the earlier indices valid.
                for (int i = appends.Count - 1; i > 0; i--)
                {
                    electorates.RemoveAt(appends[i]);
                }
            }
        }
    }

    /// <summary>
    /// Reports whether two neighbouring voters are joined: true when the segment at the adjusted
    /// index exists and its active flag is off. dir is 0 for the segment keyed by this cell and -1
    /// for the one keyed by the neighbour below or to the left.
    /// </summary>
    bool CheckConnection(int i, int j, bool checkHorzontal, int dir)
    {
        if (checkHorzontal)
        {
            j += dir;
            if(horLs[i, j] == null)
            {
                return false;
            }
            return !horLs[i, j].active;
        }
        else
        {
            i += dir;
            if(vertLs[i, j] == null)
            {
                return false;
            }
            return !vertLs[i, j].active;
        }
    }
    /// <summary>
    /// Records that a hint was used, which later allows the SpyIntro popup, and passes the current
    /// electorates to HintSystem as arrays.
    /// </summary>
    public void GetHint()
    {
        PlayerPrefs.SetInt("HintUsed", 1);
        List<Voter[]> elecs = new List<Voter[]>();
        for(int i = 0; i < electorates.Count; i++)
        {
            elecs.Add(electorates[i].voters.ToArray());
        }
        HintSystem.instance.HighlightHint(elecs);
    }
    /// <summary>
    /// Scans row y starting one step past start and moving by direction. It returns a random active
    /// sprite of the first voter of party p that has any, or null when the row end is reached
    /// first.
    /// </summary>
    public VoterSpriteController GetWaveTarget(int y, GameController.Party p, int start, int direction)
    {
        for (int x = start + direction; x < voters.GetLength(0) && x >= 0; x += direction)
        {
            if (voters[x, y] != null && voters[x, y].party == p)
            {
                if (voters[x, y].activeVoterSprite.Length > 0)
                {
                    return voters[x, y].activeVoterSprite[Random.Range(0, voters[x, y].activeVoterSprite.Length)];
                }
            }
        }
        return null;
    }
    float GetSquareDist(CoordinateInts a, Vector2 b,List<CoordinateInts> previous)
    {
        return GetSquareDist(a.x, a.y, b, previous);
    }
    /// <summary>
    /// Returns the Manhattan distance, not a squared one: (3, 1) against (1, 2) gives 2 + 1 = 3.
    /// </summary>
    float GetSquareDist(int ax, int ay, Vector2 b, List<CoordinateInts> previous)
    {
        float xDif = ax - b.x;
        float yDif = ay - b.y;
        return Mathf.Abs(xDif) + Mathf.Abs(yDif);
    }
    /// <summary>
    /// Segments gathered across HintAtPosition calls until FinishHint. A segment reached from both
    /// adjacent cells moves to dontHint, so only segments on the outline of the hinted cells get
    /// hinted.
    /// </summary>
    List<LineSegment> needsAHint = new List<LineSegment>();
    List<LineSegment> needsReverseHint = new List<LineSegment>();
    List<LineSegment> dontHint = new List<LineSegment>();
    /// <summary>
    /// Classifies the four segments around cell (x, y). The right segment vertLs[x, y] and the
    /// lower segment horLs[x, y - 1] go to needsAHint, while the left segment vertLs[x - 1, y] and
    /// the upper segment horLs[x, y] go to needsReverseHint. A segment already claimed from the
    /// other side moves to dontHint instead. Using a segment as a bool is Unity's null-or-destroyed
    /// test.
    /// </summary>
    public void HintAtPosition(int x, int y)
    {
        if (vertLs.GetLength(0) > x && vertLs.GetLength(1) > y && vertLs[x, y])
        {
            if (!needsReverseHint.Contains(vertLs[x, y]) && !dontHint.Contains(vertLs[x, y]))
            {
                needsAHint.Add(vertLs[x, y]);
            }
            else
            {
                dontHint.Add(vertLs[x, y]);
                needsReverseHint.Remove(vertLs[x, y]);
            }
        }
        if (x > 0 && vertLs.GetLength(1) > y && vertLs[x - 1, y])
        {
            if (!needsAHint.Contains(vertLs[x - 1, y]) && !dontHint.Contains(vertLs[x - 1, y]))
            {
                needsReverseHint.Add(vertLs[x-1, y]);
            }
            else
            {
                dontHint.Add(vertLs[x - 1, y]);
                needsAHint.Remove(vertLs[x - 1, y]);
            }
        }
        if(horLs.GetLength(0) > x && horLs.GetLength(1) > y && horLs[x, y])
        {
            if(!needsAHint.Contains(horLs[x, y]) && !dontHint.Contains(horLs[x, y]))
            {
                needsReverseHint.Add(horLs[x, y]);
            }
            else
            {
                dontHint.Add(horLs[x, y]);
                needsAHint.Remove(horLs[x, y]);
            }
        }
        if (horLs.GetLength(0) > x && y > 0 && horLs[x, y - 1])
        {
            if (!needsReverseHint.Contains(horLs[x, y - 1]) && !dontHint.Contains(horLs[x, y - 1]))
            {
                needsAHint.Add(horLs[x, y-1]);
            }
            else
            {
                dontHint.Add(horLs[x, y - 1]);
                needsReverseHint.Remove(horLs[x, y - 1]);
            }
        }

    }
    /// <summary>
    /// Applies the gathered hints with the direction flag matching each list, then clears all three
    /// lists so the next hint starts fresh.
    /// </summary>
    public void FinishHint()
    {
        for(int i = 0; i < needsAHint.Count; i++)
        {
            needsAHint[i].DoHint(false);
        }
        for (int i = 0; i < needsReverseHint.Count; i++)
        {
            needsReverseHint[i].DoHint(true);
        }
        needsAHint.Clear();
        dontHint.Clear();
        needsReverseHint.Clear();
    }

    /// <summary>
    /// A group of voters found connected by CalculateElectorates and scored as one.
    /// </summary>
    [System.Serializable]
    public class Electorate
    {
        public List<Voter> voters;
    }

    /// <summary>
    /// Grid cell coordinates used while generating the board.
    /// </summary>
    struct CoordinateInts
    {
        public int x;
        public int y;


    }

}

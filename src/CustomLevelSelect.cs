/*
 * Turns the custom-level selectors into settings for a generated grid. SelectLevel reads the
 * selectors, loads the RandomisedGrid scene and subscribes to sceneLoaded. When the scene arrives,
 * the handler copies the values onto its RandomGrid and unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CustomLevelSelect : MonoBehaviour
{
    public CustomLevelData electorateSize;
    public CustomLevelData electorateCount;
    public CustomLevelData totalMode;
    public CustomLevelData sparseness;
    public CustomLevelData extraReds;
    public CustomLevelData gridSize;

    private int electorateSizeVal;
    private int electorateCountVal;
    private bool totalModeVal;
    private float doubles;
    private float triples;
    private float nulls;
    private int extraRedsVal;
    private int gridSizeVal;
    private int maxHeight;
    private int maxWidth;

    void Start()
    {

    }

    void Update()
    {
    }

    public void SelectLevel()
    {
        electorateSizeVal = (int)electorateSize.GetVal()[0];
        electorateCountVal = (int)electorateCount.GetVal()[0];
        totalModeVal = totalMode.GetVal()[0] > 0;
        // The sparseness entry must hold at least three values: the chance of a double, of a
        // triple and of an empty square.
        doubles = sparseness.GetVal()[0];
        triples = sparseness.GetVal()[1];
        nulls = sparseness.GetVal()[2];

        float gridsquares = electorateSize.GetVal()[0] * electorateCount.GetVal()[0];

        // extraReds is a fraction of the voter squares. Example: 0.1 with size 5 and count 4 gives
        // 20 squares and 2 extra reds.
        extraRedsVal = (int)(extraReds.GetVal()[0] * gridsquares );

        maxHeight =Mathf.CeilToInt(Mathf.Sqrt(gridsquares));
        maxWidth = maxHeight;

        SceneManager.LoadScene("RandomisedGrid");
        // Subscribing after LoadScene still catches this load, because the scene finishes loading
        // on a later frame.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        RandomGrid theGrid = FindObjectOfType<RandomGrid>();
        theGrid.electorateSize = electorateSizeVal;
        theGrid.electorateCount = electorateCountVal;
        theGrid.totalMode = totalModeVal;
        theGrid.chanceOfDouble = doubles;
        theGrid.chanceOfTriple = triples;
        theGrid.chanceOfNone = nulls;

        float gridsquares = electorateSizeVal * electorateCountVal;
        theGrid.extraReds = extraRedsVal;

        // The grid side leaves room for empty squares. Example: 20 squares with nulls 0.5 become
        // 30, and the ceiling of its square root gives a 6 by 6 grid.
        gridsquares = gridsquares + (gridsquares * nulls);

        theGrid.maxHeight = Mathf.CeilToInt(Mathf.Sqrt(gridsquares));
        theGrid.maxWidth = theGrid.maxHeight;
        theGrid.StartCoroutine("Setup");

        // Unsubscribing keeps later scene loads from having these values written onto their grid.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded; 
    }

}

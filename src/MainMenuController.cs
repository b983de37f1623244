/*
 * Builds a horizontal row of level preview icons from a serialized list, slides the main camera
 * between them, then hands the chosen level's map to the next scene. Start spawns one
 * MenuLevelIcon per entry, spacer units apart. ChangeLevel clamps the selection index and starts a
 * timed camera lerp that Update advances each frame. SelectLevel subscribes to sceneLoaded before
 * loading, and that handler pushes the selected map and electorate size into Grid.instance,
 * unsubscribes and removes this component.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

    public MenuLevelIcon mliPrefab;

    [System.Serializable]
    public struct LevelInfo {
        public string levelName;
        public Texture2D map;
        public int electorateSize;
    }
    public LevelInfo[] levelInfo;
    public float spacer;

    int currentSelectedLevel;

    public float levelChangeTime;
    float levelChangeClock;
    bool changingLevel;
    Vector3 lastCamPos;
    Vector3 nextCamPos;

    Transform cam;

    // Start is called before the first frame update
    void Start() {
        cam = Camera.main.transform;
        Vector3 nextPos = transform.position;
        for (int i = 0; i < levelInfo.Length; i++) {
            MenuLevelIcon mli = Instantiate(mliPrefab, nextPos, Quaternion.identity);
            mli.map = levelInfo[i].map;
            mli.electorateSize = levelInfo[i].electorateSize;
            mli.Setup();
            nextPos.x += spacer;
        }
    }

    // Update is called once per frame
    void Update() {
        if (changingLevel) {
            levelChangeClock += Time.deltaTime;

            // Clock divided by time gives the progress of the slide. Lerp clamps it to 1, so a
            // last frame that overshoots still lands exactly on nextCamPos.
            cam.position = Vector3.Lerp(lastCamPos, nextCamPos, levelChangeClock / levelChangeTime);

            if (levelChangeClock >= levelChangeTime) {
                changingLevel = false;
            }
        }
    }

    public void ChangeLevel(int dir) {
        // Presses are ignored while a slide runs, so a second press can't start a new slide from a
        // mid-slide camera position.
        if (changingLevel) {
            return;
        }

        // The index is clamped to 0..Length-1. With 3 levels, index 2 plus dir 1 becomes 3 and
        // then goes back to 2, so the camera re-targets its current x.
        currentSelectedLevel += dir;
        if (currentSelectedLevel < 0) {
            currentSelectedLevel = 0;
        }
        if (currentSelectedLevel >= levelInfo.Length) {
            currentSelectedLevel = levelInfo.Length - 1;
        }

        lastCamPos = cam.position;
        nextCamPos = lastCamPos;
        // The target x assumes the first icon sits at x 0, because Start places icons from
        // transform.position. Only x changes, so camera height and depth are kept.
        nextCamPos.x = spacer * currentSelectedLevel;

        levelChangeClock = 0;
        changingLevel = true;
    }

    public void SelectLevel() {
        // Subscribing before LoadScene lets the handler run once the new scene's objects,
        // including Grid.instance, exist.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneManager_sceneLoaded;

        UnityEngine.SceneManagement.SceneManager.LoadScene("Test");
    }

    private void SceneManager_sceneLoaded(UnityEngine.SceneManagement.Scene arg0, UnityEngine.SceneManagement.LoadSceneMode arg1) {
        Grid.instance.map = levelInfo[currentSelectedLevel].map;
        Grid.instance.electorateSize = levelInfo[currentSelectedLevel].electorateSize;
        Grid.instance.SetupGrid();
        // Unsubscribing and destroying this component stops the handler from running again on
        // later scene loads.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        Destroy(this);
    }
}

/*
 * Holds the fence sprites and the voter mood animations, with a static instance set in Awake.
 * GetEditorSprites fills each mood's animations from Resources folders. GetSprite returns fence
 * frames by type, and GetVoterSprite returns a voter frame for team A or B together with its hat
 * offset.
 */
using UnityEngine;

public class SpriteManager : MonoBehaviour {
    public static SpriteManager instance;
    public Sprite[] horFences;
    public Sprite[] verFences;
    public Sprite[] fencePosts;

    public Mood sad;
    public Mood happy;
    public Mood neutral;
    public Mood attention;
    public Mood wavingLeft;
    public Mood wavingRight;

    public Sprite[] hatsAndHairRed;
    public Sprite[] hatsAndHairBlue;
    
    public enum AnimationType { waving, sad, fenceVer, fencePost, fenceHor }

    public string teamA = "red";
    public string teamB = "blue";
    void Awake() {
        instance = this;
    }

    public void GetEditorSprites() {
        SetupMood(sad);
        SetupMood(neutral);
        SetupMood(happy);
        SetupMood(attention);
        SetupMood(wavingLeft);
        SetupMood(wavingRight);
    }

    void SetupMood(Mood m) {
        for (int i = 0; i < m.animsInThisMood.Length; i++) {
            // Loads every sprite under a path built from the animation and team names: animName
            // "wave" with teamA "red" gives "wave/red".
            m.animsInThisMood[i].teamA = Resources.LoadAll<Sprite>(m.animsInThisMood[i].animName + "/" + teamA);
            m.animsInThisMood[i].teamB = Resources.LoadAll<Sprite>(m.animsInThisMood[i].animName + "/" + teamB);
        }
    }

    [System.Serializable]
    public struct AnimationData {
        public string animName;
        public Texture teamATex;
        public Sprite[] teamA;
        public Texture teamBTex;
        public Sprite[] teamB;
        public Texture2D hatTex;
        public Vector2[] hatCoords;
        public float fps;

    }

    /// <summary>
    /// The party argument is not used here. The waving and sad types match no case and return null.
    /// </summary>
    public Sprite GetSprite(GameController.Party p, int frame, AnimationType aT) {
        switch (aT) {
            case AnimationType.fenceHor:
                return horFences[frame];
            case AnimationType.fencePost:
                return fencePosts[frame];
            case AnimationType.fenceVer:
                return verFences[frame];
        }
        return null;
    }

    [System.Serializable]
    public class Mood {
        public string name;
        public AnimationData[] animsInThisMood;
        public bool flip;
    }

    /// <summary>
    /// hatCoords is indexed by the same frame as the sprites, so each animation needs as many hat
    /// coordinates as frames. Blue uses teamB, and every other party uses teamA.
    /// </summary>
    public Sprite GetVoterSprite(GameController.Party p, Mood mood, int activeAnim, int frame, out Vector2 hatPos) {
        hatPos =mood.animsInThisMood[activeAnim].hatCoords[frame];
        if (p == GameController.Party.Blue) {
            return mood.animsInThisMood[activeAnim].teamB[frame];
        } else {
            return mood.animsInThisMood[activeAnim].teamA[frame];
        }
    }

}

// Start code: the prefabs, built once under an inactive root "Prefabs" kept across scene loads
// (built again after Engine.Reset has destroyed it). Instantiate copies them at the root.
using UnityEngine;

/// <summary>
/// Other code reads these static fields as templates, so Ensure has to run before any of them is
/// used.
/// </summary>
public static class Prefabs
{
    // sorting orders the screen picture relies on
    public const int orderRegion = 0, orderDot = 1, orderWall = 2, orderFence = 5, orderVoter = 10, orderHand = 20;

    static GameObject root;

    public static Voter voter;
    public static SpriteRenderer hat;
    public static LineSegment line;
    public static GameObject brickHor, brickVer;
    public static ElectorateWonParticles redParticles, blueParticles;
    public static TutorialHand tutorialHand;
    public static ElectorateLines electorateLines;
    public static MenuLevelIcon levelIcon;
    public static GameObject mapPixel;
    public static AudioSource sfx;

    public static void Ensure()
    {
        // A destroyed Unity object tests false here, so once the root is gone Ensure builds
        // everything again.
        if (root)
        {
            return;
        }
        // Assets must exist before any part below reads a sprite, material or clip.
        Assets.Build();
        root = new GameObject("Prefabs");
        // The root is deactivated before any child is added, and SceneKit.Obj parents each object
        // before adding components, so no prefab component ever wakes.
        root.SetActive(false);
        Object.DontDestroyOnLoad(root);
        Transform r = root.transform;

        // The hat is built before the voter because Figure copies the current hat into each
        // figure's hatPrefab. Built later, the figures would hold no hat or an old one.
        hat = Sprite("Hat", r, null, orderVoter + 1);
        voter = MakeVoter(r);
        line = MakeLine(r);
        brickHor = MakeBrickHor(r);
        brickVer = MakeBrickVer(r);
        redParticles = MakeParticles("RedParticles", r);
        blueParticles = MakeParticles("BlueParticles", r);

        GameObject handGo = SceneKit.Obj("TutorialHand", r);
        Sprite("Hand", handGo.transform, Assets.hand, orderHand);
        tutorialHand = handGo.AddComponent<TutorialHand>();

        GameObject linesGo = SceneKit.Obj("ElectorateLines", r, typeof(LineRenderer));
        electorateLines = linesGo.AddComponent<ElectorateLines>();
        electorateLines.myLine = linesGo.GetComponent<LineRenderer>();

        // The map pixel is built before the level icon, which stores it as its mapPixelPrefab.
        mapPixel = Sprite("MapPixel", r, Assets.mapPixel, orderVoter).gameObject;
        levelIcon = SceneKit.Obj("LevelIcon", r).AddComponent<MenuLevelIcon>();
        levelIcon.mapPixelPrefab = mapPixel;
        levelIcon.cellSize = 1f;

        GameObject sfxGo = SceneKit.Obj("SFXInstance", r);
        sfx = sfxGo.AddComponent<AudioSource>();
        sfxGo.AddComponent<SFXInstance>().mySource = sfx;
    }

    /// <summary>
    /// The x and y values are local offsets from the parent and default to its centre.
    /// </summary>
    static SpriteRenderer Sprite(string name, Transform parent, Sprite sprite, int order, float x = 0f, float y = 0f)
    {
        SpriteRenderer sr = SceneKit.Obj(name, parent).AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        sr.sortingOrder = order;
        sr.transform.localPosition = new Vector3(x, y, 0f);
        return sr;
    }

    // A voter: its region (grass) under it, and one, two or three figures that stay hidden until
    // SetGraphics picks them.
    static Voter MakeVoter(Transform r)
    {
        GameObject go = SceneKit.Obj("Voter", r, typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().material = Assets.voterMat;
        Voter v = go.AddComponent<Voter>();
        // The region sprite has no sprite assigned at build time and sits at order 0, under
        // everything else on the voter.
        v.grassSprite = Sprite("Region", go.transform, null, orderRegion);
        v.singleSprite = Figure("Single", go.transform, v, 0f);
        // Two figures sit at x -0.25 and +0.25; three sit at -0.25, 0 and +0.25.
        v.doubleSprite = new VoterSpriteController[] { Figure("DoubleL", go.transform, v, -0.25f), Figure("DoubleR", go.transform, v, 0.25f) };
        v.tripleSprite = new VoterSpriteController[] { Figure("TripleL", go.transform, v, -0.25f), Figure("TripleM", go.transform, v, 0f), Figure("TripleR", go.transform, v, 0.25f) };
        return v;
    }

    static VoterSpriteController Figure(string name, Transform parent, Voter v, float x)
    {
        SpriteRenderer sr = Sprite(name, parent, null, orderVoter, x);
        VoterSpriteController vsc = sr.gameObject.AddComponent<VoterSpriteController>();
        vsc.myVoter = v;
        vsc.hatPrefab = hat;
        sr.gameObject.SetActive(false);
        return vsc;
    }

    // A line between two voters: its dot while undrawn, and the fence parts shown once drawn.
    // RandomGrid turns a vertical line by 90 degrees; every part but the posts sits at the centre.
    static LineSegment MakeLine(Transform r)
    {
        GameObject go = SceneKit.Obj("Line", r);
        LineSegment ls = go.AddComponent<LineSegment>();
        ls.dottedLine = Sprite("Dot", go.transform, Assets.dot, orderDot);
        ls.underline = SceneKit.Obj("Underline", go.transform);
        ls.SpritesParent = SceneKit.Obj("Fence", go.transform);
        // The whole fence group starts inactive, so a fresh line shows only its dot.
        ls.SpritesParent.SetActive(false);

        ls.hozSprites = SceneKit.Obj("Horizontal", ls.SpritesParent.transform);
        FenceSprite hor = FencePart("FenceHor", ls.hozSprites.transform, SpriteManager.AnimationType.fenceHor);
        // The posts at x -0.5 and +0.5 are one unit apart, spanning a line of unit length.
        ls.leftHPost = Sprite("LeftPost", ls.hozSprites.transform, Assets.fencePost, orderFence, -0.5f).gameObject;
        ls.rightHPost = Sprite("RightPost", ls.hozSprites.transform, Assets.fencePost, orderFence, 0.5f).gameObject;

        ls.verSprites = SceneKit.Obj("Vertical", ls.SpritesParent.transform);
        FenceSprite ver = FencePart("FenceVer", ls.verSprites.transform, SpriteManager.AnimationType.fenceVer);
        ls.completedVerSprite = SceneKit.Obj("Completed", ls.verSprites.transform);
        ls.completedVerSprite.SetActive(false);

        // SetOrientation(true) (a horizontal line) animates vFenceSprites
        ls.vFenceSprites = new FenceSprite[] { hor };
        // The horizontal part goes in vFenceSprites and the vertical part in hFenceSprites,
        // matching the pairing above. Swapping them would animate the wrong fence.
        ls.hFenceSprites = new FenceSprite[] { ver };

        ls.activeMat = Assets.lineOn;
        ls.nonactiveMat = Assets.lineOff;
        ls.creationSounds = Assets.fenceUp;
        ls.deletionSounds = Assets.fenceDown;
        // The first fence sound plays at full volume and the others at 0.6.
        ls.firstFenceVol = 1f;
        ls.otherFenceVol = 0.6f;
        // This 0.03 interval equals the frameTime each FencePart is given.
        ls.timeBetweenPosts = 0.03f;
        ls.hintAnts = Assets.hintMat;
        ls.hintAntsReverse = Assets.hintMatReverse;
        ls.darkLine = new Color(0.2f, 0.2f, 0.2f);
        return ls;
    }

    /// <summary>
    /// The fence part is created with no sprite and a 0.03 frame time. Its animation type decides
    /// which fence frames it uses.
    /// </summary>
    static FenceSprite FencePart(string name, Transform parent, SpriteManager.AnimationType type)
    {
        SpriteRenderer sr = Sprite(name, parent, null, orderFence);
        FenceSprite fs = sr.gameObject.AddComponent<FenceSprite>();
        fs.fenceType = type;
        fs.frameTime = 0.03f;
        return fs;
    }

    static GameObject MakeBrickHor(Transform r)
    {
        GameObject go = SceneKit.Obj("BrickHor", r);
        BrickWall bw = go.AddComponent<BrickWall>();
        bw.walls = new SpriteRenderer[] { Sprite("Wall", go.transform, null, orderWall) };
        // The posts sit half a unit either side of the wall centre, like the fence posts.
        bw.posts = new SpriteRenderer[] { Sprite("LeftPost", go.transform, null, orderWall, -0.5f), Sprite("RightPost", go.transform, null, orderWall, 0.5f) };
        bw.shadow = SceneKit.Obj("Shadow", go.transform);
        return go;
    }

    static GameObject MakeBrickVer(Transform r)
    {
        GameObject go = SceneKit.Obj("BrickVer", r);
        go.AddComponent<VerticalBrickWall>().mainWallPart = Sprite("Wall", go.transform, null, orderWall);
        return go;
    }

    static ElectorateWonParticles MakeParticles(string name, Transform r)
    {
        GameObject go = SceneKit.Obj(name, r);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = ps.main;
        main.duration = 1f;
        // Each particle starts at a random speed between 2 and 4 and lives for 1 second, within a
        // 1-second emission cycle.
        main.startSpeed = new ParticleSystem.MinMaxCurve(2f, 4f);
        main.startLifetime = new ParticleSystem.MinMaxCurve(1f);
        ElectorateWonParticles p = go.AddComponent<ElectorateWonParticles>();
        p.ps = ps;
        return p;
    }
}

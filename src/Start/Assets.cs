// Start code: the placeholder assets the scenes and prefabs point at (sprites, clips, materials,
// textures). Sprite names are chosen so that the screen picture reads: a voter frame starts with
// its party letter (R or B), regions are r / b / _, fences - and |, walls = and #, posts +.
using UnityEngine;

/// <summary>
/// Every field here stays null until Build assigns it, so anything that copies these references,
/// such as GridScene.Build, has to run after Build. Build replaces each field with a new object on
/// every call.
/// </summary>
public static class Assets
{
    /// <summary>
    /// The position of each name becomes its Biome value through the cast in Build, so index 0 is
    /// tagged as the first Biome member. GridScene treats Assets.biomes[0] as the normal biome.
    /// Reordering this array changes which sprite set each biome gets.
    /// </summary>
    public static readonly string[] biomeNames = { "normal", "city", "beach" };

    // voter frames: one animation per mood, registered in Resources under "<animName>/red|blue"
    public static readonly string[] moodNames = { "sad", "happy", "neutral", "attention", "waveLeft", "waveRight" };
    /// <summary>
    /// This count is shared by the registration loop in Build and by GridScene.Mood, which sizes
    /// hatCoords with it, so the two stay in step. With 6 moods and 2 frames, Build makes 24
    /// Resources.Add calls, 12 per colour.
    /// </summary>
    public const int framesPerAnim = 2;

    public static Sprite dot, fencePost, hand, mapPixel;
    public static Sprite[] hatsRed, hatsBlue;
    public static BiomeController.BiomeElements[] biomes;
    public static Sprite bronze, silver, gold, noMedal, clock, lockIcon, newBest;
    public static Sprite ticked, unticked, cover, dim, bubble, bubbleInverted, loading;
    public static Sprite redFace, blueFace, spyFace;

    public static Material hintMat, hintMatReverse, lineOn, lineOff, voterMat;
    public static Material cbBlue, cbRed, cbNone;

    public static AudioClip menuMusic, gameMusic;
    public static AudioClip buttonDown, buttonUp, unlock, swipeBack, swipeForward, regionFormed;
    public static AudioClip callAppeared, victoryStinger, fundTick, fundTickFinal;
    public static AudioClip[] fenceUp, fenceDown, medalSounds, redVoice, blueVoice, spyVoice;

    // Builds every asset again and registers the voter frames; called by Prefabs.Ensure after
    // Engine.Reset has cleared Resources.
    public static void Build()
    {
        // Each sprite is a bare Sprite carrying only a name, made by S.
        dot = S(".");
        fencePost = S("+post");
        hand = S("hand");
        mapPixel = S("o");
        hatsRed = new Sprite[] { S("Rhat"), S("Rcap") };
        hatsBlue = new Sprite[] { S("Bhat"), S("Bcap") };

        // The array is sized from biomeNames, so each name gets exactly one entry, filled in place
        // by index.
        biomes = new BiomeController.BiomeElements[biomeNames.Length];
        for (int i = 0; i < biomeNames.Length; i++)
        {
            string b = biomeNames[i];
            biomes[i].thisBiome = (BiomeController.Biome)i;
            // For b = "city", this gives "-city0", "-city1" and "-city2". Horizontal and vertical
            // fences get three frames each and posts get two. FenceSprite's FrameCount reads these
            // lengths through SpriteManager, so a build or take-down animation runs 3 frames for a
            // panel and 2 for a post.
            biomes[i].fenceH = new Sprite[] { S("-" + b + "0"), S("-" + b + "1"), S("-" + b + "2") };
            biomes[i].fenceV = new Sprite[] { S("|" + b + "0"), S("|" + b + "1"), S("|" + b + "2") };
            biomes[i].fenceP = new Sprite[] { S("+" + b + "0"), S("+" + b + "1") };
            biomes[i].wallPost = S("+" + b + "Post");
            biomes[i].wallHor = S("=" + b);
            biomes[i].wallVer = S("#" + b);
            // The background is a one-element array.
            biomes[i].backgroundSprite = new Sprite[] { S("~" + b) };
            biomes[i].nonRegionSprite = S("_" + b);
            biomes[i].blueSprite = S("b" + b);
            biomes[i].redSprite = S("r" + b);
        }

        bronze = S("bronze");
        silver = S("silver");
        gold = S("gold");
        noMedal = S("noMedal");
        clock = S("clock");
        lockIcon = S("lock");
        newBest = S("newBest");
        ticked = S("ticked");
        unticked = S("unticked");
        cover = S("cover");
        dim = S("dim");
        bubble = S("bubble");
        bubbleInverted = S("bubbleInverted");
        loading = S("loading");
        redFace = S("redManager");
        blueFace = S("blueManager");
        spyFace = S("spy");

        hintMat = M("hint");
        hintMatReverse = M("hintReverse");
        lineOn = M("lineOn");
        lineOff = M("lineOff");
        voterMat = M("voter");
        cbBlue = M("cbBlue");
        cbRed = M("cbRed");
        cbNone = M("cbNone");

        // C sizes each clip as seconds × 8000 samples, rounded. For example, 120 s gives 960000
        // samples and 0.1 s gives 800.
        menuMusic = C("menuMusic", 120f);
        gameMusic = C("gameMusic", 120f);
        buttonDown = C("buttonDown", 0.1f);
        buttonUp = C("buttonUp", 0.1f);
        unlock = C("unlock", 0.5f);
        swipeBack = C("swipeBack", 0.2f);
        swipeForward = C("swipeForward", 0.2f);
        regionFormed = C("regionFormed", 0.3f);
        callAppeared = C("callAppeared", 0.3f);
        victoryStinger = C("victory", 0.5f);
        fundTick = C("fundTick", 0.1f);
        fundTickFinal = C("fundTickFinal", 0.2f);
        fenceUp = new AudioClip[] { C("fenceUp1", 0.2f), C("fenceUp2", 0.2f) };
        fenceDown = new AudioClip[] { C("fenceDown1", 0.2f), C("fenceDown2", 0.2f) };
        medalSounds = new AudioClip[] { C("medal1", 0.3f), C("medal2", 0.3f), C("medal3", 0.3f) };
        redVoice = new AudioClip[] { C("redVoice1", 0.1f), C("redVoice2", 0.1f) };
        blueVoice = new AudioClip[] { C("blueVoice1", 0.1f), C("blueVoice2", 0.1f) };
        spyVoice = new AudioClip[] { C("spyVoice1", 0.1f), C("spyVoice2", 0.1f) };

        // the voters' animation frames, loaded back by SpriteManager.GetEditorSprites
        for (int m = 0; m < moodNames.Length; m++)
        {
            for (int f = 0; f < framesPerAnim; f++)
            {
                // For m = "sad", the keys "sad/red" and "sad/blue" get "Rsad0" and "Bsad0" first,
                // then "Rsad1" and "Bsad1". The outer loop runs over moods and the inner loop over
                // frames, so each key receives its frames in order.
                Resources.Add(moodNames[m] + "/red", S("R" + moodNames[m] + f));
                Resources.Add(moodNames[m] + "/blue", S("B" + moodNames[m] + f));
            }
        }
    }

    // A map given as rows of characters, top row first: R red, B blue, any other letter white,
    // '.' stays black (no voter).
    public static Texture2D Map(string name, string[] rows)
    {
        // The width comes from the first row, so rows must hold at least one entry. With an empty
        // array, rows[0] throws.
        int h = rows.Length;
        int w = rows[0].Length;
        Texture2D tex = new Texture2D(w, h);
        tex.name = name;
        for (int y = 0; y < h; y++)
        {
            // The texture's y = 0 is its bottom row, so rows are read from the end. With h = 3, y
            // = 0 reads rows[2] and y = 2 reads rows[0].
            string row = rows[h - 1 - y];
            for (int x = 0; x < w; x++)
            {
                // A row shorter than the first is padded with '.', and characters past the first
                // row's length are never read.
                char c = x < row.Length ? row[x] : '.';
                if (c == 'R')
                {
                    tex.SetPixel(x, y, Color.red);
                }
                else if (c == 'B')
                {
                    tex.SetPixel(x, y, Color.blue);
                }
                else if (c != '.')
                {
                    tex.SetPixel(x, y, Color.white);
                }
            }
        }
        return tex;
    }

    /// <summary>
    /// Sprites are told apart only by this name. GridScene passes got.name as an animation event
    /// argument.
    /// </summary>
    static Sprite S(string name)
    {
        return new Sprite { name = name };
    }

    static Material M(string name)
    {
        return new Material { name = name };
    }

    /// <summary>
    /// Each clip is a mono, non-streamed clip at 8000 Hz, created silent.
    /// </summary>
    static AudioClip C(string name, float seconds)
    {
        const int frequency = 8000;
        return AudioClip.Create(name, Mathf.RoundToInt(seconds * frequency), 1, frequency, false);
    }
}

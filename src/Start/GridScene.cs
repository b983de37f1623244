// Start code: scene 1 "RandomisedGrid", where a level is played. LevelLoader (or CustomLevelSelect)
// fills in the level once the scene has loaded and starts the grid.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build creates every object of the level scene in code and wires references directly between
/// them, so the order of steps matters. Assets and Prefabs must be filled first, and an object
/// passed to another builder must already exist. UI made later sits above earlier siblings on the
/// canvas.
/// </summary>
public static class GridScene
{
    /// <summary>
    /// These lists are handed to LoadingTextAnim in MakeLoading.
    /// </summary>
    static readonly string[] loadingVerbs = { "Counting", "Sorting", "Painting", "Stacking", "Polishing" };
    static readonly string[] loadingNouns = { "ballots", "fences", "voters", "posters", "districts" };

    public static void Build()
    {
        // This must run first. The assignments below copy references out of Assets and Prefabs,
        // and before Ensure those would still be null.
        Prefabs.Ensure();
        LevelSelectScene.MakePersistentManagers();
        Camera cam = SceneKit.MakeCamera(5f);
        // A z of -5 puts the camera behind the z = 0 plane, so objects at z = 0 lie ahead along
        // its default forward axis.
        cam.transform.position = new Vector3(0f, 0f, -5f);

        // world-side managers
        MakeLooks();
        new GameObject("SpriteOrderer").AddComponent<SpriteOrderer>();
        // A line is picked only within 0.4 units of its centre. With grid.spacer set to 1 below, a
        // pointer 0.3 from one centre picks that line, while a pointer 0.5 from every centre picks
        // none.
        new GameObject("SelectionController").AddComponent<SelectionController>().maxLineDistance = 0.4f;
        HintSystem hints = new GameObject("HintSystem").AddComponent<HintSystem>();
        hints.hintMat = Assets.hintMat;
        hints.hintMatReverse = Assets.hintMatReverse;
        hints.antSpeed = 1f;
        // Each target is shared by two users: a score text's WinParticleDestinationAnchor and the
        // grid's particle target for the same colour.
        Transform redTarget = new GameObject("RedTarget").transform;
        Transform blueTarget = new GameObject("BlueTarget").transform;
        GameObject victoryParticles = SceneKit.Obj("VictoryParticles", null, typeof(ParticleSystem));
        // The particles stay inactive until something else switches them on.
        victoryParticles.SetActive(false);

        Transform canvas = SceneKit.UiObj("Canvas", null).transform;

        // top of the screen: scores, district size, timer
        UiController ui = new GameObject("UiController").AddComponent<UiController>();
        ui.playerScoreText = SceneKit.MakeText("PlayerScore", canvas);
        // The score texts sit at x 300 and 780 on y 1750. Their gain markers below reuse the same
        // x values at y 1650, so each gain appears just under its score.
        ui.playerScoreText.transform.position = new Vector3(300f, 1750f, 0f);
        ui.playerScoreAnim = ui.playerScoreText.gameObject.AddComponent<Animator>();
        ui.playerScoreText.gameObject.AddComponent<WinParticleDestinationAnchor>().destination = redTarget;
        ui.enemyScoreText = SceneKit.MakeText("EnemyScore", canvas);
        ui.enemyScoreText.transform.position = new Vector3(780f, 1750f, 0f);
        ui.enemyScoreAnim = ui.enemyScoreText.gameObject.AddComponent<Animator>();
        ui.enemyScoreText.gameObject.AddComponent<WinParticleDestinationAnchor>().destination = blueTarget;
        ScoreIncreaseMarker playerGain = Marker("PlayerGain", canvas, true, 300f);
        ScoreIncreaseMarker enemyGain = Marker("EnemyGain", canvas, false, 780f);
        Text districtSize = SceneKit.MakeText("DistrictSize", canvas);
        LevelTimer timer = new GameObject("LevelTimer").AddComponent<LevelTimer>();
        timer.text = SceneKit.MakeText("Timer", canvas, "0:00");

        // the grid
        RandomGrid grid = new GameObject("Grid").AddComponent<RandomGrid>();
        grid.voterPrefab = Prefabs.voter;
        grid.lsPrefab = Prefabs.line;
        grid.spacer = 1f;
        grid.brickHor = Prefabs.brickHor;
        grid.brickVer = Prefabs.brickVer;
        grid.regionFormed = Assets.regionFormed;
        grid.orthCams = new Camera[] { cam };
        grid.tutHand = Prefabs.tutorialHand;
        grid.playerSIM = playerGain;
        grid.enemySIM = enemyGain;
        grid.topPanel = (RectTransform)SceneKit.UiObj("TopPanel", canvas, 540f, 1600f).transform;
        grid.bottomPanel = (RectTransform)SceneKit.UiObj("BottomPanel", canvas, 540f, 350f).transform;
        grid.leftAnchor = (RectTransform)SceneKit.UiObj("LeftAnchor", canvas, 40f, 960f).transform;
        grid.rightAnchor = (RectTransform)SceneKit.UiObj("RightAnchor", canvas, 1040f, 960f).transform;
        grid.redParticles = Prefabs.redParticles;
        grid.blueParticles = Prefabs.blueParticles;
        grid.redParticlesTarget = redTarget;
        grid.blueParticlesTarget = blueTarget;
        grid.elCountText = districtSize;

        // bottom bar: menu and hint; it slides away while Call Election shows
        GameObject bottomBar = SceneKit.UiObj("BottomBar", canvas, 540f, 150f);
        Animator barAnim = bottomBar.AddComponent<Animator>();
        GameObject barContents = SceneKit.UiObj("BarContents", bottomBar.transform, 540f, 150f);
        // The button starts with no listener. The MenuButton has to exist on the same object
        // before its BringUpMenu can be added as the click handler.
        Button menu = SceneKit.MakeButton("Menu", barContents.transform, null);
        menu.onClick.AddListener(menu.gameObject.AddComponent<MenuButton>().BringUpMenu);
        Button hintButton = SceneKit.MakeButton("Hint", barContents.transform, () => RandomGrid.instance.GetHint());
        // The part list and both events use "BarContents", the name given to the child at 516. The
        // event string must match that name for the part to be found.
        bottomBar.AddComponent<AnimatorEffects>().parts = new GameObject[] { barContents };
        barAnim.AddEvent("Exit", true, "HidePart", 0f, "BarContents");
        barAnim.AddEvent("Exit", false, "ShowPart", 0f, "BarContents");
        // The bar starts hidden.
        bottomBar.SetActive(false);

        CallElectionButton call = new GameObject("CallElectionButton").AddComponent<CallElectionButton>();
        call.buttonAppearedSound = Assets.callAppeared;
        // The click goes through CallElectionButton.instance when pressed, not through the local
        // call variable.
        Button callButt = SceneKit.MakeButton("CallElection", canvas, () => CallElectionButton.instance.CallElection());
        call.theButt = callButt.gameObject;
        call.buttonAnim = callButt.gameObject.AddComponent<Animator>();
        // The button starts hidden.
        callButt.gameObject.SetActive(false);

        // the results: top bar counters, next-level needs, victory screen
        GameObject topBar = SceneKit.UiObj("TopBar", canvas, 540f, 1850f);
        GameObject nextLevel = SceneKit.UiObj("NextLevel", canvas, 540f, 1700f);
        Animator nextLevelAnim = nextLevel.AddComponent<Animator>();
        SceneKit.MakeText("NextLevelTitle", nextLevel.transform, "Next district needs");
        // Each counter gets its own next-level needs text, made first as an argument. The medals
        // counter has doCash false and reads the "Stars" total; the funds counter has doCash true
        // and reads "EXP".
        StarCounter medalsCounter = Counter("MedalsCounter", topBar.transform, false, Needs("NextMedalsNeeded", nextLevel.transform, false));
        StarCounter fundsCounter = Counter("FundsCounter", topBar.transform, true, Needs("NextFundsNeeded", nextLevel.transform, true));
        // The top bar lists itself under hideOnStart.
        topBar.AddComponent<AnimatorEffects>().hideOnStart = new GameObject[] { topBar };
        // The needs panel starts hidden.
        nextLevel.SetActive(false);

        GameController gc = new GameObject("GameController").AddComponent<GameController>();
        gc.partyColours = new GameController.PartyColour[]
        {
            new GameController.PartyColour { party = GameController.Party.Red, colour = Color.red },
            new GameController.PartyColour { party = GameController.Party.Blue, colour = Color.blue },
        };
        gc.topMoneyBar = topBar;
        gc.nextLevReqs = nextLevelAnim;
        gc.victoryParticles = victoryParticles;
        gc.victoryStinger = Assets.victoryStinger;
        // MakeVictory fills the victory and next-level fields on gc. It returns the victory
        // animator, which MakeMenuBox needs later.
        Animator vicAnim = MakeVictory(gc, canvas, medalsCounter, fundsCounter);

        GameObject tutorial = new GameObject("TutorialController");
        TutorialController tc = tutorial.AddComponent<TutorialController>();
        // The hint button and the timer text are the objects hidden while the tutorial runs.
        tc.hideInTutorial = new GameObject[] { hintButton.gameObject, timer.text.gameObject };
        tc.teamSelect = MakeTeamSelect(canvas);

        // This runs after the bottom bar and the victory screen exist, because the menu takes both
        // of their animators.
        MakeMenuBox(canvas, barAnim, vicAnim);
        MakePopup(canvas);
        SceneKit.MakeManagers(canvas);

        // The black screen, the loading panel and the transition are created last, so they draw
        // over every earlier child of the canvas.
        GameObject black = SceneKit.UiObj("BlackScreen", canvas);
        black.AddComponent<Image>().sprite = Assets.dim;
        BlackScreen bs = black.AddComponent<BlackScreen>();
        bs.fadeInSpeed = 2f;
        bs.fadeOutSpeed = 2f;

        grid.loadingText = MakeLoading(canvas);
        SceneKit.MakeTransition(canvas);
    }

    // What the voters, lines and walls draw with: biomes (normal is the inspector default, for a
    // custom level), sprites with the voters' frames loaded from Resources, colour-blind mode.
    public static void MakeLooks()
    {
        BiomeController biomes = new GameObject("BiomeController").AddComponent<BiomeController>();
        // BiomeController gets a copy of the array, so replacing one of its entries leaves
        // Assets.biomes as it was.
        biomes.biomes = (BiomeController.BiomeElements[])Assets.biomes.Clone();
        biomes.currentBiome = Assets.biomes[0];
        biomes.setBiomeTo = BiomeController.Biome.normal;
        // This loads the voter frames from the Resources entries Assets.Build registered under
        // "<mood>/red" and "<mood>/blue".
        MakeSpriteManager().GetEditorSprites();
        MakeColourBlindManager();
    }

    static SpriteManager MakeSpriteManager()
    {
        SpriteManager sm = new GameObject("SpriteManager").AddComponent<SpriteManager>();
        // Fences start with the biome 0 frames: three horizontal, three vertical and two posts.
        sm.horFences = Assets.biomes[0].fenceH;
        sm.verFences = Assets.biomes[0].fenceV;
        sm.fencePosts = Assets.biomes[0].fenceP;
        sm.hatsAndHairRed = Assets.hatsRed;
        sm.hatsAndHairBlue = Assets.hatsBlue;
        // Each name must match an entry of Assets.moodNames, or the Resources keys will not line
        // up. Note the spelling "waveLeft" and "waveRight" used for wavingLeft and wavingRight.
        sm.sad = Mood("sad");
        sm.happy = Mood("happy");
        sm.neutral = Mood("neutral");
        sm.attention = Mood("attention");
        sm.wavingLeft = Mood("waveLeft");
        sm.wavingRight = Mood("waveRight");
        return sm;
    }

    // one animation per mood; its frames come from Resources "<animName>/red" and "/blue"
    static SpriteManager.Mood Mood(string animName)
    {
        SpriteManager.AnimationData anim = new SpriteManager.AnimationData();
        anim.animName = animName;
        // At 15 fps, the two frames of an animation take about 0.13 s per cycle.
        anim.fps = 15f;
        // There is one hat position per frame, so the array length follows Assets.framesPerAnim.
        anim.hatCoords = new Vector2[Assets.framesPerAnim];
        for (int i = 0; i < anim.hatCoords.Length; i++)
        {
            // (16, 16) puts the hat exactly on the figure
            anim.hatCoords[i] = new Vector2(16f, 16f);
        }
        SpriteManager.Mood mood = new SpriteManager.Mood();
        mood.name = animName;
        mood.animsInThisMood = new SpriteManager.AnimationData[] { anim };
        return mood;
    }

    static void MakeColourBlindManager()
    {
        ColourBlindManager cb = new GameObject("ColourBlindManager").AddComponent<ColourBlindManager>();
        cb.alternateBlueMatt = Assets.cbBlue;
        cb.alternateRedMatt = Assets.cbRed;
        cb.alternateNoneMatt = Assets.cbNone;
        cb.alternateBlueText = new Color(0.1f, 0.4f, 1f);
        cb.alternateRedText = new Color(1f, 0.5f, 0f);
        cb.blueTint = new Color(0.6f, 0.8f, 1f);
        cb.redTint = new Color(1f, 0.7f, 0.4f);
    }

    static ScoreIncreaseMarker Marker(string name, Transform canvas, bool red, float x)
    {
        Text t = SceneKit.MakeText(name, canvas);
        t.transform.position = new Vector3(x, 1650f, 0f);
        ScoreIncreaseMarker m = t.gameObject.AddComponent<ScoreIncreaseMarker>();
        m.red = red;
        m.redCol = new Color(0.8f, 0.1f, 0.1f);
        m.blueCol = new Color(0.1f, 0.2f, 0.8f);
        m.inTime = 0.2f;
        m.holdTime = 0.6f;
        m.outTime = 0.3f;
        m.moveUpBy = 40f;
        m.moveUpSpeed = 120f;
        return m;
    }

    /// <summary>
    /// The counter shows on the text it sits on and passes its totals to the needs text it is
    /// given.
    /// </summary>
    static StarCounter Counter(string name, Transform parent, bool doCash, NextLevelRequirements needs)
    {
        Text t = SceneKit.MakeText(name, parent);
        StarCounter sc = t.gameObject.AddComponent<StarCounter>();
        sc.text = t;
        sc.doCash = doCash;
        sc.nextLevelReqs = needs;
        return sc;
    }

    /// <summary>
    /// The needs text uses the same doCash flag as its counter, so medals and funds each get their
    /// own requirement line.
    /// </summary>
    static NextLevelRequirements Needs(string name, Transform parent, bool doCash)
    {
        Text t = SceneKit.MakeText(name, parent);
        NextLevelRequirements n = t.gameObject.AddComponent<NextLevelRequirements>();
        n.doCash = doCash;
        return n;
    }

    static Animator MakeVictory(GameController gc, Transform canvas, StarCounter medalsCounter, StarCounter fundsCounter)
    {
        GameObject victory = SceneKit.UiObj("Victory", canvas);
        Animator vicAnim = victory.AddComponent<Animator>();
        // MedalsCue lets the medals be handed out one second after the level is won.
        victory.AddComponent<MedalsCue>().delay = 1f;
        gc.victoryUI = victory;
        Transform v = victory.transform;
        SceneKit.MakeText("LevelComplete", v, "Election won!");

        GameObject medalsGo = SceneKit.UiObj("Medals", v);
        medalsGo.AddComponent<VerticalLayoutGroup>();
        ScoreController sc = medalsGo.AddComponent<ScoreController>();
        // There are three medals, bronze, silver and gold, each starting on the noMedal sprite.
        // Only the first carries a caption.
        sc.medals = new Medal[]
        {
            MakeMedal("Medal1", medalsGo.transform, Assets.bronze, "Finish the level"),
            MakeMedal("Medal2", medalsGo.transform, Assets.silver, ""),
            MakeMedal("Medal3", medalsGo.transform, Assets.gold, ""),
        };
        sc.medalSounds = Assets.medalSounds;
        sc.topBarMedalsCounter = medalsCounter;
        sc.bestTimeText = SceneKit.MakeText("BestTime", v);
        sc.bestTimeIcon = SceneKit.MakeImage("BestTimeIcon", v, Assets.clock).gameObject;
        sc.newBestIcon = SceneKit.MakeImage("NewBest", v, Assets.newBest).gameObject;
        sc.shareText = SceneKit.MakeText("ShareText", v);

        GameObject funds = SceneKit.UiObj("Funds", v);
        EndGameCoinCounter coins = funds.AddComponent<EndGameCoinCounter>();
        coins.text = SceneKit.MakeText("FundsEarned", funds.transform);
        coins.multText = SceneKit.MakeText("MedalMultiplier", funds.transform);
        // Pressing this button calls DoubleCoins on the same EndGameCoinCounter. The button starts
        // hidden.
        coins.doubleCoinButt = SceneKit.MakeButton("DoubleFunds", funds.transform, coins.DoubleCoins).gameObject;
        coins.cashAnim = funds.AddComponent<Animator>();
        // the button comes up with the count of the funds
        funds.AddComponent<AnimatorEffects>().parts = new GameObject[] { coins.doubleCoinButt };
        // "DoubleFunds" matches the button's name from MakeButton.
        coins.cashAnim.AddEvent("CountUp", true, "ShowPart", 0f, "DoubleFunds");
        coins.doubleCoinButt.SetActive(false);
        coins.coinsPerUpdate = 1;
        coins.updateTime = 0.05f;
        coins.minUpdateTime = 0.02f;
        coins.countSpeedIncreaser = 0.002f;
        coins.coinNumberIncrease = 2;
        coins.adMultiplier = 2f;
        coins.fundTick = Assets.fundTick;
        coins.fundTickFinal = Assets.fundTickFinal;
        coins.topBarFundsCounter = fundsCounter;

        GameObject bar = SceneKit.UiObj("VictoryBar", v, 540f, 200f);
        // MenuBox.instance is read only when the button is clicked. That is why the lambda works
        // even though MenuBox is made later in Build.
        Button next = SceneKit.MakeButton("Next", bar.transform, () => MenuBox.instance.NextLevel());
        ButtonChildPositioner bcp = next.gameObject.AddComponent<ButtonChildPositioner>();
        bcp.downBy = -8f;
        NextLevelButton nlb = next.gameObject.AddComponent<NextLevelButton>();
        nlb.text = SceneKit.MakeText("NextLabel", next.transform, "Next");
        nlb.lockedColour = Color.grey;
        nlb.origColour = Color.white;
        // The lock image is named "NextLock", which the Unlocked event uses to hide it 0.6 s in.
        Image nextLock = SceneKit.MakeImage("NextLock", next.transform, Assets.lockIcon);
        nlb.lockIcon = nextLock.gameObject.AddComponent<Animator>();
        nextLock.gameObject.AddComponent<AnimatorEffects>().parts = new GameObject[] { nextLock.gameObject };
        nlb.lockIcon.AddEvent("Unlocked", true, "HidePart", 0.6f, "NextLock");
        SceneKit.MakeButton("Replay", bar.transform, () => MenuBox.instance.ReplayLevel());
        SceneKit.MakeButton("Main", bar.transform, () => MenuBox.instance.BackToMain());
        Text finalLevel = SceneKit.MakeText("FinalLevel", bar.transform, "You have drawn every district there is!");
        // The final-level text starts hidden. The buttons in killIfFinalLevelBottomBar and this
        // text are handed to GameController to switch between.
        finalLevel.gameObject.SetActive(false);

        gc.nextLevelButt = nlb;
        gc.killIfFinalLevelBottomBar = new GameObject[] { next.gameObject };
        gc.finalLevelBottomBar = finalLevel.gameObject;
        return vicAnim;
    }

    // a medal: getting it plays its sound, brings it to the front and shows it, then reports back
    static Medal MakeMedal(string name, Transform parent, Sprite got, string text)
    {
        // The image starts on noMedal. The earned sprite is held in fx.sprites and picked out by
        // got.name in the ShowSprite event.
        Image im = SceneKit.MakeImage(name, parent, Assets.noMedal);
        Medal m = im.gameObject.AddComponent<Medal>();
        m.text = SceneKit.MakeText(name + "Text", im.transform, text);
        Animator anim = im.gameObject.AddComponent<Animator>();
        AnimatorEffects fx = im.gameObject.AddComponent<AnimatorEffects>();
        fx.image = im;
        fx.sprites = new Sprite[] { got };
        anim.AddEvent("GotStar", true, "PlaySound");
        anim.AddEvent("GotStar", true, "GetOnTop");
        anim.AddEvent("GotStar", true, "ShowSprite", 0f, got.name);
        // FinishAnimation fires half a second after the other GotStar events, once the medal has
        // been shown.
        anim.AddEvent("GotStar", true, "FinishAnimation", 0.5f);
        return m;
    }

    static OnboardingTeamSelect MakeTeamSelect(Transform canvas)
    {
        GameObject go = SceneKit.UiObj("TeamSelect", canvas);
        OnboardingTeamSelect ots = go.AddComponent<OnboardingTeamSelect>();
        Animator anim = go.AddComponent<Animator>();
        SceneKit.MakeText("TeamQuestion", go.transform, "Which side are you on?");
        SceneKit.MakeButton("PickRed", go.transform, ots.PickRed);
        SceneKit.MakeButton("PickBlue", go.transform, ots.PickBlue);
        go.AddComponent<AnimatorEffects>().parts = new GameObject[] { go };
        // Picking either side runs the same sequence: an audio burst for myTeam at once, then
        // SelectedTeamAnimDone and hiding "TeamSelect", the name given at 753, after one second.
        foreach (string picked in new[] { "PickedRed", "PickedBlue" })
        {
            anim.AddEvent(picked, true, "AudioBurst", 0f, CampaignManagerManagerManager.ManagerType.myTeam);
            anim.AddEvent(picked, true, "SelectedTeamAnimDone", 1f);
            anim.AddEvent(picked, true, "HidePart", 1f, "TeamSelect");
        }
        // The panel starts hidden.
        go.SetActive(false);
        return ots;
    }

    static void MakeMenuBox(Transform canvas, Animator barAnim, Animator vicAnim)
    {
        GameObject go = SceneKit.UiObj("MenuBox", canvas);
        go.AddComponent<Animator>();
        MenuBox box = go.AddComponent<MenuBox>();
        Transform t = go.transform;
        box.bottomBarAnim = barAnim;
        // The bottom bar's animator is both the one the menu drives and the one told when an exit
        // happens.
        box.letKnowWhenExitHappens = new Animator[] { barAnim };
        box.vicScreen = vicAnim;
        box.tickedBox = Assets.ticked;
        box.untickedBox = Assets.unticked;
        box.tickedTextCol = Color.black;
        box.untickedTextCol = Color.grey;

        SceneKit.MakeText("MenuTitle", t, "Menu");
        SceneKit.MakeButton("CloseMenu", t, box.Dismiss);
        Button music = SceneKit.MakeButton("MuteMusic", t, box.MuteMusic);
        box.musicMutedCheckbox = SceneKit.MakeImage("MusicBox", music.transform, Assets.unticked);
        box.musicText = SceneKit.MakeText("MusicLabel", music.transform, "Mute music");
        Button sfx = SceneKit.MakeButton("MuteSfx", t, box.MuteSFX);
        box.sfxMutedCheckbox = SceneKit.MakeImage("SfxBox", sfx.transform, Assets.unticked);
        box.sfxText = SceneKit.MakeText("SfxLabel", sfx.transform, "Mute sounds");
        // a toggle: it flips the mode and ticks its own box and label
        Button cb = SceneKit.MakeButton("ColourBlind", t, null);
        box.colBLindCheckbox = SceneKit.MakeImage("ColourBlindBox", cb.transform, Assets.unticked);
        // The handler reads box.cBlindText, which is only assigned at 801. It works because the
        // lambda runs on click, after Build has finished.
        cb.onClick.AddListener(() =>
        {
            ColourBlindManager.instance.SwitchMode(!ColourBlindManager.instance.modeIsActive);
            box.colBLindCheckbox.sprite = ColourBlindManager.instance.modeIsActive ? box.tickedBox : box.untickedBox;
            box.cBlindText.color = ColourBlindManager.instance.modeIsActive ? box.tickedTextCol : box.untickedTextCol;
        });
        box.cBlindText = SceneKit.MakeText("ColourBlindLabel", cb.transform, "Colour-blind mode");
        SceneKit.MakeButton("SwitchTeam", t, box.SwitchTeam);
        SceneKit.MakeButton("MenuMain", t, box.BackToMain);
        SceneKit.MakeButton("Link", t, () => box.GoToUrl("https://example.org/districts"));
    }

    static void MakePopup(Transform canvas)
    {
        GameObject go = SceneKit.UiObj("Popup", canvas);
        go.AddComponent<Image>();
        Animator anim = go.AddComponent<Animator>();
        PopupBox popup = go.AddComponent<PopupBox>();
        popup.fillRate = 2;
        popup.fillSpeed = 0.02f;
        popup.rightWayBubble = Assets.bubble;
        popup.invertedBubble = Assets.bubbleInverted;

        // the speech bubble, on screen while the popup is
        GameObject bubble = SceneKit.UiObj("Bubble", go.transform);
        Transform b = bubble.transform;
        popup.text = SceneKit.MakeText("PopupText", b);
        // Every popup button closes the popup with true except Cancel, which passes false. All of
        // them start hidden.
        popup.justOkButt = PopupButton("Ok", b, () => popup.DismissPopup(true));
        popup.okButt = PopupButton("Accept", b, () => popup.DismissPopup(true));
        popup.cancelButt = PopupButton("Cancel", b, () => popup.DismissPopup(false));
        popup.nextButt = PopupButton("NextLine", b, () => popup.DismissPopup(true));
        popup.watchAdButt = PopupButton("WatchAd", b, () => popup.DismissPopup(true));
        bubble.SetActive(false);

        // "Bubble" in both events is the name given to the child at 819.
        go.AddComponent<AnimatorEffects>().parts = new GameObject[] { bubble };
        anim.AddEvent("OnScreen", true, "ShowPart", 0f, "Bubble");
        anim.AddEvent("OnScreen", false, "HidePart", 0f, "Bubble");
        // ClosedPopUp fires 0.3 s after the bubble is hidden on leaving OnScreen.
        anim.AddEvent("OnScreen", false, "ClosedPopUp", 0.3f);
    }

    static GameObject PopupButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
    {
        // The button is created with its listener and then deactivated, so the popup shows only
        // the buttons it needs.
        GameObject go = SceneKit.MakeButton(name, parent, onClick).gameObject;
        go.SetActive(false);
        return go;
    }

    static LoadingTextAnim MakeLoading(Transform canvas)
    {
        Image panel = SceneKit.MakeImage("Loading", canvas, Assets.loading);
        Text t = SceneKit.MakeText("LoadingText", panel.transform);
        LoadingTextAnim lta = t.gameObject.AddComponent<LoadingTextAnim>();
        lta.text = t;
        lta.verbs = loadingVerbs;
        lta.nouns = loadingNouns;
        lta.myParent = panel;
        lta.animTime = 0.25f;
        lta.fadeInSpeed = 3f;
        lta.fadeOutSpeed = 3f;
        lta.lowBlue = new Color(0.3f, 0.4f, 0.8f);
        lta.highBlue = new Color(0.5f, 0.6f, 1f);
        lta.lowRed = new Color(0.8f, 0.3f, 0.3f);
        lta.highRed = new Color(1f, 0.5f, 0.5f);
        // Both peeps start with no sprite. Their animators, created next, line up with them by
        // index.
        lta.peeps = new Image[] { SceneKit.MakeImage("Peep1", panel.transform, null), SceneKit.MakeImage("Peep2", panel.transform, null) };
        lta.jumpAnims = new Animator[] { lta.peeps[0].gameObject.AddComponent<Animator>(), lta.peeps[1].gameObject.AddComponent<Animator>() };
        // The second peep's jump is offset by half against the first.
        lta.jumpAnimOffsets = new float[] { 0f, 0.5f };
        return lta;
    }
}

// What the victory screen's animation did at its end: once the level is won and the screen shows,
// the medals may be handed out (ScoreController.readyToShowMedals) after a short delay.
public class MedalsCue : MonoBehaviour
{
    public float delay;
    bool cued;

    void Update()
    {
        // The won flag is polled every frame. cued makes the Invoke happen only once per object.
        if (!cued && GameController.instance.won)
        {
            cued = true;
            // Invoke finds the method by this string, so it must match the method name ShowMedals
            // below.
            Invoke("ShowMedals", delay);
        }
    }

    void ShowMedals()
    {
        ScoreController.instance.readyToShowMedals = true;
    }
}

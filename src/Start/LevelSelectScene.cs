// Start code: scene 0 "LevelSelect", the main menu. The persistent managers (their Awake keeps the
// first copy), the level card with Left/Right, options with the custom level, credits, the head.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class LevelSelectScene
{
    /// <summary>
    /// Tap lines for the red manager's head, handed to MainMenuHead in MakeHead as the red set; the
    /// blue set below is kept separate.
    /// </summary>
    static readonly string[] headRed =
    {
        "Ready to draw some districts?",
        "Every vote sits behind a fence.",
        "Tap me again for more advice!",
        "Red needs you, manager.",
    };

    static readonly string[] headBlue =
    {
        "Blue is counting on you.",
        "Good fences make good districts.",
        "Tap me again for more advice!",
        "Let's paint this map blue.",
    };

    /// <summary>
    /// Sentences handed to RandomCreditText on the otherwise empty CreditLine text of the credits
    /// panel.
    /// </summary>
    static readonly string[] creditLines =
    {
        "No fences were harmed in the making of this game.",
        "Thanks for playing!",
        "Made with patience and plenty of tea.",
        "Every voter here is made up.",
    };

    public static void Build()
    {
        // Ensure returns at once while the prefab root exists, so calling it from every scene
        // build costs nothing after the first. It must also run before MakePersistentManagers,
        // which reads Prefabs.sfx.
        Prefabs.Ensure();
        // Built again on every visit to this scene; the copies made here rely on the managers' own
        // Awake to keep only the first.
        MakePersistentManagers();

        SceneKit.MakeCamera(5f);

        // the menu
        Transform canvas = SceneKit.UiObj("Canvas", null).transform;
        // Named "MainPage" because AnimatorEffects finds parts by GameObject name, and the Credits
        // events below hide and show it by that string.
        GameObject mainPage = SceneKit.UiObj("MainPage", canvas);
        NewLevelSelect nls = mainPage.AddComponent<NewLevelSelect>();
        nls.greyedOutText = Color.grey;
        nls.nonGreyText = Color.black;
        nls.minSwipeDist = 150f;
        nls.heldDownTime = 0.5f;
        nls.heldDownGap = 0.3f;
        nls.mainCard = MakeCard("Card", mainPage.transform);
        nls.backupCard = MakeCard("BackupCard", mainPage.transform);
        // The backup card is built with the same layout as the main card but starts inactive, so
        // only the main card shows when the menu opens.
        nls.backupCard.gameObject.SetActive(false);
        // UiObj centres at x 540, so the arrows at x 100 and 980 sit 440 pixels to either side of
        // the card. They pass dir -1 and +1 on to ChangeLevelButton.
        nls.leftButton = ArrowButton("Left", mainPage.transform, -1, 100f);
        nls.rightButton = ArrowButton("Right", mainPage.transform, 1, 980f);

        // The slider object is not under the canvas. It carries the menu manager, the page
        // animator, the page effects and the back-button handling.
        GameObject slider = new GameObject("MenuSlider");
        MenuButtonManager mbm = slider.AddComponent<MenuButtonManager>();
        nls.menuButtMan = mbm;
        // The Options and Credits buttons call the menu manager's methods directly through their
        // click listeners.
        SceneKit.MakeButton("Options", mainPage.transform, mbm.GoToOptions);
        SceneKit.MakeButton("Credits", mainPage.transform, mbm.GoToCredits);
        MakeHead(mainPage.transform);

        // The credits panel is a child of the canvas, not of mainPage, so deactivating the main
        // page does not deactivate it as well.
        mbm.credits = SceneKit.UiObj("CreditsPanel", canvas);
        SceneKit.MakeText("CreditsTitle", mbm.credits.transform, "Credits");
        SceneKit.MakeText("CreditsBody", mbm.credits.transform, "A small puzzle about fences and votes.");
        Text creditLine = SceneKit.MakeText("CreditLine", mbm.credits.transform);
        creditLine.gameObject.AddComponent<RandomCreditText>().possibleSentences = creditLines;
        SceneKit.MakeButton("Back", mbm.credits.transform, mbm.backToMain);

        // The custom-level selectors are built inside the options panel, which also receives the
        // CustomLevelSelect component in MakeCustomLevel.
        mbm.options = SceneKit.UiObj("OptionsPanel", canvas);
        MakeCustomLevel(mbm.options.transform);
        SceneKit.MakeButton("Back", mbm.options.transform, mbm.backToMain);

        mbm.swipeBackSfx = new AudioClip[] { Assets.swipeBack };
        mbm.swipeForwardSfx = new AudioClip[] { Assets.swipeForward };
        mbm.anim = slider.AddComponent<Animator>();
        // When Dir is set to -1 the animator sends the back swipe sound, and it sends
        // ResetLevelDir with a 0.3 argument. Dir set to +1 is handled the same way with the
        // forward sound.
        mbm.anim.AddEvent("Dir", -1, "PlaySwipeBackSound");
        mbm.anim.AddEvent("Dir", -1, "ResetLevelDir", 0.3f);
        mbm.anim.AddEvent("Dir", 1, "PlaySwipeForwardSound");
        mbm.anim.AddEvent("Dir", 1, "ResetLevelDir", 0.3f);
        // the slide between the main page and the options or credits page
        AnimatorEffects pages = slider.AddComponent<AnimatorEffects>();
        // The entries must keep the names "MainPage", "CreditsPanel" and "OptionsPanel", because
        // SetPart compares each part's name with the strings in the events below. A renamed object
        // would silently stop being shown or hidden.
        pages.parts = new GameObject[] { mainPage, mbm.credits, mbm.options };
        // AnimatorEffects.Start deactivates both side panels, so the menu opens on the main page
        // alone.
        pages.hideOnStart = new GameObject[] { mbm.credits, mbm.options };
        // Credits set to true hides the main page. Set back to false, it shows the main page again
        // and hides both side panels.
        mbm.anim.AddEvent("Credits", true, "HidePart", 0f, "MainPage");
        mbm.anim.AddEvent("Credits", false, "ShowPart", 0f, "MainPage");
        mbm.anim.AddEvent("Credits", false, "HidePart", 0f, "CreditsPanel");
        mbm.anim.AddEvent("Credits", false, "HidePart", 0f, "OptionsPanel");
        slider.AddComponent<BackButtonController>().mbm = mbm;

        SceneKit.MakeManagers(canvas);
        SceneKit.MakeTransition(canvas);
    }

    static GameObject ArrowButton(string name, Transform parent, int dir, float x)
    {
        // The button is given a null onClick, so it gets no click listener. The arrow works
        // through the ChangeLevelButton component's OnDown and OnUp instead.
        Button b = SceneKit.MakeButton(name, parent, null);
        b.transform.position = new Vector3(x, 960f, 0f);
        b.gameObject.AddComponent<ChangeLevelButton>().dir = dir;
        return b.gameObject;
    }

    /// <summary>
    /// Called twice, for the main card and the backup card, so both carry identical child names and
    /// fields.
    /// </summary>
    static LevelCard MakeCard(string name, Transform parent)
    {
        GameObject go = SceneKit.UiObj(name, parent);
        LevelCard card = go.AddComponent<LevelCard>();
        Transform t = go.transform;
        card.stateNameText = SceneKit.MakeText("StateName", t);
        card.descText = SceneKit.MakeText("Description", t);
        card.expToWinText = SceneKit.MakeText("DistrictValue", t);
        card.lvlNumText = SceneKit.MakeText("LevelNumber", t);
        card.elSizeText = SceneKit.MakeText("DistrictSize", t);

        card.unlockedUi = SceneKit.UiObj("Unlocked", t);
        Transform u = card.unlockedUi.transform;
        // Slots 0 to 2 are the three medal positions and slot 3 is the best-time clock. The
        // bronze, silver and gold texts below are parented to slots 0, 1 and 2 in that order.
        card.medalDisplay = new Image[]
        {
            SceneKit.MakeImage("Medal1", u, Assets.noMedal),
            SceneKit.MakeImage("Medal2", u, Assets.noMedal),
            SceneKit.MakeImage("Medal3", u, Assets.noMedal),
            SceneKit.MakeImage("BestTimeIcon", u, Assets.clock),
        };
        card.bronzeText = SceneKit.MakeText("BronzeText", card.medalDisplay[0].transform);
        card.silverText = SceneKit.MakeText("SilverText", card.medalDisplay[1].transform);
        card.goldText = SceneKit.MakeText("GoldText", card.medalDisplay[2].transform);
        card.bestTime = SceneKit.MakeText("BestTime", u);
        // These are the sprites the card can place into the medal slots. Every slot starts as
        // noMedal.
        card.bronzeMedal = Assets.bronze;
        card.silverMedal = Assets.silver;
        card.goldMedal = Assets.gold;
        card.noMedal = Assets.noMedal;

        // The locked group holds the medals-needed and funds-needed texts. Its counterpart, the
        // unlocked group, holds the medals and best time.
        card.lockedUi = SceneKit.UiObj("Locked", t);
        card.starsNeeded = SceneKit.MakeText("MedalsNeeded", card.lockedUi.transform);
        card.fundsNeeded = SceneKit.MakeText("FundsNeeded", card.lockedUi.transform);

        // the padlock; its unlock animation ends with it gone
        Image padlock = SceneKit.MakeImage("Lock", t, Assets.lockIcon);
        Animator lockAnim = padlock.gameObject.AddComponent<Animator>();
        card.mainMenuUnlocker = padlock.gameObject.AddComponent<MainMenuUnlocker>();
        // Once the Unlocked parameter becomes true, AlreadyUnlock is sent with a 0.6 argument.
        lockAnim.AddEvent("Unlocked", true, "AlreadyUnlock", 0.6f);

        // The lambda looks up LevelLoader.instance only when Play is clicked, so the persistent
        // LevelLoader needs to exist at that moment, not while the card is being built.
        card.playButt = SceneKit.MakeButton("Play", t, () => LevelLoader.instance.SelectLevel());
        return card;
    }

    // The persistent managers; every scene that can start the game holds them, and their Awake
    // keeps the first copy.
    public static void MakePersistentManagers()
    {
        // All three components live on one object named "Managers".
        GameObject managers = new GameObject("Managers");
        LevelLoader loader = managers.AddComponent<LevelLoader>();
        loader.levelData = GameData.Levels();
        loader.silverMult = 1.5f;
        loader.goldMult = 2f;
        loader.interstitialsAreOn = true;
        AdManager ads = managers.AddComponent<AdManager>();
        ads.maxWaitTime = 3f;
        ads.maxAdGap = 3;
        managers.AddComponent<AnalyticsManager>();

        GameObject music = new GameObject("Music");
        MusicManager mm = music.AddComponent<MusicManager>();
        // The four snapshots are constructed bare and told apart only by their names.
        mm.menuMusic = new AudioMixerSnapshot { name = "menu" };
        mm.gameplayMusic = new AudioMixerSnapshot { name = "gameplay" };
        mm.mutedMusic = new AudioMixerSnapshot { name = "muted" };
        mm.postWinMusic = new AudioMixerSnapshot { name = "postWin" };
        // Both AudioSources sit on the same object, so each is kept in its own field. A
        // GetComponent lookup would find only one of them.
        mm.menuMusicSource = music.AddComponent<AudioSource>();
        mm.menuMusicSource.clip = Assets.menuMusic;
        mm.gamePlayMusicSource = music.AddComponent<AudioSource>();
        mm.gamePlayMusicSource.clip = Assets.gameMusic;
        mm.transitionTime = 0.5f;

        SFXInstancer sfx = new GameObject("SFX").AddComponent<SFXInstancer>();
        // This reads Prefabs.sfx, so it relies on Prefabs.Ensure having already run, as Build and
        // Program.Run both ensure.
        sfx.sfxPrefab = Prefabs.sfx;
        sfx.buttonDownSound = Assets.buttonDown;
        sfx.buttonUpSound = Assets.buttonUp;
        sfx.unlockSFX = Assets.unlock;

        new GameObject("Dialogue").AddComponent<DialougeStorage>().allDialouge = GameData.Dialogue();
        new GameObject("TeamManager").AddComponent<TeamManager>();
    }

    static void MakeHead(Transform parent)
    {
        GameObject go = SceneKit.UiObj("MenuHead", parent);
        MainMenuHead head = go.AddComponent<MainMenuHead>();
        head.possibleRedTexts = headRed;
        head.possibleBlueTexts = headBlue;
        // These are the same red and blue values SceneKit.MakeManagers gives the red and blue
        // campaign managers' text.
        head.redTextCol = new Color(0.8f, 0.1f, 0.1f);
        head.blueTextCol = new Color(0.1f, 0.2f, 0.8f);
        head.redHead = Face("RedHead", "RedFace", Assets.redFace, go.transform);
        head.blueHead = Face("BlueHead", "BlueFace", Assets.blueFace, go.transform);

        // Each tap on the bubble calls BounceNewText. The bubble's animator and text are added as
        // its children.
        Button bubble = SceneKit.MakeButton("Head", go.transform, head.BounceNewText);
        head.bubbleAnim = bubble.gameObject.AddComponent<Animator>();
        head.text = SceneKit.MakeText("HeadLine", bubble.transform);
    }

    // a manager's face beside the bubble, shown while its animator has it on screen
    static Animator Face(string name, string faceName, Sprite sprite, Transform parent)
    {
        GameObject go = SceneKit.UiObj(name, parent);
        Animator anim = go.AddComponent<Animator>();
        Image face = SceneKit.MakeImage(faceName, go.transform, sprite);
        // The face starts inactive and is only shown when OnScreen turns true. The part is matched
        // by faceName, so that name has to equal the image's name.
        face.gameObject.SetActive(false);
        go.AddComponent<AnimatorEffects>().parts = new GameObject[] { face.gameObject };
        anim.AddEvent("OnScreen", true, "ShowPart", 0f, faceName);
        anim.AddEvent("OnScreen", false, "HidePart", 0f, faceName);
        return anim;
    }

    static void MakeCustomLevel(Transform parent)
    {
        // Each selector holds an array of floats per choice. Most choices carry one value, and the
        // sparseness choices carry three.
        CustomLevelSelect cls = parent.gameObject.AddComponent<CustomLevelSelect>();
        SceneKit.MakeText("OptionsTitle", parent, "Custom level");
        cls.electorateSize = Selector("Size", parent, 0, new[] { "District size 3", "District size 4", "District size 5", "District size 7" },
            new[] { new[] { 3f }, new[] { 4f }, new[] { 5f }, new[] { 7f } });
        // odd counts only: RandomGrid.Setup leans ceil(count/2) districts red, an even count a tie at best
        cls.electorateCount = Selector("Count", parent, 0, new[] { "3 districts", "5 districts" },
            new[] { new[] { 3f }, new[] { 5f } });
        // Choice 0 has value 0 ("Win most districts") and choice 1 has value 1 ("Win every
        // district").
        cls.totalMode = Selector("Total", parent, 0, new[] { "Win most districts", "Win every district" },
            new[] { new[] { 0f }, new[] { 1f } });
        // Each sparseness choice holds three values. For example, "Big houses and gaps" gives
        // 0.25, 0.1 and 0.15.
        cls.sparseness = Selector("Sparse", parent, 0, new[] { "Plain houses", "Some big houses", "Big houses and gaps" },
            new[] { new[] { 0f, 0f, 0f }, new[] { 0.15f, 0f, 0f }, new[] { 0.25f, 0.1f, 0.15f } });
        cls.extraReds = Selector("Reds", parent, 0, new[] { "No extra red", "A few extra red", "More extra red" },
            new[] { new[] { 0f }, new[] { 0.05f }, new[] { 0.12f } });
        // The grid selector offers a single choice, value 0.
        cls.gridSize = Selector("Grid", parent, 0, new[] { "Square board" },
            new[] { new[] { 0f } });
        SceneKit.MakeButton("PlayCustom", parent, cls.SelectLevel);
    }

    /// <summary>
    /// The names and values arrays must have equal length. The loop indexes values[i] once for each
    /// name, so a shorter values array throws, and extra values are ignored.
    /// </summary>
    static CustomLevelData Selector(string key, Transform parent, int defaultVal, string[] names, float[][] values)
    {
        GameObject go = SceneKit.UiObj(key + "Selector", parent);
        CustomLevelData data = go.AddComponent<CustomLevelData>();
        data.text = SceneKit.MakeText(key + "Value", go.transform);
        // Every selector here is built with defaultVal 0, so each starts on its first choice.
        data.defaultVal = defaultVal;
        data.levelData = new CustomLevelData.LevelData[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            data.levelData[i].dataName = names[i];
            data.levelData[i].col = Color.black;
            data.levelData[i].val = values[i];
        }
        // The lambdas capture this selector's data, so the Less and More buttons step only their
        // own value, by -1 and +1.
        SceneKit.MakeButton(key + "Less", go.transform, () => data.ChangeVal(-1));
        SceneKit.MakeButton(key + "More", go.transform, () => data.ChangeVal(1));
        return data;
    }
}

// The Left and Right arrows of the level card: pressing holds the change, releasing makes it
// (NewLevelSelect.HoldDownChangeLevel / ReleaseChangeLevel, as the buttons' event triggers did).
public class ChangeLevelButton : MonoBehaviour
{
    /// <summary>
    /// Set by ArrowButton: -1 for Left and +1 for Right.
    /// </summary>
    public int dir;

    public void OnDown()
    {
        // The change goes through the static NewLevelSelect.instance, so the arrow needs no
        // reference to the menu.
        NewLevelSelect.instance.HoldDownChangeLevel(dir);
    }

    public void OnUp()
    {
        // Releasing takes no direction, and the same call is made for both arrows.
        NewLevelSelect.instance.ReleaseChangeLevel();
    }
}

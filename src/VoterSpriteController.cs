/*
 * Animates one voter figure frame by frame, choosing random animations within its current mood,
 * and keeps a randomly picked hat sprite aligned with each frame. GetSprites activates the object
 * and sets the party, which Start then reads to build the first frame and choose a hat colour.
 * Start also detaches the figure from the board and subscribes to colour-blind tint changes. Each
 * time an animation ends or the mood changes, ChangeAnim may start a wave toward a grid neighbour,
 * which answers through WaveBack after a short random delay.
 */
using UnityEngine;

public class VoterSpriteController : MonoBehaviour
{
    float frameClock;
    float fps = 24;
    int upToFrame;

    SpriteManager.Mood myMood;
    SpriteManager.Mood preWaveMood;

    SpriteRenderer mySr;

    GameController.Party myParty;

    int framesInThisAnim;
    int inThisAnim;

    public Voter myVoter;

    bool waving;

    public SpriteRenderer myHat;
    public SpriteRenderer hatPrefab;
    Vector2 hatPos = new Vector2();

    public Vector2 testHatPos;

    public float testMinus;
    public float testDivide;

	// Use this for initialization
	void Start ()
    {
        mySr = GetComponent<SpriteRenderer>();

        //Restructures the DISPLAY prefab so that the voter sprite does not move with the board
        transform.DetachChildren();
        transform.parent = null;

        SwitchMood(SpriteManager.instance.neutral);
        // framesInThisAnim was set by the SwitchMood call just above, so this gives a random start
        // frame from 0 to framesInThisAnim - 1, keeping neighbouring voters out of step.
        upToFrame = Random.Range(0, framesInThisAnim);

        // On a switched-to-blue team past level 0, the figure shows the opposite colour to the
        // party it was given.
        if (TeamManager.instance.switchedToBlue &&  LevelLoader.instance.selectedLevel > 0)
        {
            if (myParty == GameController.Party.Blue)
                myParty = GameController.Party.Red;
            else
                myParty = GameController.Party.Blue;
        }

        // hatPos receives this frame's hat offset; Update uses it to place the hat.
        mySr.sprite = SpriteManager.instance.GetVoterSprite(myParty, myMood, inThisAnim, upToFrame, out hatPos);

        if (ColourBlindManager.instance.modeIsActive)
            Tint(true);

        ColourBlindManager.instance.modeSwitched += Tint;
        
        myHat = Instantiate(hatPrefab);

        if (myParty == GameController.Party.Blue)
            myHat.sprite = SpriteManager.instance.hatsAndHairBlue[Random.Range(0, SpriteManager.instance.hatsAndHairBlue.Length)];
        else
            myHat.sprite = SpriteManager.instance.hatsAndHairRed[Random.Range(0, SpriteManager.instance.hatsAndHairRed.Length)];

        // One sorting step above the body, so the hat draws on top.
        myHat.sortingOrder = mySr.sortingOrder + 1;

        myHat.transform.localScale = transform.localScale;
        myHat.transform.parent = transform;
    }

    public void Tint(bool b)
    {
        if (b)
        {
            if (myParty == GameController.Party.Blue)
                mySr.color = ColourBlindManager.instance.blueTint;
            else
                mySr.color = ColourBlindManager.instance.redTint;
        }
        else
        {
            mySr.color = Color.white;
        }
    }

	// Update is called once per frame
	void Update ()
    {
        frameClock += Time.deltaTime;

        // The interval comes from the current animation's own fps; at 12 fps a frame advances
        // every 1/12 ≈ 0.083 s, and resetting to 0 drops any overshoot.
        if (frameClock >= 1f / myMood.animsInThisMood[inThisAnim].fps)
        {
            frameClock = 0;
            upToFrame++;
            if (upToFrame >= framesInThisAnim)
            {
                upToFrame = 0;

                // A wave lasts one pass of its animation, then the saved mood returns.
                if (waving)
                {
                    SwitchMood(preWaveMood);
                    waving = false;
                }
                ChangeAnim();
            }
            mySr.sprite = SpriteManager.instance.GetVoterSprite(myParty, myMood, inThisAnim, upToFrame, out hatPos);

            if (myHat != null)
            {
                // Example: a hatPos of (26, 0) gives x = -0.3077 + 26/52 = 0.1923 and y = -0.3077
                // in the body's local space.
                Vector3 into = new Vector3(-0.30769232f, -0.30769232f);

                into.x += hatPos.x / 52;
                into.y += hatPos.y / 52;
                myHat.transform.localPosition = into;
            }
        }
	}

    public void GetSprites(GameController.Party p)
    {
        gameObject.SetActive(true);
        myParty = p;
	}

    /// <summary>
    /// Always picks a new animation at once, which may itself roll a wave.
    /// </summary>
    public void SwitchMood(SpriteManager.Mood mood)
    {
        myMood = mood;
        ChangeAnim();
    }

    void ChangeAnim()
    {
        //if wave chance is rolled
        if (Random.Range(0f, 1f) <= 0.01f && waving == false && myMood != null)
        {
            waving = true;
            preWaveMood = myMood;

            int dir = 0;

            if (Random.Range(-1f, 1f) > 0)
            {
                myMood = SpriteManager.instance.wavingLeft;
                dir = -1;
            }
            else
            {
                myMood = SpriteManager.instance.wavingRight;
                dir = 1;
            }

            //go find a wave target
            VoterSpriteController target = RandomGrid.instance.GetWaveTarget(myVoter.yGridPos, myParty, myVoter.xGridPos, dir);

            // waving is still true during this SwitchMood, so the nested ChangeAnim cannot roll
            // another wave and just picks an animation for the restored mood.
            if (target == null || target.waving == true || target.myMood == null)
            {
                SwitchMood(preWaveMood);

                waving = false;
                return;
            }

            if (dir == 1)
                Debug.DrawLine(transform.position, target.transform.position, Color.magenta, 5f);
            else
                Debug.DrawLine(transform.position, target.transform.position, Color.yellow, 5f);
            target.WaveBack(dir);
        }

        //Get a new random animation based on mood
        inThisAnim = Random.Range(0, myMood.animsInThisMood.Length);

        //Get teh info 
        SpriteManager.AnimationData anim = myMood.animsInThisMood[inThisAnim];
        // teamA's length is taken as the frame count for the chosen animation.
        framesInThisAnim = anim.teamA.Length;

        //flip happy mood animations so that not all voters make happy motions to the right, out of internal symmetry
        if (myMood.flip)
            transform.localScale = new Vector3(-1, 1, 1);
        else
            transform.localScale = Vector3.one;
    }

    int invokedWaveDir;
    /// <summary>
    /// +1 = left
    /// -1 = right
    /// </summary>
    public void WaveBack(int dir)
    {
        // Invoke finds the callback by name, so renaming InvokedWaveBack breaks it, and a second
        // call before it fires overwrites the stored direction.
        invokedWaveDir = dir;
        Invoke("InvokedWaveBack", Random.Range(0.1f, 0.3f));
    }

    //wave call back from another voter how waves towards it, stopping an infinite chain
    void InvokedWaveBack()
    {
        // Saving only when not already waving keeps preWaveMood from becoming a waving mood.
        if (!waving)
            preWaveMood = myMood;

        waving = true;
        // Setting waving before SwitchMood stops the nested ChangeAnim from starting a wave back;
        // dir 1 came from a right-waving sender, so this voter waves left.
        if (invokedWaveDir == 1)
            SwitchMood(SpriteManager.instance.wavingLeft);
        else
            SwitchMood(SpriteManager.instance.wavingRight);
    }
}

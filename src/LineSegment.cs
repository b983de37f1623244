/*
 * A fence segment between grid cells that is switched on or off with an optional delay. Activate
 * and Deactivate record the direction and the volume, then schedule DelayedActivation or
 * DelayedDeactivation through Invoke. Setting stopWhatYouAreDoing cancels a scheduled change when
 * it runs. The delayed step staggers the fence post animations along the segment, plays a sound
 * and fires the one-shot LineStateChanged callback. SetOrientation must run before any delayed
 * step, because only it assigns the post array; a locked segment ignores every state change.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineSegment : MonoBehaviour {

    public bool active;
    public Material activeMat;
    public Material nonactiveMat;
    /// <summary>
    /// Cells bordering this segment; PressedVoter uses them to decide whether the segment lies on a
    /// group boundary.
    /// </summary>
    public List<Voter> adjacentVoters;
    public List<LineSegment> adjacenLines;

    public bool horizontalType;

    public GameObject hozSprites;
    public GameObject verSprites;
    public GameObject completedVerSprite;

    public GameObject SpritesParent;

    public GameObject underline;

    public AudioClip[] creationSounds;
    public AudioClip[] deletionSounds;
    public float firstFenceVol;
    public float otherFenceVol;

    /// <summary>
    /// The first change in a chain, the one with no delay, uses firstFenceVol, while delayed ones
    /// use otherFenceVol.
    /// </summary>
    float nextVolume;

    public bool locked;

    public float timeBetweenPosts;

    FenceSprite[] fenceSprites;
    public FenceSprite[] vFenceSprites, hFenceSprites;

    /// <summary>
    /// Invoked once after the next completed change, then cleared, so callers must re-subscribe for
    /// each change.
    /// </summary>
    public System.Action LineStateChanged;

    /// <summary>
    /// When set before a scheduled change runs, that change is dropped and both flags are reset.
    /// </summary>
    public bool stopWhatYouAreDoing;
    public bool doingAnAction;

    public Material hintAnts, hintAntsReverse;
    public Color darkLine;
    public SpriteRenderer dottedLine;

    public GameObject leftHPost, rightHPost;

    /// <summary>
    /// A value of 0 or more animates the posts in forward order; a negative value reverses the
    /// order.
    /// </summary>
    int drawDir;

	// Use this for initialization
	void Start () {
        underline.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Activate(float waitToActivate = 0, int dir = 1)
    {
        if (locked)
        {
            return;

        }
        stopWhatYouAreDoing = false;
        doingAnAction = true;
        drawDir = dir;
        if (waitToActivate == 0)
        {
            nextVolume = firstFenceVol;
        }
        else
        {
            nextVolume = otherFenceVol;
        }
        // Only schedules the change when the state would actually change, though the flags and
        // volume above are still updated.
        if (!active)
        {
            Invoke("DelayedActivation", waitToActivate);
        }
    }

    void DelayedActivation()
    {
        // Honours a cancellation that arrived during the delay.
        if (stopWhatYouAreDoing)
        {
            doingAnAction = false;
            stopWhatYouAreDoing = false;
            return;
        }
        doingAnAction = false;
        active = true;
        SpritesParent.SetActive(true);
        underline.SetActive(false);

        SFXInstancer.instance.CreateSound(creationSounds, nextVolume);

        // go through each post and set it to place itself
        // set the completed panel to active at the end
        for (int i = 0; i < fenceSprites.Length; i++)
        {
            // Staggers the post delays; with timeBetweenPosts 0.1 and four posts, forward gives 0,
            // 0.1, 0.2 and 0.3, and reverse gives 0.4, 0.3, 0.2 and 0.1.
            if (drawDir >= 0)
            {
                fenceSprites[i].AnimateFence(timeBetweenPosts * i, 1);
            }
            else
            {
                fenceSprites[i].AnimateFence(timeBetweenPosts * (fenceSprites.Length - i), 1, ActivateCompeltedFence);
            }

            // if last post
            if (i == fenceSprites.Length - 1)
            {
                // In forward order the last post has the longest delay, so the completed-fence
                // callback is attached to it.
                if (drawDir >= 0)
                {
                    fenceSprites[i].AnimateFence(timeBetweenPosts * i, 1, ActivateCompeltedFence);
                }
                else
                {
                    fenceSprites[i].AnimateFence(timeBetweenPosts * (fenceSprites.Length - i), 1, ActivateCompeltedFence);
                }
        }
        }
        // Fires only after the state has actually flipped, not when the change was cancelled.
        if (LineStateChanged != null)
        {
            LineStateChanged();
            LineStateChanged = null;
        }
    }

    void ActivateCompeltedFence()
    {
        completedVerSprite.SetActive(true);
    }

    public void Deactivate(float waitToActivate = 0, int dir = 1)
    {
        if (locked)
        {
            return;

        }
        stopWhatYouAreDoing = false;
        doingAnAction = true;
        drawDir = dir;
        if (waitToActivate == 0)
        {
            nextVolume = firstFenceVol;
        }
        else
        {
            nextVolume = otherFenceVol;
        }
        if (active)
        {
            Invoke("DelayedDeactivation", waitToActivate);
        }
    }

    void DelayedDeactivation()
    {
        if (stopWhatYouAreDoing)
        {
            doingAnAction = false;
            stopWhatYouAreDoing = false;
            return;
        }
        // Hides the completed sprite right away and plays each post's animation in reverse (-1),
        // using the same stagger as activation.
        active = false;
        doingAnAction = false;
        underline.SetActive(true);

        SFXInstancer.instance.CreateSound(deletionSounds, nextVolume);
        completedVerSprite.SetActive(false);
        for (int i = 0; i < fenceSprites.Length; i++)
        {
            fenceSprites[i].gameObject.SetActive(true);
            if (drawDir >= 0)
            {
                fenceSprites[i].AnimateFence(timeBetweenPosts * i, -1);
            }
            else
            {
                fenceSprites[i].AnimateFence(timeBetweenPosts * (fenceSprites.Length - i), -1);
            }
        }

        if (LineStateChanged != null)
        {
            LineStateChanged();
            LineStateChanged = null;
        }
    }

    /// <summary>
    /// Picks which sprite set is visible and which post array the animations use.
    /// </summary>
    public void SetOrientation(bool horizontal)
    {
        if (horizontal)
        {
            hozSprites.SetActive(true);
            verSprites.SetActive(false);
            fenceSprites = vFenceSprites;
        }
        else
        {
            fenceSprites = hFenceSprites;
            verSprites.SetActive(true);
            hozSprites.SetActive(false);
        }
    }

    /// <summary>
    /// A toggle on an idle controller also starts a drag mode matching the first change: erasing
    /// after removing a fence, drawing after placing one.
    /// </summary>
    public void SwitchActivation()
    {
        if (locked)
        {
            return;

        }

        


            if (active)
        {
            Deactivate(0, 1);
            if (GameController.instance.currentLDS == GameController.LineDrawState.none)
            {
                GameController.instance.ChangeLDS(GameController.LineDrawState.erasing);
            }
        }
        else
        {
            Activate(0, 1);
            if (GameController.instance.currentLDS == GameController.LineDrawState.none)
            {
                GameController.instance.ChangeLDS(GameController.LineDrawState.drawing);
            }
        }
    }

    /// <summary>
    /// Fences the segment when exactly one of its neighbouring cells is in the pressed group, i.e.
    /// on the group's edge; with both or neither neighbour inside, it is removed.
    /// </summary>
    public void PressedVoter(List<Voter> voters)
    {
        int correct = 0;
        for (int i = 0; i < adjacentVoters.Count; i++)
        {
            if (voters.Contains(adjacentVoters[i]))
            {
                correct++;
            }
        }
        if (correct == 1)
        {
            Activate(0, 1);
        }
        else
        {
            Deactivate(0, 1);
        }
    }


    void OnMouseOver()
    {
     
    }

    /// <summary>
    /// A locked segment also hides its dotted guide line.
    /// </summary>
    public void Lock(bool b)
    {
        locked = b;
        dottedLine.gameObject.SetActive(!b);

    }

    /// <summary>
    /// The two ant materials are the ones HintSystem scrolls, so a reversed hint crawls the
    /// opposite way.
    /// </summary>
    public void DoHint(bool reverse)
    {
        if (reverse)
        {
            dottedLine.material = hintAntsReverse;
        }
        else
        {
            dottedLine.material = hintAnts;

        }
        dottedLine.color = darkLine;
    }
}

/*
 * Shows a floating "+n" or "-n" label that fades in, holds, fades out and rises from its start
 * position. Its colour is red or blue, chosen from the red flag and TeamManager's switchedToBlue,
 * and it is recomputed when colour-blind mode switches. ChangeScore starts a run. Update steps the
 * fade through the animating state, and the MoveUp coroutine moves the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreIncreaseMarker : MonoBehaviour {
    Text myText;
    Color col;
    Color aCol;
    public float inTime;
    public float holdTime;
    public float outTime;
    float clock;

    Vector3 origPos;
    public float moveUpBy;
    public float moveUpSpeed;

    int animating;
    public bool red;
    public Color redCol;
    public Color blueCol;
    Color defaultCol;
    // Use this for initialization
    void Start () {
        origPos = transform.position;
        myText = GetComponent<Text>();
        // Acts as an exclusive or: red with no switch, or not red with a switch, gives redCol, and
        // the other two cases give blueCol.
        if (red && !TeamManager.instance.switchedToBlue || !red && TeamManager.instance.switchedToBlue) {
            col = redCol;
        } else {
            col = blueCol;
        }
        aCol = col;
        aCol.a = 0;
        // Tint recomputes col and its transparent copy aCol from the team flags, and its bool
        // argument is not read.
        ColourBlindManager.instance.modeSwitched += Tint;
        Tint(ColourBlindManager.instance.modeIsActive);
        // The label starts fully transparent until a score change fades it in.
        myText.color = aCol;
	}

    void Tint(bool b) {
        if (red && !TeamManager.instance.switchedToBlue || !red && TeamManager.instance.switchedToBlue) {
            col = redCol;
        } else {
            col = blueCol;
        }
        aCol = col;
        aCol.a = 0;
    }

    public void ChangeScore(int scoreChange) {
        string s = string.Empty;
        // A change of zero matches neither branch and shows nothing.
        if (scoreChange < 0) {
            s += "-";
            s += Mathf.Abs(scoreChange);
            myText.text = s;
            clock = 0;
            animating = 1;
            // A second change during a fade resets clock and state, so the colour jumps back to
            // transparent and fades in again.
            StartCoroutine(MoveUp());
        } else if (scoreChange > 0) {
            s += "+";
            s += scoreChange;
            myText.text = s;
            clock = 0;
            animating = 1;
            StartCoroutine(MoveUp());
        }
    }

    /// <summary>
    /// The label restarts at origPos and rises moveUpSpeed units per second until past moveUpBy.
    /// With moveUpBy 1 and speed 2 this takes about half a second, and the last frame can
    /// overshoot.
    /// </summary>
    IEnumerator MoveUp() {
        transform.position = origPos;
        float upBy = 0;
        while (upBy <= moveUpBy) {
            upBy += moveUpSpeed * Time.deltaTime;
            transform.position = new Vector3(origPos.x, origPos.y + upBy, origPos.z);
            yield return null;
        }
    }
	// Update is called once per frame
	void Update () {
        // States: 0 idle, 1 fade in, 2 hold, -1 fade out.
        switch (animating) {
            case 0:
                break;
            case 1:
                clock += Time.deltaTime;
                // Color.Lerp clamps t, so a clock past inTime still gives full colour.
                myText.color = Color.Lerp(aCol, col, clock / inTime);
                if (clock >= inTime) {
                    clock = 0;
                    myText.color = col;
                    animating = 2;
                }
                break;
            case 2:
                clock += Time.deltaTime;
                if (clock >= holdTime) {
                    // Starting the clock at outTime makes clock / outTime fall from 1 to 0 as the
                    // fade-out counts down.
                    clock = outTime;
                    animating = -1;
                }
                break;
            case -1:
                clock -= Time.deltaTime;
                if (clock <= 0) {
                    clock = 0;
                    animating = 0;
                }
                myText.color = Color.Lerp(aCol, col, clock / outTime);
                break;

        }
	}
}

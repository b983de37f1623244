/*
 * Runs the loading overlay. It picks a random verb and noun phrase, starts the jumping animators
 * at staggered offsets and fades the text and figures in. The trailing dots then appear one at a
 * time in a repeating cycle. Each cycle step is one animTime, and the first step runs on the first
 * frame because the clock starts full. Once RandomGrid reports that loading is done, a step starts
 * fading out the parent image, which is then destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingTextAnim : MonoBehaviour {

    public string[] verbs, nouns;

    string textString;

    public Text text;

    public bool highlighted;
    public Color lowBlue, highBlue, lowRed, highRed;

    public float animTime;
    public float animClock;

    public Image myParent;
    float alphaScale;
    public float fadeOutSpeed;

    int stopsToDraw;

    public float fadeInSpeed;

    public Animator[] jumpAnims;
    public float[] jumpAnimOffsets;

    public Image[] peeps;

    // Use this for initialization
    void Start ()
    {
        textString = verbs[Random.Range(0, verbs.Length)] + " " + nouns[Random.Range(0, nouns.Length)] + "..." ;
        animClock = animTime;

        // Each animator starts the same clip at its own normalised time, so the figures jump out
        // of step.
        for(int i = 0; i < jumpAnims.Length; i++)
        {
            jumpAnims[i].Play("JumpingGerry", -1, jumpAnimOffsets[i]);
        }
        text.text = textString;
        StartCoroutine(AlphaIn());
    }


    // turn alpha of elements to 100%
    IEnumerator AlphaIn()
    {
        Color col = text.color;
        float t = 0;
        while(t <= 1)
        {
            col = text.color;
            col.a = t;
            text.color = col;

            // Every figure takes the first figure's colour with the new alpha, so peeps must hold
            // at least one image.
            col = peeps[0].color;
            col.a = t;
            for (int i = 0; i < peeps.Length; i++)
            {
                peeps[i].color = col;
            }
            yield return null;
            t += Time.deltaTime * fadeInSpeed;
        }
        // Ends exactly at full alpha, since the loop can exit with t just below 1.
        col = text.color;
        col.a = 1;
        text.color = col;

        col = peeps[0].color;
        col.a = 1;
        for (int i = 0; i < peeps.Length; i++)
        {
            peeps[i].color = col;
        }
    }

    // Update is called once per frame
    void Update ()
    {
        animClock += Time.deltaTime;
        if (animClock >= animTime)
        {
            alphaScale = myParent.color.a;
            // Counts 3, 2, 1, 0 and wraps; the first step turns the initial 0 into 3.
            stopsToDraw--;
            if(stopsToDraw < 0)
            {
                stopsToDraw = 3;
            }
            animClock -= animTime;
            if (RandomGrid.instance.loadingDone)
            {
                StartCoroutine("FadeOutLoading");
            }
        }
        else
        {
            return;
        }

        string newText = string.Empty;

        char[] charArray = textString.ToCharArray();

        // Hides the last stopsToDraw characters with a fully transparent colour tag, keeping the
        // text's width fixed; for "Drawing maps...", 3 hides all three dots and 0 shows them all.
        for (int i = 0; i < textString.Length; i++)
        {
            if(i > textString.Length - stopsToDraw - 1)
            {
                newText += "<color=#00000000>";
                newText += charArray[i];
                newText += "</color>";
            }
            else
            {
                newText += charArray[i];
            }
        }

        text.text = newText;

    }

    /// <summary>
    /// Builds an RRGGBBAA hex string from the colour's channels and the stored alphaScale, padding
    /// each channel to two digits, e.g. 10 becomes "0A".
    /// </summary>
    string GetHexCode(Color col)
    {
        int r = (int)(col.r * 255);

        int g = (int)(col.g * 255);
        int b = (int)(col.b * 255);
        int a = (int)(alphaScale * 255);
        string rStr = r.ToString("X");
        string gStr = g.ToString("X");
        string bStr = b.ToString("X");
        string aStr =a.ToString("X");
        
        if(rStr.Length == 1)
        {
            rStr = "0"+ rStr;
        }
        else if(rStr.Length == 0)
        {
            rStr = "00";
        }

        if (gStr.Length == 1)
        {
            gStr = "0" + gStr;
        }
        else if (gStr.Length == 0)
        {
            gStr = "00";
        }

        if (bStr.Length == 1)
        {
            bStr = "0" + bStr;
        }
        else if (bStr.Length == 0)
        {
            bStr = "00";
        }

        if (aStr.Length == 1)
        {
            aStr = "0" + aStr;
        }
        else if(aStr.Length == 0)
        {
            aStr = "00";
        }

        return rStr + gStr + bStr + aStr;
    }

    IEnumerator FadeOutLoading()
    {
        Color col = myParent.color;
        // Fades from the parent's current alpha, then destroys the parent's GameObject once the
        // alpha reaches zero.
        float t = col.a;
        while(t > 0)
        {
            col.a = t;
            myParent.color = col;
            yield return null;
            t -= fadeOutSpeed * Time.deltaTime;
        }
        Destroy(myParent.gameObject);
        yield break;
    }
}

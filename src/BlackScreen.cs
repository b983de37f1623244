/*
 * Dims the screen with a semi-transparent overlay Image. Fade(true) activates the object, stops a
 * fade-out still running and raises alpha from its current value toward 0.5. Fade(false) lowers
 * alpha to zero and then deactivates the object; Awake starts it hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BlackScreen : MonoBehaviour
{

    private Image myBack;
    public float fadeInSpeed;
    public float fadeOutSpeed;
    public static BlackScreen instance;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);

    }

    public void Fade(bool fadeIn)
    {
        if (myBack == null)
        {
            myBack = GetComponent<Image>();
        }

        if (fadeIn)
        {
           gameObject.SetActive(true);
           StopCoroutine("FadeOut");
           StartCoroutine("FadeIn");
        }
        else if(gameObject.activeInHierarchy)
        {
            // Fading out only runs while the object is active, because a coroutine cannot start on
            // an inactive GameObject.
            StartCoroutine("FadeOut");
        }
    }

    IEnumerator FadeIn()
    {
        Color col = myBack.color;
        // Example: with fadeInSpeed 1 at 60 frames per second, alpha rises about 0.017 per frame
        // and stops just under 0.5 after roughly 30 frames. If alpha is already 0.5 or more,
        // nothing changes.
        for (float f = col.a; f < 0.5f; f += fadeInSpeed * Time.deltaTime)
        {
            col.a = f;
            myBack.color = col;

            yield return null;
        }
    }

    IEnumerator FadeOut()
    {
        Color col = myBack.color;
        for (float f = col.a; f >= 0f; f -= fadeOutSpeed * Time.deltaTime)
        {
            col.a = f;
            myBack.color = col;

            yield return null;
        }

        gameObject.SetActive(false);
    }


}

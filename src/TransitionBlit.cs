/*
 * Covers and uncovers the screen between scenes. FadeIn raises the cover over transitionTime and
 * then runs OnTransitionEndIn; FadeOut lowers it and then runs OnTransitionEndOut. Each handler
 * list runs once and is cleared before it runs, so what one transition added does not run again
 * at the next, and a handler may add to the list for the next transition.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class TransitionBlit : MonoBehaviour
{

    public static TransitionBlit instance;
    public Action OnTransitionEndIn;
    public Action OnTransitionEndOut;
    public float transitionTime;
    public Image cover;

    void Awake()
    {
        instance = this;
    }

    IEnumerator FadeIn()
    {
        cover.gameObject.SetActive(true);
        for (float t = 0f; t < transitionTime; t += Time.deltaTime)
        {
            SetCover(t / transitionTime);
            yield return null;
        }
        SetCover(1f);

        Action onEnd = OnTransitionEndIn;
        OnTransitionEndIn = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    IEnumerator FadeOut()
    {
        for (float t = 0f; t < transitionTime; t += Time.deltaTime)
        {
            SetCover(1f - t / transitionTime);
            yield return null;
        }
        SetCover(0f);
        cover.gameObject.SetActive(false);

        Action onEnd = OnTransitionEndOut;
        OnTransitionEndOut = null;
        if (onEnd != null)
        {
            onEnd();
        }
    }

    void SetCover(float alpha)
    {
        Color col = cover.color;
        col.a = alpha;
        cover.color = col;
    }
}

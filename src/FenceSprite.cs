/*
 * One post or panel of a fence. AnimateFence waits for the delay, then steps through the current
 * biome's frames for its fenceType, one frame every frameTime: forward for dir 1, which builds the
 * fence, or backward for dir -1, which takes it down and hides the sprite at the end. onDone runs
 * once the last frame is shown.
 */
using UnityEngine;
using System;
using System.Collections;

public class FenceSprite : MonoBehaviour
{

    public SpriteManager.AnimationType fenceType;
    public float frameTime;

    public void AnimateFence(float delay, int dir, Action onDone = null)
    {
        StopAllCoroutines();
        StartCoroutine(Animate(delay, dir, onDone));
    }

    IEnumerator Animate(float delay, int dir, Action onDone)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        int frames = FrameCount();
        sr.enabled = true;
        for (int i = 0; i < frames; i++)
        {
            int frame = i;
            if (dir < 0)
            {
                frame = frames - 1 - i;
            }
            sr.sprite = SpriteManager.instance.GetSprite(GameController.Party.None, frame, fenceType);
            yield return new WaitForSeconds(frameTime);
        }

        if (dir < 0)
        {
            sr.enabled = false;
        }

        if (onDone != null)
        {
            onDone();
        }
    }

    int FrameCount()
    {
        switch (fenceType)
        {
            case SpriteManager.AnimationType.fenceHor:
                return SpriteManager.instance.horFences.Length;
            case SpriteManager.AnimationType.fencePost:
                return SpriteManager.instance.fencePosts.Length;
            case SpriteManager.AnimationType.fenceVer:
                return SpriteManager.instance.verFences.Length;
        }
        return 0;
    }
}

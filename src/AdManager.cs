/*
 * Keeps one persistent ad object that starts Unity Ads for the running platform and shows an ad on
 * request. WatchAd stores a callback and starts a coroutine. The coroutine waits at most
 * maxWaitTime seconds for an ad to be ready, shows it if one is, and then always runs the
 * callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{

    public static AdManager instance = null;	
    public float maxWaitTime;
    public int maxAdGap;
    private Action onWatchedAd;

    /// <summary>
    /// A later copy, for example one from reloading the scene that holds this object, destroys its
    /// own GameObject, so instance keeps pointing at the first.
    /// </summary>
    void Awake()
    {
        //check if instance already exsists
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        if (Advertisement.isSupported)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)            
            {
                // The second argument to Initialize turns on Unity Ads test mode.
                Advertisement.Initialize("YOUR_IOS_GAME_ID", true);
            }
            else
            {
                Advertisement.Initialize("YOUR_ANDROID_GAME_ID", true);
            }
        }
    }

    public void WatchAd(Action onWatch)
    {
        print("ad manager is starting routine");
        onWatchedAd = onWatch;
        StartCoroutine(WatchAdCoRo());
    }

    /// <summary>
    /// Example: with maxWaitTime 3, readiness is checked every frame for about three seconds. The
    /// callback then runs whether or not an ad was shown, straight after Show returns rather than
    /// when the ad closes.
    /// </summary>
    public IEnumerator WatchAdCoRo()
    {
        print("watchingAd");
        float waitTime = maxWaitTime;
        while (!Advertisement.IsReady() && waitTime > 0f)
        {
            waitTime -= Time.deltaTime;

            print("watch ad wait timer = " + waitTime);

            yield return null;
        }

        if (Advertisement.IsReady())
        {
            PlayerPrefs.SetInt("LastAd", 0);
            Advertisement.Show();
        }

        //continue the level 
        onWatchedAd.Invoke();

        yield return null;
    }
	
}

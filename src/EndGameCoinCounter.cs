/*
 * Counts up the level's funds on the results screen and offers an ad that multiplies them.
 * GiveCoins sets the target and starts IncreaseCoins. IncreaseCoins ticks the text and the top-bar
 * counter with sounds, speeding up as it goes. DoubleCoins shows an ad and, unless it is skipped,
 * raises the target, reports the extra to GameController and restarts the count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class EndGameCoinCounter : MonoBehaviour
{

    public Text text;
    public Text multText;
    private int coinTarget;
    private int currentCoins;
    public int coinsPerUpdate;
    public float updateTime;
    public int coinsPerUpdateOrig;
    public float updateTimeOrig;
    private float clock;
    public float adMultiplier;
    public GameObject doubleCoinButt;
    public static EndGameCoinCounter instance;
    public int coinNumberIncrease;
    public float minUpdateTime;
    public Animator cashAnim;
    public AudioClip fundTick;
    public AudioClip fundTickFinal;
    public StarCounter topBarFundsCounter;
    public float countSpeedIncreaser = 0.1f; 

    void Awake()
    {
        instance = this;

        // The Orig values are taken from the inspector values here, so anything set on the Orig
        // fields themselves is replaced.
        coinsPerUpdateOrig = coinsPerUpdate;
        updateTimeOrig = updateTime;

        text.text = "Funds Earned: <b>$ " + currentCoins + "</b>";
    }

    public void StartCount()
    {
        StartCoroutine(IncreaseCoins());
    }

    public void GiveCoins(int coins, float defaultMult)
    {
        multText.text = "Medal Multiplier: <b>x" + defaultMult.ToString() + "</b>";   
        coinTarget = coins;
        currentCoins = 0;
        cashAnim.SetTrigger("CountUp");

        StartCount();
    }

    IEnumerator IncreaseCoins()
    {
        //setting up coins per update 
        coinsPerUpdate = coinTarget / 100;
        if (coinsPerUpdate < 1)
        {
            coinsPerUpdate = 1;
        }

        text.text = "Funds Earned: <b>$ " + currentCoins + "</b>";
        while (currentCoins < coinTarget)
        {
            clock += Time.deltaTime;

            if (clock >= updateTime)
            {
                currentCoins += coinsPerUpdate;

                if (currentCoins < coinTarget)
                {
                    SFXInstancer.instance.CreateSound(fundTick, 1f);
                }
                else
                {
                    SFXInstancer.instance.CreateSound(fundTickFinal, 1f);
                }
                
                clock -= updateTime;
                // Each tick shortens the interval by countSpeedIncreaser. Once it falls below
                // minUpdateTime, the step is multiplied and the interval is pinned at the minimum.
                // The next tick shortens it again, so the step grows on every later tick. Example:
                // interval 0.3, decrease 0.1, minimum 0.15, step 2, coinNumberIncrease 2: the
                // ticks add 2, 2, 4, 8, 16. updateTime carries over to later counts, and only the
                // ad path restores it.
                updateTime -= countSpeedIncreaser;

                text.text = "Funds Earned: <b>$ " + currentCoins + "</b>";
                topBarFundsCounter.UpdateValue(currentCoins);

                if (updateTime < minUpdateTime)
                {
                    coinsPerUpdate *= coinNumberIncrease;

                    // The cap keeps the step below the int maximum of about 2.1 billion.
                    if (coinsPerUpdate > 214700000)
                    {
                        coinsPerUpdate = 214700000;
                    }

                    updateTime = minUpdateTime;


                }

            }

            // The last step can overshoot, so the shown value is clamped to the exact target.
            if (currentCoins > coinTarget)
            {
                currentCoins = coinTarget;
                text.text = "Funds Earned: <b>$ " + currentCoins + "</b>";
                topBarFundsCounter.UpdateValue(currentCoins);
            }

            yield return null;
        }

        // The post-win music starts only when the count reaches the target.
        MusicManager.instance.ChangeTrack(MusicManager.instance.postWinMusic);
    }

    /// <summary>
    /// Blocks repeat taps while an ad or popup is pending; every outcome clears it again.
    /// </summary>
    bool tappedDOubleButt;
    public void DoubleCoins()
    {

        if (tappedDOubleButt)
        {
           return;
        }

        tappedDOubleButt = true;

        if (Advertisement.IsReady())
        {
            var options = new ShowOptions
            {
                resultCallback = sr =>
                {
                    tappedDOubleButt = false;

                    // A skipped ad gives no reward; any other result hides the button and grants
                    // it.
                    if (sr == ShowResult.Skipped)
                    {
                        PopupBox.instance.PopUp("DoubleAdSkipped", b =>
                        {
                            Invoke("AdOverDoFade", 0.1f);

                        }, CampaignManagerManagerManager.ManagerType.myTeam, true);
                    }
                    else
                    {
                        doubleCoinButt.SetActive(false);

                        // Example: a target of 300 with adMultiplier 2 becomes 600, and the extra
                        // 300 goes to GameController. The count resumes from the shown value,
                        // since currentCoins is not reset.
                        int coinResult = Mathf.RoundToInt(coinTarget * adMultiplier);
                        GameController.instance.RedoLevelUnlockCalc(coinResult - coinTarget);
                        coinTarget = coinResult;

                        //reset counter 
                        StopAllCoroutines();

                        // The running count has just been stopped so that two counts never run
                        // together. The saved LastAd value is zeroed, and the interval and step go
                        // back to their originals before the new count starts.
                        PlayerPrefs.SetInt("LastAd", 0);
                        updateTime = updateTimeOrig;
                        coinsPerUpdate = coinsPerUpdateOrig;

                        StartCoroutine(IncreaseCoins());
                        Invoke("AdOverDoFade", 0.1f);
                    }
                }
            };

            Advertisement.Show(options);
        }
        else
        {
            PopupBox.instance.PopUp("CouldNotDoubleCoins", b =>
            {
                tappedDOubleButt = false;
            }, CampaignManagerManagerManager.ManagerType.myTeam, true);
        }
    }

    /// <summary>
    /// It runs through Invoke by name after 0.1 seconds, so renaming the method stops both Invoke
    /// calls from finding it.
    /// </summary>
    public void AdOverDoFade()
    {
        BlackScreen.instance.Fade(true);
    }

}

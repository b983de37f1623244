/*
 * Scrolls the hint materials' textures every frame so that hinted lines appear to crawl, and on
 * request offers the player a hint through a popup. After the player accepts, HintCoroutine waits
 * briefly for a Unity Ads advert and shows it, or hands out a limited number of free hints if no
 * advert is available. It then picks one solution electorate that the player's valid groupings do
 * not already cover, and asks RandomGrid to mark its cells. RecieveElectorates must be called
 * first, because HighlightHint does nothing while the solution list is unset or empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class HintSystem : MonoBehaviour {

    public static HintSystem instance;
    /// <summary>
    /// Solution electorates, one array of voters each; compared against the player's groupings to
    /// choose a hint.
    /// </summary>
    List<Voter[]> allEls;
    public Material hintMat, hintMatReverse;

    public float antSpeed;
    float clock;

    /// <summary>
    /// Holds the first voter of each electorate already hinted, so the same electorate is never
    /// offered twice.
    /// </summary>
    List<Voter> givenHints = new List<Voter>();

	// Use this for initialization
	void Awake () {
        instance = this;
	}
	
	// Update is called once per frame
	void Update () {
        // Wraps the phase into the range 0 to 1, so with antSpeed 0.5 the offset completes one
        // full cycle every 2 seconds; the reverse material uses the negated offset to scroll the
        // opposite way.
        clock += antSpeed * Time.deltaTime;
        if (clock > 1)
        {
            clock -= 1;
        }
        hintMat.mainTextureOffset = new Vector2(clock, 0);
        hintMatReverse.mainTextureOffset = new Vector2(-clock, 0);
	}

    public void RecieveElectorates(List<Voter[]> els)
    {
        allEls = els;
    }

    public void HighlightHint(List<Voter[]> activeEls)
    {

        // Without stored solution electorates no hint can be chosen, so no popup is shown.
        if(allEls == null || allEls.Count <= 0)
        {
            return;
        }

        // Marks the UI as busy while the popup is open; HintCoroutine clears this flag as soon as
        // the popup answers.
        GameController.instance.uiActive = true;
        PopupBox.instance.PopUp("GetHint", delegate (bool ok)
        {
            StartCoroutine(HintCoroutine(ok, activeEls));
        }, CampaignManagerManagerManager.ManagerType.spy, false, true);
    }

    IEnumerator HintCoroutine(bool ok, List<Voter[]> activeEls)
    {
        GameController.instance.uiActive = false;
        if (!ok)
        {
            yield break;
        }

        // Polls for up to 3 seconds of frame time for an advert to become ready before falling
        // back to the no-advert path.
        float maxWaitTime = 3;
        while(maxWaitTime > 0 && !Advertisement.IsReady())
        {
            maxWaitTime -= Time.deltaTime;
            yield return null;
        }

        bool adWatched = false;

        bool adSkipped = false;
        ShowOptions options = new ShowOptions();
        // Any finished result marks the advert as watched and ends the wait loop below; only a
        // Skipped result withholds the hint.
        options.resultCallback = delegate (ShowResult sr)
        {
            if(sr == ShowResult.Skipped)
            {
                adSkipped = true;
            }
            adWatched = true;
        };
        // show advert if ready, else show no ad and gift free hints. 
        if (Advertisement.IsReady())
        {
            // A shown advert resets both the interstitial gap counter and the free-hint count.
            PlayerPrefs.SetInt("LastAd", 0);
            AnalyticsManager.instance.SendEvent("Watched Ad", new Dictionary<string, object> { { "ad type", "hint" } });
            Advertisement.Show(options);
            PlayerPrefs.SetInt("FreeAds", 0);
        }
        else
        {
            // Up to 3 free hints in a row are granted while no advert is ready; the fourth attempt
            // shows the NoAd popup and gives nothing.
            int freeAds = PlayerPrefs.GetInt("FreeAds",0);
            if(freeAds < 3)
            {
                PopupBox.instance.PopUp("NoAdFreeHint", QuitPopupReturn, CampaignManagerManagerManager.ManagerType.spy, true, false);
                freeAds++;
            }
            else
            {
                PopupBox.instance.PopUp("NoAd", NoAdPopupReturn, CampaignManagerManagerManager.ManagerType.spy, true, false);
                yield break;
            }
            // The free hint proceeds straight away, without waiting for the popup's answer.
            adWatched = true;
            PlayerPrefs.SetInt("FreeAds", freeAds);
        }

        while (!adWatched)
        {
            yield return null;
        }

        // remove hint shown thats incorrect and send back to level
        if (!adSkipped)
        {
            // Removes from the caller's list, in place, every grouping whose voter values do not
            // add up to electorateSize, e.g. with size 5 a group of 2, 2 and 1 is kept while 2 and
            // 2 is removed.
            List<int> badIndexes = new List<int>();

            // detemine which are incorrect, indexes
            for (int i = 0; i < activeEls.Count; i++)
            {
                int curTotal = 0;
                for (int ii = 0; ii < activeEls[i].Length; ii++)
                {
                    curTotal += activeEls[i][ii].myValue;
                }
                if(curTotal != RandomGrid.instance.electorateSize)
                {
                    badIndexes.Add(i);
                }
            }
            // remove the incorrect
            for (int i = badIndexes.Count - 1; i >= 0 ; i--)
            {
                activeEls.RemoveAt(badIndexes[i]);
            }

            // go through all and find one that has no active. 
            for (int i = 0; i < allEls.Count; i++)
            {
                bool isIncorrect = false;
                // gos through each el
                if (!givenHints.Contains(allEls[i][0]))
                {
                    for (int ii = 0; ii < activeEls.Count; ii++)
                    {
                        // A grouping covers this electorate when every member with myValue above 0
                        // appears in it; zero-value members are ignored.
                        bool allAreMatch = true;
                        // check that every member of the el, has an active counterpart in correct els. 
                        for (int iii = 0; iii < allEls[i].Length; iii++)
                        {
                            bool foundAMatch = false;
                            for (int iv = 0; iv < activeEls[ii].Length; iv++)
                            {
                                if (allEls[i][iii] == activeEls[ii][iv])
                                {
                                    foundAMatch = true;
                                }
                            }
                            // if none of the corrects are the same as one of the active, and there is voters from that elestorate still to claim
                            if (!foundAMatch && allEls[i][iii].myValue > 0)
                            {
                                allAreMatch = false;
                            }
                        }

                        if (allAreMatch)
                        {
                            isIncorrect = true;
                        }
                    }



                    // The first uncovered electorate is hinted and the loop is ended early by
                    // pushing i to the end.
                    if (!isIncorrect)
                    {
                        givenHints.Add(allEls[i][0]);
                        for (int ii = 0; ii < allEls[i].Length; ii++)
                        {
                            // ALERT the random grid that they need to give us a hint
                            RandomGrid.instance.HintAtPosition(allEls[i][ii].xGridPos, allEls[i][ii].yGridPos);
                        }
                        // exit early
                        i = allEls.Count;
                    }
                }
            }

            // Called even when every electorate is already covered and no cell was marked.
            RandomGrid.instance.FinishHint();
        }
        else
        {
            // A skipped advert still closes the hint state on the grid but marks nothing.
            RandomGrid.instance.FinishHint();
            PopupBox.instance.PopUp("HintAdSkipped", AdSkippedPopupReturn, CampaignManagerManagerManager.ManagerType.spy, true, false);
            // show ad skipped message here
        }
    }

    void NoAdPopupReturn(bool no)
    {

    }

    void QuitPopupReturn(bool no)
    {

    }

    void AdSkippedPopupReturn(bool no)
    {

    }

}

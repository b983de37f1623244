/*
 * Picks which campaign manager speaks and plays its voice. Enter dims the screen, then resolves
 * myTeam or enemy to the red or blue manager from the player's current team, or chooses the spy.
 * It stores that manager as active and starts its entry. GetVoice, Exit and EndInteruption then
 * act on whichever manager the last Enter chose. DoVoiceBursts plays the matching side's voice
 * clips a set number of times, at fixed gaps.
 */
using UnityEngine;
using System.Collections;
using System;

public class CampaignManagerManagerManager : MonoBehaviour {

    public static CampaignManagerManagerManager instance;
    public CampaignManagerManager blueManagerManager;
    public CampaignManagerManager redManagerManager;
    public CampaignManagerManager activeManagerManager;
    public CampaignManagerManager spyManager;

    public enum ManagerType { myTeam, enemy, spy}

    void Awake()
    {
        instance = this;
    }

    public void Enter(ManagerType mt, Action e, string overideString)
    {
        BlackScreen.instance.Fade(true);

        switch (mt)
        {
            // The enemy is always the side opposite the player: a player switched to blue faces
            // the red manager, and otherwise the blue one.
            case ManagerType.enemy:

                if(TeamManager.instance.switchedToBlue)
                {
                    activeManagerManager = redManagerManager;   
                }
                else
                {
                    activeManagerManager = blueManagerManager; 
                }

                break;

            // The player's own side is blue after switching to blue, and red otherwise.
            case ManagerType.myTeam:

                if(!TeamManager.instance.switchedToBlue)
                {
                    activeManagerManager = redManagerManager;
                }
                else
                {
                    activeManagerManager = blueManagerManager; 
                }

                break;

            case ManagerType.spy:
                activeManagerManager = spyManager;
                break;
        }

        activeManagerManager.Enter(e, overideString);

    }

    public AudioClip[] GetVoice()
    {
        return activeManagerManager.myVoice;
    }

    public void Exit()
    {
        activeManagerManager.Exit();
    }

    public void EndInteruption()
    {
        activeManagerManager.EndInteruption();
    }

    public void DoVoiceBursts(int bursts, float burstTime, ManagerType mt)
    {
        StartCoroutine(EnumerateVoiceBursts(bursts, burstTime, mt));
    }

    /// <summary>
    /// Each burst waits a full burstTime before it plays, and the clock goes back to zero instead
    /// of keeping the overshoot. Example: 3 bursts of 0.2 seconds give sounds at about 0.2, 0.4 and
    /// 0.6 seconds. The team is read again at every burst, not once at the start.
    /// </summary>
    IEnumerator EnumerateVoiceBursts(int bursts, float burstTime, ManagerType mt)
    {
        float clock = 0f;
        for (int i = 0; i < bursts; i++)
        {
            while(clock < burstTime)
            {
                clock += Time.deltaTime;
                yield return null;
            }
            clock = 0f; 

            switch (mt)
            {
                case ManagerType.enemy:

                    if(TeamManager.instance.switchedToBlue)
                    {
                        SFXInstancer.instance.CreateSound(redManagerManager.myVoice, 1f);
                    }
                    else
                    {
                        SFXInstancer.instance.CreateSound(blueManagerManager.myVoice, 1f);
                    }

                    break;

                case ManagerType.myTeam:
                    if (TeamManager.instance.switchedToBlue)
                    {
                        SFXInstancer.instance.CreateSound(blueManagerManager.myVoice, 1f);
                    }
                    else
                    {
                        SFXInstancer.instance.CreateSound(redManagerManager.myVoice, 1f);
                    }
                    break;

                case ManagerType.spy:
                    SFXInstancer.instance.CreateSound(spyManager.myVoice, 1f);
                    break;
            }
        }
    }

}

/*
 * Handles the first-time team choice. Each Pick method works only once: it sends a PickedTeam
 * analytics event, sets the team through TeamManager and starts the matching animation.
 * SelectedTeamAnimDone sets animDone when called.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnboardingTeamSelect : MonoBehaviour {

    public bool teamPicked;
    public bool animDone;

    public void Open() {
        gameObject.SetActive(true);
    }

    public void PickRed() {
        if (teamPicked)
            return;
        AnalyticsManager.instance.SendEvent("PickedTeam", new Dictionary<string, object>() { { "Team", "Red" } });
        // Picking red presets switchedToBlue to true, the value of the other team, before calling
        // SwitchTeam. PickBlue mirrors this with false.
        TeamManager.instance.switchedToBlue = true;
        TeamManager.instance.SwitchTeam();
        GetComponent<Animator>().SetBool("PickedRed", true);
        teamPicked = true;
    }

    public void PickBlue() {
        if (teamPicked)
            return;
        AnalyticsManager.instance.SendEvent("PickedTeam", new Dictionary<string, object>() { { "Team", "Blue" } });
        TeamManager.instance.switchedToBlue = false;
        TeamManager.instance.SwitchTeam();
        GetComponent<Animator>().SetBool("PickedBlue", true);
        teamPicked = true;
    }

    public void AudioBurst(CampaignManagerManagerManager.ManagerType mt) { 
        CampaignManagerManagerManager.instance.DoVoiceBursts(3, 0.1f, mt);
    }

    public void SelectedTeamAnimDone() {
        animDone = true;
    }
}

/*
 * Shows a random speech-bubble line and the matching head for whichever team TeamManager reports,
 * and refreshes both when the team changes. Start sets the initial state and subscribes ChangeTeam
 * to TeamManager's switchedTeam event. OnDestroy removes that subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHead : MonoBehaviour {
    public string[] possibleRedTexts;
    public string[] possibleBlueTexts;
    public Text text;

    public Animator redHead;
    public Animator blueHead;
    public Animator bubbleAnim;

    public Color redTextCol;
    public Color blueTextCol;

    // Start is called before the first frame update
    void Start() {
        SetNewText();
        bubbleAnim.SetBool("OnScreen", true);
        blueHead.SetBool("OnScreen", TeamManager.instance.switchedToBlue);
        redHead.SetBool("OnScreen", !TeamManager.instance.switchedToBlue);
        TeamManager.instance.switchedTeam += ChangeTeam;
    }

    void ChangeTeam() {
        SetNewText();
        blueHead.SetBool("OnScreen", TeamManager.instance.switchedToBlue);
        redHead.SetBool("OnScreen", !TeamManager.instance.switchedToBlue);
    }

    public void SetNewText() {
        if (TeamManager.instance.switchedToBlue) {
            // Random.Range with int bounds excludes the upper bound, so every index of the array
            // can be picked and none past the end.
            text.text = possibleBlueTexts[Random.Range(0, possibleBlueTexts.Length)];
            text.color = blueTextCol;
        } else {
            text.text = possibleRedTexts[Random.Range(0, possibleRedTexts.Length)];
            text.color = redTextCol;
        }
    }

    public void BounceNewText() {
        bubbleAnim.SetTrigger("Bounce");
        SetNewText();

        // The number of voice bursts grows with the line's length. A 34-character line gives
        // round(3.4) + 1 = 4 bursts, spaced 0.1 apart.
        CampaignManagerManagerManager.instance.DoVoiceBursts(Mathf.RoundToInt(text.text.Length / 10f) + 1, 0.1f, CampaignManagerManagerManager.ManagerType.myTeam);
    }

    private void OnDestroy() {
        TeamManager.instance.switchedTeam -= ChangeTeam;
    }
}

/*
 * Shows a speech-bubble dialogue. A public PopUp call looks up the dialogue lines and pauses the
 * level timer. When the campaign manager's Enter calls back, the bubble types the first line out
 * letter by letter and picks which buttons to show. DismissPopup is the single path for button
 * presses, Escape and timeouts: it finishes the line being typed, moves to the next line, or
 * closes the bubble, restores the timer and calls the caller's callback. The typing coroutine and
 * DismissPopup share textLines, upToTextLine and speaking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupBox : MonoBehaviour {
	Animator myAnim;
	/// <summary>
	/// Set in Awake, so the last PopupBox to wake is the one other code reaches.
	/// </summary>
	public static PopupBox instance;
	public Text text;
	/// <summary>
	/// Stored when the bubble opens and called with the ok flag once the last line is dismissed.
	/// </summary>
	System.Action<bool> popUpDismissed;
	public GameObject justOkButt;
	public GameObject okButt;
	public GameObject cancelButt;
	public GameObject nextButt;
	public GameObject watchAdButt;


	public int fillRate;
	public float fillSpeed;

	int upToTextLine;
	string[] textLines;
	public AudioClip[] voiceClips;

	public bool active;

	bool speaking;

	public bool hasMessageAlready;

	public Sprite invertedBubble;
	public Sprite rightWayBubble;

	bool starButtActive;
	/// <summary>
	/// Records whether the level timer was already stopped, so closing the bubble does not restart
	/// a timer that something else had paused.
	/// </summary>
	bool timeFrozenAtStart;
	bool setToJustOk;


	void Awake () {
		instance = this;
		myAnim = GetComponent<Animator> ();
	}

	public void PopUp (string t,System.Action<bool> onDismissed, CampaignManagerManagerManager.ManagerType mt, bool justOk = false, bool starButton = false, string managerAnimBool="OnScreen", float timeout = -1) {
		DialougeStorage.CompiledDia d = DialougeStorage.instance.GetDia (t, string.Empty);
		PopUp (d.text.dia, onDismissed, d.managerType, managerAnimBool, justOk, starButton, timeout);
	}
	public void PopUp (string t,string replacer,System.Action<bool> onDismissed, CampaignManagerManagerManager.ManagerType mt, bool justOk = false, string managerAnimBool = "OnScreen", float timeout = -1) {
		DialougeStorage.CompiledDia d = DialougeStorage.instance.GetDia (t,replacer);
		PopUp (d.text.dia, onDismissed, d.managerType, managerAnimBool, justOk, false, timeout);
	}

	void PopUp (string[] t, System.Action<bool> onDismissed, CampaignManagerManagerManager.ManagerType mt,string managerAnimBool, bool justOk = false,bool starButton =false,float timeout =-1) {
		// A request that arrives while a message is up is dropped, not queued.
		if (hasMessageAlready) {
			return;
		}
		setToJustOk = justOk;
		starButtActive = starButton;
		timeFrozenAtStart = LevelTimer.instance.stopped;
		LevelTimer.instance.StopTime ();
		hasMessageAlready = true;
		GameController.instance.uiActive = true;
		
		// Text colour, lines, buttons and animation are set only when the manager's Enter calls
		// back; "Double" uses the red manager's text colour instead.
		CampaignManagerManagerManager.instance.Enter (mt, () => {
			text.color = CampaignManagerManagerManager.instance.activeManagerManager.myTextCol;
			if (managerAnimBool == "Double") {
				text.color = CampaignManagerManagerManager.instance.redManagerManager.myTextCol;
			}
			upToTextLine = 0;
			textLines = t;
			StartCoroutine (FillText (t [upToTextLine]));
			myAnim.SetBool ("OnScreen", true);
			active = true;
			popUpDismissed = onDismissed;
			// With more than one line only Next is shown; a single line shows just OK, or Cancel
			// plus either OK or the ad button.
			if (textLines.Length > 1) {
				okButt.SetActive (false);
				justOkButt.SetActive (false);
				cancelButt.SetActive (false);
				nextButt.SetActive (true);
				watchAdButt.SetActive (false);
			} else if (justOk) {
				okButt.SetActive (false);
				justOkButt.SetActive (true);
				cancelButt.SetActive (false);
				nextButt.SetActive (false);
				watchAdButt.SetActive (false);
			}
			else {
				justOkButt.SetActive (false);
				cancelButt.SetActive (true);
				nextButt.SetActive (false);
				okButt.SetActive (!starButton);
				watchAdButt.SetActive (starButton);
			}

			if (timeout>0) {
				StartCoroutine(DismissAfterTime(timeout));
			}
		},managerAnimBool);
		if (managerAnimBool != "Double") {
			voiceClips = CampaignManagerManagerManager.instance.GetVoice ();
		} else {
			voiceClips = CampaignManagerManagerManager.instance.redManagerManager.myVoice;
		}
	}

	IEnumerator DismissAfterTime(float t) {
		yield return new WaitForSeconds (t);
		// Cleared first so DismissPopup closes or advances instead of only completing the typed
		// line.
		speaking = false;
		DismissPopup (true);
	}

	public void DismissPopup(bool ok) {
		// A confirm while typing only reveals the whole current line and keeps the bubble open.
		if (ok && speaking) {
			text.text = textLines [upToTextLine];
			speaking = false;
			return;
		}
		hasMessageAlready = false;

		StopAllCoroutines ();
		upToTextLine++;
		if (upToTextLine >= textLines.Length) {
			if (!timeFrozenAtStart) {
				LevelTimer.instance.StartTime ();
			}
			active = false;
			BlackScreen.instance.Fade (false);
			myAnim.SetBool ("OnScreen", false);
			GameController.instance.uiActive = false;
			if (popUpDismissed != null) {
				popUpDismissed (ok);
			}
		}
		else {
			StopAllCoroutines ();
			StartCoroutine (FillText(textLines [upToTextLine]));
			// Lines before the last keep Next; the last line gets the same buttons a single-line
			// popup would get.
			if (upToTextLine < (textLines.Length-1)) {
				okButt.SetActive (false);
				justOkButt.SetActive (false);
				cancelButt.SetActive (false);
				nextButt.SetActive (true);
			}
			else if (setToJustOk) {
				okButt.SetActive (false);
				justOkButt.SetActive (true);
				cancelButt.SetActive (false);
				nextButt.SetActive (false);
			}
			else {
				okButt.SetActive (!starButtActive);
				watchAdButt.SetActive (starButtActive);
				justOkButt.SetActive (false);
				cancelButt.SetActive (true);
				nextButt.SetActive (false);
			}
		}
	}

	void Update() {
		if (active) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				// Escape counts as a cancel, so the callback receives false.
				DismissPopup (false);
			}
		}
	}

	public void ClosedPopUp() {
		CampaignManagerManagerManager.instance.Exit ();
	}

	IEnumerator FillText(string t) {
		speaking = true;
		// The full text is placed inside a transparent colour tag first, so the layout does not
		// shift as letters appear.
		text.text = "<color=#00000000>" + t + "</color>";
		char[] c = t.ToCharArray ();
		float fillClock = 0;
		int upToLetter = 0;

		int hitBracket = 0;

		// Every fillSpeed seconds fillRate more characters become visible; with fillRate 2, the
		// first tick shows characters 0 to 2 and hides the rest behind a transparent tag.
		while (upToLetter < c.Length && hitBracket==0 && speaking) {
			fillClock += Time.deltaTime;
			if (fillClock > fillSpeed) {
				string s = string.Empty;
				upToLetter+=fillRate;
				bool addEnd = false;
				for (int i = 0; i < t.Length; i++) {
					s += c [i];
					if (upToLetter >= i) {
						if (c [i] == '<') {
							hitBracket++;

						}
						if (c [i] == '>' && hitBracket>1) {
							hitBracket = 0;
							if (upToLetter < i) {
								upToLetter = i;
							}
						}
						// Inside a rich-text tag the reveal point is pushed past each character,
						// so a tag is never cut in half.
						if (hitBracket > 0 && upToLetter <= i) {
							upToLetter = i + 1;
						}
					}
					if (i == upToLetter && hitBracket==0) {
						addEnd = true;
						s += "<color=#00000000>";
					}
				}
				if (addEnd) {
					s += "</color>";
				}
				fillClock = 0;
				text.text = s;
				// Each tick plays a sound from the voice clips chosen when the popup opened.
				SFXInstancer.instance.CreateSound (voiceClips, 1);
			}
			yield return null;
		}
		speaking = false;


	}

	public void Invert(bool invert) {
		if (invert) {
			GetComponent<Image> ().sprite = invertedBubble;
		} else {
			GetComponent<Image> ().sprite = rightWayBubble;
		}
	}
}

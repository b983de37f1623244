using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameController : MonoBehaviour {

	public enum LineDrawState {
		expanding,
		drawing,
		erasing,
		none
	}
	public enum Party {
		Red,
		Blue,
		None
	}

	public int gridWidth;
	public int gridHeight;
	public float playerRatio;
	public int electorateSize;

	public static GameController instance;

	public GameObject topMoneyBar;
	public GameObject victoryUI;
    public Animator nextLevReqs;
    public GameObject[] killIfFinalLevelBottomBar;
    public GameObject finalLevelBottomBar;
	public GameObject victoryParticles;

	public AudioClip victoryStinger;

	public LineDrawState currentLDS = LineDrawState.none;

	#region unity events
	void Awake () {
		// start of the singleton
		if (instance == null)
			instance = this;
		else {
			Destroy(gameObject);
		}
		// end of singleton
	}


	// Use this for initialization
	void Start () {
		victoryUI.SetActive(false);
	}

	#endregion




	public void StartGame(int w, int h, float ratio, int elSize) {
		gridWidth = w;
		gridHeight = h;
		playerRatio = ratio;
		electorateSize = elSize;

		SceneManager.LoadScene(1);
	}

	public void EndGame() {
		SceneManager.LoadScene(0);
		Destroy(gameObject);
	}


	#region Partycolours
	[System.Serializable]
	public struct PartyColour {
		public Party party;
		public Color colour;
	}
	public PartyColour[] partyColours;


	// get colour from a certain party
	public Color GetCol( Party p) {
		for (int i = 0; i < partyColours.Length; i++) {
			if (p == partyColours[i].party) {
				return partyColours[i].colour;
			}
		}
		return Color.magenta;
	}

#endregion

	public void UpdateScore(Party pointTo) {

	}



	public void ChangeLDS(LineDrawState changeTo) {
		currentLDS = changeTo;
	}

	// Update is called once per frame
	void Update() {

    }


	public bool won;

	int stars;
	int thisLevelCompleteion;
	int previousLevelCompleteion;


	public NextLevelButton nextLevelButt;

	public void Win() {

		// unlock next level
		if (PlayerPrefs.GetInt("PlayerLevel", 0) <= RandomGrid.instance.levelIndex) {
			nextLevelButt.Lock();
		} else {
			nextLevelButt.Unlock(RandomGrid.instance.levelIndex + 1, false);
		}

		BlackScreen.instance.Fade(true);




		// our stars are at least 1, unless this is the tutorial level
		int savedLevelCompletion = PlayerPrefs.GetInt("LC_" + RandomGrid.instance.levelIndex, 0);
		previousLevelCompleteion = savedLevelCompletion;

		stars = PlayerPrefs.GetInt("Stars", 0);
		thisLevelCompleteion = 1;

		if (LevelTimer.instance.gotSilver) {
			thisLevelCompleteion = 2;
		}
		if (LevelTimer.instance.gotGold) {
			thisLevelCompleteion = 3;
		}

		// tutorial level
		if (RandomGrid.instance.levelIndex < 1) {
			thisLevelCompleteion = 1;
		}

		// maybe add some stars to our score
		if (thisLevelCompleteion > savedLevelCompletion) {
			stars += (thisLevelCompleteion - savedLevelCompletion);
			PlayerPrefs.SetInt("Stars", stars);
			savedLevelCompletion = thisLevelCompleteion;
		}

		// always update the player's level completion
		PlayerPrefs.SetInt("LC_" + RandomGrid.instance.levelIndex, savedLevelCompletion);






		// send analytics stuff
		AnalyticsManager.instance.SendEvent("LevelWon", new Dictionary<string, object> {
					{ "Level Number", RandomGrid.instance.levelIndex.ToString() },
					{ "Completion Time", LevelTimer.instance.GetLastTime() }
				});







		// get our old best time
		int oldBestTime = PlayerPrefs.GetInt("Time_" + RandomGrid.instance.levelIndex, -1);
		int newTime = LevelTimer.instance.GetLastTime();

		// if it's a better time
		bool newRecord = false;
		if (oldBestTime < 0 || newTime <= oldBestTime) {
			PlayerPrefs.SetInt("Time_" + RandomGrid.instance.levelIndex, newTime);
			newRecord = true;
			oldBestTime = newTime;
		}


		// doing this standard stuff
		ScoreController.instance.SetBestTime(LevelLoader.instance.SecondsToTextTime(oldBestTime), newRecord);
		ScoreController.instance.SetShareTime();

		// keep the next level locked if the player hasn't reached it
		if (PlayerPrefs.GetInt("PlayerLevel", 0) <= RandomGrid.instance.levelIndex) {
			nextLevelButt.Lock();
		}



		if (LevelLoader.instance.selectedLevel < 1) {
			DoVictoryScreen();
			return;
		}


		// popup asking us if we are wanting to count the votes
		PopupBox.instance.PopUp("LetsCountTheVotes", (bool b) => {
			DoVictoryScreen();
		}, CampaignManagerManagerManager.ManagerType.myTeam, true);
	}


	public void DoVictoryScreen() {


		MusicManager.instance.FadeOut();

		SFXInstancer.instance.CreateSound(victoryStinger, 1);

		instance.uiActive = true;

		StartCoroutine(WaitThenDoAction(() => {

			// show the topbar
			topMoneyBar.SetActive(true);

			// at the final level, swap the bottom bar for the final one
			if (RandomGrid.instance.levelIndex >= LevelLoader.instance.levelData.Length - 1) {
				for (int i = 0; i < killIfFinalLevelBottomBar.Length; i++) {
					killIfFinalLevelBottomBar[i].SetActive(false);
				}
				finalLevelBottomBar.SetActive(true);
			}
			nextLevReqs.gameObject.SetActive(true);
			

			// show the victory UI
			victoryUI.SetActive(true);
			victoryParticles.SetActive(true);

			// show the level complete status
			won = true;
			BlackScreen.instance.Fade(true);


			// award the medals
			StartCoroutine(ScoreController.instance.AwardMedals(thisLevelCompleteion, () => {
				print ("doing the action");
				LevelLoader.instance.GiveExp(thisLevelCompleteion, stars);
				// unlock next level
				if (PlayerPrefs.GetInt("PlayerLevel", 0) <= RandomGrid.instance.levelIndex) {
					nextLevelButt.Lock();
				} else {
					nextLevelButt.Unlock(RandomGrid.instance.levelIndex + 1, true);
				}
			}, previousLevelCompleteion));

		}, 1.2f));

	}


	public void RedoLevelUnlockCalc(float addOn) {
		LevelLoader.instance.GiveExp(thisLevelCompleteion, stars, addOn);

			// unlock next level
			if (PlayerPrefs.GetInt("PlayerLevel", 0) <= RandomGrid.instance.levelIndex) {
				nextLevelButt.Lock();
			} else {
				nextLevelButt.Unlock(RandomGrid.instance.levelIndex + 1, true);
				
			}


	}




	IEnumerator WaitThenDoAction(Action e, float f) {
		while (f > 0) {
			f -= Time.deltaTime;
			yield return null;
		}
		print ("ok????");
		e();
	}


	public bool uiActive;
}

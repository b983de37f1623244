/*
 * Shows one sentence, picked at random each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomCreditText : MonoBehaviour {
	public string[] possibleSentences;

	void OnEnable () {

		GetComponent<Text> ().text = possibleSentences [Random.Range (0, possibleSentences.Length)];
	}
	
}

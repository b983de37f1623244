using UnityEngine;

public class SFXInstance : MonoBehaviour {
    public AudioSource mySource;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (!mySource.isPlaying) {
            Destroy(gameObject);
        }
	}
}

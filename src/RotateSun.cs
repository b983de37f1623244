using UnityEngine;

public class RotateSun : MonoBehaviour {
    public float ySpeed;
    public float xSpeed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, 0);
	}
}

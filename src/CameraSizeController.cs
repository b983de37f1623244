/*
 * Gets the Camera on this GameObject when it starts and keeps it in myCam; Update does nothing.
 */
using UnityEngine;

public class CameraSizeController : MonoBehaviour {

    private Camera myCam;

	// Use this for initialization
	void Start () {
        float ratio = Screen.height / Screen.width;

        float widht = Screen.width;
        float height = Screen.height;
        
        myCam = GetComponent<Camera>();
	}

    void Update()
    {
    }
	
}

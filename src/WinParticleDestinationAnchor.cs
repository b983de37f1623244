/*
 * Once at start, moves the destination transform to the world point under this UI element's screen
 * position.
 */
using UnityEngine;

public class WinParticleDestinationAnchor : MonoBehaviour
{
    public Transform destination;

	// Use this for initialization
	void Start ()
    {
        RectTransform thisRt = GetComponent<RectTransform>();
        destination.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(thisRt.position.x, thisRt.position.y, 0));
	}

}

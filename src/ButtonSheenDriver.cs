/*
 * Drives a shader sheen by raising a clock from sheenMin at sheenSpeed per second, wrapping it
 * back to sheenMin on reaching sheenMax, and writing it to _SheenClock.
 */
using UnityEngine;

public class ButtonSheenDriver : MonoBehaviour
{
    public float sheenSpeed;
    public float sheenMin;
    public float sheenMax;
    public Material sheenMat;
    private float sheenClock;
    
    void Start()
    {
        sheenClock = sheenMin;
    }
	
	// Update is called once per frame
	void Update ()
    {
        sheenClock += Time.deltaTime * sheenSpeed;

        if (sheenClock >= sheenMax)
        {
            sheenClock = sheenMin;
        }

        // Every renderer that shares sheenMat shows the same sheen position.
        sheenMat.SetFloat("_SheenClock", sheenClock);
	}
}

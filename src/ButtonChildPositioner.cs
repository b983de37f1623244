/*
 * Shifts a button's children down by downBy on press and back by the same amount on release, so
 * each OnDown needs one matching OnUp; freezeMe turns both moves off.
 */
using UnityEngine;

public class ButtonChildPositioner : MonoBehaviour {

    public Transform[] myChildren;
    public float downBy;
    public bool freezeMe;

	// Use this for initialization
	void Start () {
        if (myChildren.Length == 0)
        {
            // GetComponentsInChildren includes this object's own transform at index 0, which is
            // why the loops start at 1. Index 0 is also skipped for an array filled in the
            // inspector.
            myChildren = transform.GetComponentsInChildren<Transform>();
        }
	}

    public void OnDown()
    {
        if (freezeMe)
        {
            return;
        }

        for (int i = 1; i < myChildren.Length; i++)
        {
            myChildren[i].Translate(0, downBy, 0);
        }
    }

    public void OnUp()
    {

        if (freezeMe)
        {
            return;
        }

        for (int i = 1; i < myChildren.Length; i++)
        {
            myChildren[i].Translate(0, -downBy, 0);
        }
    }
}

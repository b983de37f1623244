/*
 * Plays a button sound through SFXInstancer on each press event and each release event.
 */
using UnityEngine;

public class ButtonSounds : MonoBehaviour {

	public void OnDown()
    {
        SFXInstancer.instance.PlayButtonDown();
    }

    public void OnUp()
    {
        SFXInstancer.instance.PlayButtonUp();
    }

}

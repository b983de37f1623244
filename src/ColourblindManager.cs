/*
 * Stores whether colour-blind mode is on, together with the alternate materials and colours other
 * scripts use for it. Awake loads the choice from the PlayerPrefs key CBMode. SwitchMode updates
 * it, notifies the modeSwitched subscribers with the new value and saves it back.
 */
using UnityEngine;
using System;

public class ColourBlindManager : MonoBehaviour {

    public bool modeIsActive;
    public Material alternateBlueMatt;
    public Material alternateRedMatt;
    public Material alternateNoneMatt;
    public Color alternateBlueText; //buttons and title text
    public Color alternateRedText; //buttons and title text
    public Color blueTint; //sprites
    public Color redTint; //sprites

    public Action<bool> modeSwitched;
    public static ColourBlindManager instance;

    void Awake()
    {
        instance = this;

        // Any stored value other than 0 counts as on.
        if(PlayerPrefs.GetInt("CBMode", 0) == 0)
        {
            modeIsActive = false;
        }
        else
        {
            modeIsActive = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SwitchMode( bool b)
    {
        modeIsActive = b;

        // Subscribers are told before the new value is saved, but modeIsActive is already updated
        // when they run.
        if(modeSwitched != null)
        {
           modeSwitched(b);
        }
        
        if(modeIsActive)
        {
            PlayerPrefs.SetInt("CBMode", 1);
        }
        else
        {
            PlayerPrefs.SetInt("CBMode", 0); 
        }
    }

    /// <summary>
    /// Clearing the delegate stops this object from keeping references to whatever subscribed to
    /// it.
    /// </summary>
    void OnDestroy()
    {
        modeSwitched = null;
    }

}

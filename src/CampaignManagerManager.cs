/*
 * Animates one campaign manager character on and off screen. Enter sets the named animator bool
 * and stores a callback, which EnteredScreen later runs, so EnteredScreen has to follow an Enter.
 * Exit clears OnScreen. DoInteruption clears OnScreen and sets Double, which stays set until
 * EndInteruption.
 */
using UnityEngine;
using System;

public class CampaignManagerManager : MonoBehaviour {

    private Action onEnteredScreen;
    private Animator myAnim;
    private string lastUsedAnimEvent;

    public AudioClip[] myVoice;
    public Color myTextCol;

    void Awake()
    {
        myAnim = GetComponent<Animator>();        
    }

    public void EnableManager(bool b)
    {
        gameObject.SetActive(b);
    }

    public void Enter(Action onEnter, string overideString)
    {

        myAnim.SetBool(overideString, true);
        onEnteredScreen = onEnter;
    }

    public void Exit()
    {
        myAnim.SetBool("OnScreen", false);
    }

    public void EnteredScreen()
    {
        onEnteredScreen();
    }

    public void DoInteruption()
    {
        myAnim.SetBool("OnScreen", false);
        myAnim.SetBool("Double", true);
    }

    public void EndInteruption()
    {
        myAnim.SetBool("Double", false);
    }

}

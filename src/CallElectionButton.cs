/*
 * Shows and handles the button that ends drawing and calls the vote. ActivateButton(true) hides
 * the bottom bar, marks drawing done, pauses the level timer and plays a cue, and false undoes
 * those steps.
 */
using UnityEngine;

public class CallElectionButton : MonoBehaviour {

    public GameObject theButt;
    public static CallElectionButton instance;
    public AudioClip buttonAppearedSound;
    public Animator buttonAnim;
    
    void Awake()
    {
        instance = this;
        print(name);
    }

    public void ActivateButton(bool b)
    {
        if (b)
        {
            MenuBox.instance.HideBottomBar();
            SelectionController.instance.drawingDone = true;
            LevelTimer.instance.StopTime();
            SFXInstancer.instance.CreateSound(buttonAppearedSound, 1f);
        }
        else
        {
            LevelTimer.instance.StartTime();
            SelectionController.instance.drawingDone = false;
            MenuBox.instance.bottomBarAnim.SetBool("Exit", false);
        }
        
        theButt.SetActive(b);
    }

    /// <summary>
    /// Presses are ignored once the game is won. Level 0 goes through TutorialController, which can
    /// later finish the level through WinGameInTut. Any other level wins straight away through
    /// RandomGrid.
    /// </summary>
    public void CallElection()
    {
        if (!GameController.instance.won)
        {
            buttonAnim.SetTrigger("Pressed");
            
            if (LevelLoader.instance.selectedLevel > 0)
            {

                RandomGrid.instance.WinGame();
            }
            else
            {
                TutorialController.instance.PressCallElec();
            }

        }
    }

    public void WinGameInTut()
    {
        RandomGrid.instance.WinGame();
    }

    public void CallButtDown()
    {

    }
}

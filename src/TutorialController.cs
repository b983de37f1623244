/*
 * Runs the tutorial level. DoTut hides what level 0 does not use, such as the hint button and the
 * timer. PressCallElec opens the team pick and, once its pick animation is done, finishes the
 * level through CallElectionButton.WinGameInTut.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{

    public static TutorialController instance;
    public GameObject[] hideInTutorial;
    public OnboardingTeamSelect teamSelect;

    void Awake()
    {
        instance = this;
    }

    public void DoTut()
    {
        for (int i = 0; i < hideInTutorial.Length; i++)
        {
            hideInTutorial[i].SetActive(false);
        }
    }

    public void PressCallElec()
    {
        // the open team pick covers the button
        if (teamSelect.gameObject.activeSelf)
        {
            return;
        }
        teamSelect.Open();
        StartCoroutine(WaitForTeamPick());
    }

    IEnumerator WaitForTeamPick()
    {
        while (!teamSelect.animDone)
        {
            yield return null;
        }

        CallElectionButton.instance.WinGameInTut();
    }
}

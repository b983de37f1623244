/*
 * Remembers which team the player is on. The game is written from the red side; switchedToBlue
 * tells the scripts that the player plays blue, so they swap sprites, managers and dialogue.
 * SwitchTeam flips the team, saves it and tells the switchedTeam subscribers. The object survives
 * scene loads, and only the first instance stays.
 */
using UnityEngine;
using System;

public class TeamManager : MonoBehaviour
{

    public static TeamManager instance;
    public bool switchedToBlue;
    public Action switchedTeam;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            switchedToBlue = PlayerPrefs.GetInt("SwitchedToBlue", 0) == 1;
        }
    }

    public void SwitchTeam()
    {
        switchedToBlue = !switchedToBlue;

        if (switchedToBlue)
        {
            PlayerPrefs.SetInt("SwitchedToBlue", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SwitchedToBlue", 0);
        }

        if (switchedTeam != null)
        {
            switchedTeam();
        }
    }
}

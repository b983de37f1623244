/*
 * Keeps a single persistent object that forwards named events and their data to Unity Analytics as
 * custom events; any extra copy destroys itself.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {

    public static AnalyticsManager instance = null;

    void Awake()
    {
        //check if instance already exsists
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    public void SendEvent(string eName, Dictionary<string, System.Object> eData)
    {
       Analytics.CustomEvent(eName, eData);     
    }
	
}

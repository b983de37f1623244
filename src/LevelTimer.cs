/*
 * Counts elapsed play time while not stopped and redraws the label once per whole second as m:ss.
 * Once the whole seconds pass goldStandard, and then silverStandard, it clears gotGold and
 * gotSilver; nothing in this class sets them back to true.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimer : MonoBehaviour {

	public float clock;
	public float silverStandard;
	public float goldStandard;
	public Text text;
	public static LevelTimer instance;
	private float lastUpdate = -1;
	public bool stopped = true;

	public bool gotGold = true;
	public bool gotSilver = true;
	
	void Awake()
	{
		instance = this;
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(stopped)
		{
			return;
		}
		clock += Time.deltaTime;
		// lastUpdate starts at -1, so the first running frame draws 0:00; after that the label
		// refreshes only when the clock has advanced a full second past the last drawn value.
		if(clock-1 < lastUpdate)
		{
			return;
		}
       
        lastUpdate = Mathf.Floor(clock);
		float gotTime = goldStandard;
		if(lastUpdate > goldStandard)
			{
				gotGold = false;
				gotTime = silverStandard;
				if(lastUpdate > silverStandard)
				{
					gotSilver = false;
				}
			}
		string s = string.Empty;
        // Pads the seconds, e.g. 65 seconds gives "1:05" and 130 gives "2:10".
        if (lastUpdate % 60 >= 10)
        {
            s = Mathf.Floor(lastUpdate / 60) + ":" + lastUpdate % 60;
        }
        else
        {
            s = Mathf.Floor(lastUpdate / 60) + ":0" + lastUpdate % 60;
        }
        text.text = s;
	}

	/// <summary>
	/// Whole seconds last shown on the label, not the exact clock.
	/// </summary>
	public int GetLastTime()
	{
		return Mathf.RoundToInt(lastUpdate);
       
	}

	public void StopTime()
	{
        stopped = true;
	}

	public void StartTime()
	{
		stopped = false;
	}
}

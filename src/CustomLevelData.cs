/*
 * A selector for one custom-level option: it steps through the levelData entries, shows the chosen
 * entry's name and colour in text, and hands out that entry's values.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomLevelData : MonoBehaviour
{

    public Text text;
    public LevelData[] levelData;
    public int defaultVal;
    private int selectedData;

    void Start()
    {
        ChangeVal(defaultVal);
    }

    /// <summary>
    /// dir is added to the index and the result is clamped. Start passes defaultVal while the index
    /// is still 0, so defaultVal acts as the starting entry. Example: with 4 entries at index 2,
    /// ChangeVal(5) gives 7, clamped to 3. levelData must hold at least one entry.
    /// </summary>
    public void ChangeVal(int dir)
    {
        selectedData += dir;
        if (selectedData < 0)
        {
            selectedData = 0;
        }
        if (selectedData >= levelData.Length)
        {
            selectedData = levelData.Length - 1;
        }

        text.text = levelData[selectedData].dataName;
        text.color = levelData[selectedData].col;
    }

    public float[] GetVal()
    {
        return levelData[selectedData].val;
    }


    [System.Serializable]
    public struct LevelData
    {
        public string dataName;
        public Color col; 
        public float[] val;
    }
}

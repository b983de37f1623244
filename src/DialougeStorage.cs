/*
 * Holds every dialogue entry and builds one ready-to-show dialogue on request. GetDia finds the
 * entry with the given code and takes the red or blue player's variants. It picks one variant at
 * random, copies its lines and fills the [x] placeholder. A speaker prefix on the first line then
 * decides whether the player's manager, the enemy or the spy speaks. The object survives scene
 * loads, and only the first instance stays.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialougeStorage : MonoBehaviour
{

    public static DialougeStorage instance;
    public Dia[] allDialouge;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);        
            instance = this;
        }

    }

    [System.Serializable]
    public struct Dia
    {
        public string code;
        public List<DiArray> dialougeRed;
        public List<DiArray> dialougeBlue;
    }

    [System.Serializable]
    public struct DiArray
    {
        public string[] dia;
    }

    public struct CompiledDia
    {
        public DiArray text;
        public CampaignManagerManagerManager.ManagerType managerType;
    }

    public CompiledDia GetDia(string code, string replaceXWith = "")
    {
        int whichDia = -1;

        // When several entries share a code the last one wins; an unknown code logs an error and
        // falls back to entry 0.
        for (int i = 0; i < allDialouge.Length; i++)
        {
            if (allDialouge[i].code == code)
            {
                whichDia = i;
            }
        }

        if(whichDia == -1)
        {
            Debug.LogError("No code for " + code);
            whichDia = 0;
        }

        List<DiArray> allDias = new List<DiArray>();

        if (TeamManager.instance.switchedToBlue)
        {
            allDias = allDialouge[whichDia].dialougeBlue;
        }
        else
        {
            allDias = allDialouge[whichDia].dialougeRed;
        }

        CompiledDia cmpDia = new CompiledDia();

        // Random.Range with integer bounds excludes the maximum, so every variant can be picked;
        // the chosen list must not be empty.
        int randomDia = UnityEngine.Random.Range(0, allDias.Count);
        cmpDia.text = new DiArray();
        // The lines are copied into a new array because ReplaceX edits its array in place; the
        // copy keeps the stored dialogue intact.
        cmpDia.text.dia = new string[allDias[randomDia].dia.Length];
        for (int i = 0; i < cmpDia.text.dia.Length; i++)
        {
            cmpDia.text.dia[i] = allDias[randomDia].dia[i];
        }

        if (replaceXWith != string.Empty)
        {
            print("starting replacement " + replaceXWith);

            cmpDia.text.dia = ReplaceX(cmpDia.text.dia, replaceXWith);
        }
        else
        {
            print("replacewith was empty");
        }

        // A fresh CompiledDia starts with managerType at its first value, myTeam, so this prefix
        // check runs on every call, and the variant needs at least one line. Example: "ENEMYWe
        // have you beat" loses its five prefix letters and is spoken by the enemy.
        if (cmpDia.managerType == CampaignManagerManagerManager.ManagerType.myTeam)
        {
            if (cmpDia.text.dia[0].StartsWith("SPY"))
            {
                cmpDia.text.dia[0] = cmpDia.text.dia[0].Remove(0, 3);
                cmpDia.managerType = CampaignManagerManagerManager.ManagerType.spy;
            }
            else if (cmpDia.text.dia[0].StartsWith("ENEMY"))
            {
                cmpDia.text.dia[0] = cmpDia.text.dia[0].Remove(0, 5);
                cmpDia.managerType = CampaignManagerManagerManager.ManagerType.enemy;
            }
            else
            {
                cmpDia.managerType = CampaignManagerManagerManager.ManagerType.myTeam;
            }
        }

        return cmpDia;
    }

    public string[] ReplaceX(string[] s, string replaceWith)
    {
        print("replacing with " + replaceWith);
        for (int i = 0; i < s.Length; i++)
        {
            print("replacing " + s[i]);
            // Every occurrence of the exact text [x] is replaced, and the returned array is the
            // same one that was passed in.
            s[i] = s[i].Replace("[x]", replaceWith);
        }

        return s;

    }
}

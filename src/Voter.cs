using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Voter : MonoBehaviour
{
    public GameController.Party party;

    public SpriteRenderer grassSprite;

    public int myValue = 1;
    public int xGridPos;
    public int yGridPos;

    public Grid.Electorate myElectorate;
    public bool inElectorate;

    public List<Voter> dependenceyInSetUp;
    public Voter iAmDependentTo;

    public List<LineSegment> adjacantLineSegments;
    public List<Voter> pressChain = new List<Voter>();

    public GameController.Party myElectorateParty = GameController.Party.None;


    public TextMesh myTm;
    public MeshRenderer myMesh;
    public Sprite redSprite
    {
        get
        {
            return BiomeController.instance.currentBiome.redSprite;
        }
    }
    public Sprite blueSprite
    {
        get
        {
            return BiomeController.instance.currentBiome.blueSprite;
        }
    }
    public Sprite neutralSprite
    {
        get
        {
            return BiomeController.instance.currentBiome.nonRegionSprite;
        }
    }

    public VoterSpriteController singleSprite;
    public VoterSpriteController[] doubleSprite;
    public VoterSpriteController[] tripleSprite;
    public VoterSpriteController[] activeVoterSprite;

    public GameObject hint;

	// Use this for initialization
	void Start ()
    {
        dependenceyInSetUp = new List<Voter>();
        ColourBlindManager.instance.modeSwitched += Tint;
        Tint(ColourBlindManager.instance.modeIsActive);
    }

    void OnDestroy()
    {
        ColourBlindManager.instance.modeSwitched -= Tint;
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void SetParty(GameController.Party setTo)
    {
        party = setTo;
    }

    public void SetMyValue(int i)
    {
        myValue = i;
    }

    public void SetGraphics()
    {
        if (myValue == 1)
        {
            singleSprite.GetSprites(party);
            activeVoterSprite = new VoterSpriteController[1];
            activeVoterSprite[0] = singleSprite;
        }
        else if (myValue == 2)
        {
            for (int i = 0; i < doubleSprite.Length; i++)
                doubleSprite[i].GetSprites(party);
            activeVoterSprite = doubleSprite;
        }
        else if (myValue == 3)
        {
            for (int i = 0; i < tripleSprite.Length; i++)
                tripleSprite[i].GetSprites(party);
            activeVoterSprite = tripleSprite;
        }
        else
            activeVoterSprite = new VoterSpriteController[0];
    }

    void Tint(bool active)
    {
        switch (myElectorateParty)
        {
            case GameController.Party.Blue:
                if (!ColourBlindManager.instance.modeIsActive)
                    grassSprite.sprite = blueSprite;
                else
                    grassSprite.sprite = blueSprite;
                break;

            case GameController.Party.Red:
                if (!ColourBlindManager.instance.modeIsActive)
                    grassSprite.sprite = redSprite;
                else
                    grassSprite.sprite = redSprite;
                break;

            case GameController.Party.None:
                if (!ColourBlindManager.instance.modeIsActive)
                    grassSprite.sprite = neutralSprite;
                else
                    grassSprite.sprite = neutralSprite;
                break;
        }
    }

    /// <returns> If voted </returns>
    public Voter EnterElectorate(GameController.Party setTo, int elecSize = 0)
    {
        bool returnVote = false;

        if (myElectorateParty != setTo)
            returnVote = true;

        myElectorateParty = setTo;

        Tint(ColourBlindManager.instance.modeIsActive);


        if (setTo != party && setTo != GameController.Party.None)
        {
            for (int i = 0; i < activeVoterSprite.Length; i++)
                activeVoterSprite[i].SwitchMood(SpriteManager.instance.sad);
        }
        else if (setTo == party)
        {
            for (int i = 0; i < activeVoterSprite.Length; i++)
                activeVoterSprite[i].SwitchMood(SpriteManager.instance.happy);
        }
        else if (setTo == GameController.Party.None)
        {
            for (int i = 0; i < activeVoterSprite.Length; i++)
            {
                if (elecSize > 0)
                    activeVoterSprite[i].SwitchMood(SpriteManager.instance.neutral);
                else
                    activeVoterSprite[i].SwitchMood(SpriteManager.instance.attention);
            }
        }

        if (returnVote)
            return this;
        else
            return null;
    }
	
    public bool CheckDependencies(Voter compareTo)
    {
        bool returnBool = true;

        for (int i = 0; i < dependenceyInSetUp.Count; i++)
        {
            bool inBack = dependenceyInSetUp[i].CheckDependencies(compareTo);

            if (!inBack)
                returnBool = false;

            if (dependenceyInSetUp[i] == compareTo)
                returnBool = false;
        }

        return returnBool;
    }

    /// <summary>
    /// Breaks depenencies in set up - called when the line is broken, clearing the electorate
    /// </summary>
    /// <param name="firstClear"> should only have to be here the first time </param>
    public void SetupClearDependencies(bool firstClear = false)
    {
        bool foundDependantSiblingInSetUp = false;

        //if were not the first voter, lets search for a new dependency in set up
        if (!firstClear && myElectorate.voters[0] != this)
        {
            for (int i = 0; i < myElectorate.voters.Count; i++)
            {
                if ((myElectorate.voters[i].xGridPos == xGridPos - 1 && myElectorate.voters[i].yGridPos == yGridPos) || (myElectorate.voters[i].xGridPos == xGridPos + 1 && myElectorate.voters[i].yGridPos == yGridPos) || (myElectorate.voters[i].yGridPos == yGridPos + 1 && myElectorate.voters[i].xGridPos == xGridPos) || (myElectorate.voters[i].yGridPos == yGridPos - 1 && myElectorate.voters[i].xGridPos == xGridPos))
                {
                    bool acceptableOption = true;

                    //check if were already dependant to a new voter since we took the previous dependant out of the set-up, then we dont need a new sibling
                    //a voter that is leaving the set up is no sibling either
                    if (iAmDependentTo == myElectorate.voters[i] || !myElectorate.voters[i].inElectorate)
                        acceptableOption = false;

                    if (acceptableOption)
                        acceptableOption = CheckDependencies(myElectorate.voters[i]);


                    //okay, this is a good voter to be dependant to
                    if (acceptableOption)
                    {
                        foundDependantSiblingInSetUp = true;
                        myElectorate.voters[i].dependenceyInSetUp.Add(this);

                        iAmDependentTo = myElectorate.voters[i];

                        i = myElectorate.voters.Count;
                    }
                }
            }

            if (foundDependantSiblingInSetUp)
                return;
        }



        //we are leaving the set up, so none of our downline may take us as its new sibling
        inElectorate = false;
        //!sibling in set up - theres a chance that we are not in the electorate any more - was not dependant to a voter that is still in the set up - so we should clear dependency and go for downline clear
        if (iAmDependentTo != null)
        {
            //remove me from parent to break connections in the set up
            if (iAmDependentTo.dependenceyInSetUp.Contains(this))
                iAmDependentTo.dependenceyInSetUp.Remove(this);

            //this will now clear all the downline voters from the set up correctly
            for (int i = dependenceyInSetUp.Count - 1; i >= 0; i--)
                dependenceyInSetUp[i].SetupClearDependencies();
        }
        //me and all down line now need to be cleared
        else
        {
            //clear me
            for (int i = dependenceyInSetUp.Count - 1; i >= 0; i--)
                dependenceyInSetUp[i].iAmDependentTo = null;

            //if this is not the first voter to have its dependent to NULL, then we tell it to also clear downline
            int startAt = 0;
            if (firstClear)
                startAt = 1;

            for (int i = dependenceyInSetUp.Count - 1; i >= startAt; i--)
                dependenceyInSetUp[i].SetupClearDependencies();
            
        }

        iAmDependentTo = null;
        dependenceyInSetUp.Clear();

        GetComponent<MeshRenderer>().material.color = Color.red;
        myElectorate.voters.Remove(this);

        myElectorate = new Grid.Electorate();
        inElectorate = false;
    }


    void OnMouseOver()
    {
    }
}

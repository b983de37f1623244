using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Grid : MonoBehaviour {

	#region public variables
	public Voter voterPrefab; // the base voter model

	public ElectorateLines electorateLinesPrefab; // drawn lines for electorate control
	private List<ElectorateLines> setUpElecLines; // lines that represent the electorates

	[System.Serializable]
	public class Electorate {
		public List<Voter> voters;
	}

	// How wide the level is
	public int gridWidth = 0;
	// how high the level is
	public int gridHeight = 0;
	// The size of the electorate currents being used
	public int electorateSize;
	// The ratio of intial blue voters
	public float playerRatio;
	// How far appart to place the instantiated voters, just to make sure they are not using the same point.
	public float spacer;
	// list of all the electorates in play
	private List<Electorate> electorates;
	// the grid of voters
	private Voter[,] voters;

	// linesegment prefab area
	private LineSegment[,] vertLs;
	// line segment prefab area
	private LineSegment[,] horLs;

	public Electorate selectedElectorate; // the electorate that we are currently pressed in
	public bool hasSelectedElectin = false; // am i using the press box

	public static Grid instance; // singleton refrence

	public LineSegment lsPrefab; // the line segment prefab used to draw the lines accross the board

	private enum PressMode { notPressing, startedPressing, drawing, erasing}
	private PressMode currPM; 

	private List<Voter> votersInPressChain = new List<Voter>(); // the voters in the current press chain

	// If its totalitarian, all the electorates start as blue, if not then a random select set of electorates do.
	public bool totalitatianMode = false;

	// varables used in the setup of the game, refrences to the grid position of the gameobject.
	private int frameI;
	private int frameJ;
	
	// Used for drawing the borders of the electorates.
	private float stepClock;
	
	private int numberOfVoters;
	// used in the null setup of the game, useful if you want to plop a bunch of voters on the board
	// that don't belong to any electorate
	public int extraBlues = 0;

	// the loaded from image grid of voters, this is why the spawn uses ints, so it can rest on the pixel location of the
	// texture
	public Texture2D map;

	public bool testing = false;
	public bool colourTesting = false;

	// used for debugging and testing each of the line segments have the right voters.
	public bool testingSizeComparison = false;

	public List<Vector3> drawLinePositions = new List<Vector3>(); // debugging for the system of creating lines from points

	// in the colour testing these are just the number of voters that can be assiged as controlled by an electorate
	private int validVoters = 0;

	// what is the current state of the grid, init or otherwise
	private enum GridState {settingUp, playing, erroring}

	// The texture containers that show the holes our electorates expand into
	public GameObject horBricks;
	public GameObject verBricks;

	// the trackers for what the state of the grid is, what part of the creation it is in
	private GridState currentGridState;
	
	// a temp varable used to count infinte loops during the setup of the game, you can see with the UI controller
	// how many times the code actually looped.
	private int loopsDone = 0;
	
	// used to heck for consitency in the line setup
	private int testX = 0;
	private int testY = 0;
	private bool testDir = false;

	// what electorate is currently being edited
	public Electorate currentExpandingElectorate;
	#endregion

	// Singleton the game
	void Awake() {
		instance = this;
	}

	// sets up all the lines and togther and intialises their basic values
	public void SetupGrid () {
		// first clera the drawn lines
		setUpElecLines = new List<ElectorateLines>();

		// grabs the size of the image and uses it to update the size of the icons in game world
		gridWidth = map.width;
		gridHeight = map.height;

		// intialsies the electorates and sets the requied ammount of lines to match up with the grid size
		electorates = new List<Electorate>();
		horLs = new LineSegment[gridWidth+1,gridHeight+1];
		vertLs = new LineSegment[gridWidth+1,gridHeight+1];

		// goes through the voter set up to determine where the positions of the voters are based on the pixel image
		// its used to creae grids of differe sizes
		voters = new Voter[gridWidth,gridHeight];

		// determines the various bits of paramaters to space out the voters in the line segments
		// so stuff is centred
		float halfWayX = ((gridWidth-1)*spacer)/2.0f;
		float halfWayY = ((gridHeight-1)*spacer)/2.0f;
		
		// go through the pixels of the map
		for (int i = 0; i < gridWidth; i++) {
			for (int j = 0; j < gridHeight; j++) {
				// if the current pixel is not black
				if (map.GetPixel(i,j) != Color.black) {
					numberOfVoters++;
					// instatiate our voter
					Voter temp = Instantiate(voterPrefab);
					temp.name = "x-" + i + ":y-" + j;
					voters[i,j] = temp;
					// instatiate the two lines marked out behind the voter
					LineSegment tempLS = Instantiate(lsPrefab);
					tempLS.transform.parent = this.transform;
					tempLS.transform.localPosition = new Vector3 (((i)*spacer)-halfWayX,((j)*spacer)-spacer/2.0f-halfWayY,0f);
					tempLS.horizontalType = true;
					tempLS.name = "H_line:" + i + "-" + j;
					horLs[i,j] = tempLS;
					
					// instatiate the other line just for this voter in processing.
					tempLS = Instantiate(lsPrefab);
					tempLS.transform.parent = this.transform;
					tempLS.transform.localPosition = new Vector3 (((i)*spacer)-spacer/2.0f-halfWayX,((j)*spacer)-halfWayY,0f);
					tempLS.transform.Rotate(0,0,90.0f);
					tempLS.horizontalType = false;
					tempLS.name = "V_line:" + i + "-" + j;
					vertLs[i,j] = tempLS;
					
					// position the voter at the intersection of the new line segments
					voters[i,j].transform.parent = this.transform;
					voters[i,j].transform.localPosition = new Vector3 (((i)*spacer)-halfWayX,((j)*spacer)-halfWayY,0f);
					voters[i,j].SetParty(GameController.Party.Red);

					// update the voters location in the array
					voters[i,j].xGridPos = i;
					voters[i,j].yGridPos = j;

					// this is a valid voter that can be added to an electorate
					validVoters++;
				}
			}
		}
		// once we have the voter sruvey created we need to cover there is only enough lines to match up exclusive
		// squares of definition, and then to check that each line is unique
		for (int i = 0; i < gridWidth; i++) {
			for (int j = 0; j < gridHeight; j++) {
				// if there is a voter
				if (voters[i,j] != null) {
					// if the next voter is null, or its outside of the array, spawn on out to complete the square
					if (i+1 == voters.GetLongLength(0) || voters[i+1,j] == null) {
						// instatiate the two lines marked out behind the voter
						LineSegment tempLS = Instantiate(lsPrefab);
						tempLS.transform.parent = this.transform;
						tempLS.transform.localPosition = new Vector3 (((i+1)*spacer)-spacer/2.0f-halfWayX,(j*spacer)-halfWayY,0f);
						tempLS.transform.Rotate(0,0,90.0f);
						tempLS.horizontalType = false;
						tempLS.name = "V_line:" + i + "-" + j;
						vertLs[i+1,j] = tempLS;
					}
					// same check as before but in the Y
					if (j+1 == voters.GetLongLength(1) || voters[i,j+1] == null) {
						// instatiate the two lines marked out behind the voter
						LineSegment tempLS = Instantiate(lsPrefab);
						tempLS.transform.parent = this.transform;
						tempLS.transform.localPosition = new Vector3 (((i)*spacer)-halfWayX,((j+1)*spacer)-spacer/2.0f-halfWayY,0f);
						
						tempLS.horizontalType = true;
						tempLS.name = "H_line:" + i + "-" + j;
						horLs[i,j+1] = tempLS;
					}
				}
			}
		}
		// now we need to denote the relationships betwen the lines and the voters
		for (int i = 0; i < gridWidth; i++) {
			for (int j = 0; j < gridHeight; j++) {
				if (voters[i,j] != null) {
					// if the horizontal line is not null then this voter is in the range of it.
					if (horLs[i,j] != null) {
						// establish the line segment.
						horLs[i,j].adjacentVoters.Add(voters[i,j]);
						// let the voters know.
						voters[i,j].adjacantLineSegments.Add(horLs[i,j]);
					}
					// same check for the vertical.
					if (vertLs[i,j] != null) {
						// establish the line segment.
						vertLs[i,j].adjacentVoters.Add(voters[i,j]);
						// let the voters know.
						voters[i,j].adjacantLineSegments.Add(vertLs[i,j]);
					}
					// if there is a horizontal line segment under this one, add it to the adjecncy.
					if (j<horLs.GetLongLength(1)-1 && horLs[i,j+1] != null) {
						horLs[i,j+1].adjacentVoters.Add(voters[i,j]);
						voters[i,j].adjacantLineSegments.Add(horLs[i,j+1]);
					}
					// if ther eis a vertical line segment to the right, add it to the adjecnacy.
					if (i<vertLs.GetLength(0)-1 && vertLs[i+1,j] != null) {
						vertLs[i+1,j].adjacentVoters.Add(voters[i,j]);
						voters[i,j].adjacantLineSegments.Add(vertLs[i+1,j]);
					}
				}
			}
		}
		for (int i = 0; i < gridWidth; i++) {
			for (int j = 0; j < gridHeight; j++) {
				// if this has a horizontal line segment
				if (horLs[i,j] != null) {
					// if this is the horizontal line, we need to check if its connections with a voter is to the right or left
					// if its the right, then its a vertcial line for the voter, same with the left.
					if (voters[i,j] != null) {
						for (int z = 0; z < voters[i,j].adjacantLineSegments.Count; z++) {
							if (voters[i,j].adjacantLineSegments[z].horizontalType == false) {
								horLs[i,j].adjacenLines.Add(voters[i,j].adjacantLineSegments[z]);
							}
						}
					}
					// if this is not at the editge fo the gamefield.
					if (j>0 && voters[i,j-1] != null) {
						for (int z = 0; z < voters[i,j-1].adjacantLineSegments.Count; z++) {
							if (voters[i,j-1].adjacantLineSegments[z].horizontalType == false) {
								horLs[i,j].adjacenLines.Add(voters[i,j-1].adjacantLineSegments[z]);
							}
						}
					}
					// add the neighbouring horizontal line segments.
					if (i<horLs.GetLongLength(0)-1 && horLs[i+1,j] != null) {
						horLs[i,j].adjacenLines.Add(horLs[i+1,j]);
					}
					if (i>0 && horLs[i-1,j] != null) {
						horLs[i,j].adjacenLines.Add(horLs[i-1,j]);
					}
				}
				// MIRRORS ABOVE.
				if (vertLs[i,j] != null) {
					if (voters[i,j] != null) {
						for (int z = 0; z < voters[i,j].adjacantLineSegments.Count; z++) {
							if (voters[i,j].adjacantLineSegments[z].horizontalType == true) {
								vertLs[i,j].adjacenLines.Add(voters[i,j].adjacantLineSegments[z]);
							}
						}
					}
					if (i>0 && voters[i-1,j] != null) {
						for (int z = 0; z < voters[i-1,j].adjacantLineSegments.Count; z++) {
							if (voters[i-1,j].adjacantLineSegments[z].horizontalType == true) {
								vertLs[i,j].adjacenLines.Add(voters[i-1,j].adjacantLineSegments[z]);
							}
						}
					}
					if (j<vertLs.GetLongLength(1)-1 && vertLs[i,j+1] != null) {
						vertLs[i,j].adjacenLines.Add(vertLs[i,j+1]);
					}
					if (j>0 && vertLs[i,j-1] != null) {
						vertLs[i,j].adjacenLines.Add(vertLs[i,j-1]);
					}
				}
			}
		}

		// spread the initial electorate seeds
		List<Voter> usedSetUpLoc = new List<Voter>();
		System.DateTime myTime = System.DateTime.Now;
		Random.seed = myTime.Second+myTime.Minute;
		// while the ammount of seeds is less than the board size dvided by the electorate size, when the board is created
		// it'll run and these are cleared thta match the pixel image. THis just does a bunch of them.
		for (int i = 0; i < numberOfVoters/electorateSize; i++) {
			Electorate newElec = new Electorate();
			newElec.voters = new List<Voter>();
			// grab a semi random position until one comes up that is not taken
			int tempRandX = Random.Range(0,gridWidth);
			int tempRandY = Random.Range(0,gridHeight);
			// this will loop forever if theere are more electorates than voters.
			if (voters[tempRandX,tempRandY] != null && !usedSetUpLoc.Contains(voters[tempRandX,tempRandY])) {
				newElec.voters.Add(voters[tempRandX,tempRandY]);
				usedSetUpLoc.Add(voters[tempRandX,tempRandY]);
				electorates.Add(newElec);
				voters[tempRandX,tempRandY].myElectorate = newElec;
				voters[tempRandX,tempRandY].inElectorate = true;
			} else {
				i--;
			}
		}

		// setup the UI virtual display.
		UiController.instance.SetupUI(validVoters, electorateSize);
		// start populating the electorates
		currentGridState = GridState.settingUp;

		// if its not a testable size, throw an error
		if (numberOfVoters%electorateSize != 0) {
			currentGridState = GridState.erroring;
			Debug.LogError("BAD SIZE TO IMAGE " + numberOfVoters + "_" +electorateSize);
		}
	}
	// called from theupdate.
	void Update () {
		switch(currentGridState) {
		// setting up the grid
			case GridState.settingUp:
				// while its intialsinsing.
				int numOfOps = 250;
				// have we finished setting up this electorate?
				bool settedUp = false;
				while (currentGridState == GridState.settingUp && numOfOps > 0) {
					// this is how many times we go this loop, used for the UI instance.
					loopsDone++;
					// stop us going for infinite loops.
					numOfOps--;
					// start by marking out all the electorates as starting somewhere turned.
					int[] eHasBeenTriedToExpand = new int[electorates.Count];
					// for each of the electorates, mark out all the other electorates as unexpanded.
					List<Electorate>[] eHasExpandedIntoList = new List<Electorate>[electorates.Count];
					// offsetting a loop
					for (int i = 0; i < eHasExpandedIntoList.Length; i++) {
						eHasExpandedIntoList[i] = new List<Electorate>();
					}
					// go through each of the electorates that are created
					for (int i = 0; i < electorates.Count; i++) {
						// if this electorate has less voters than it should have, and its failed to expand X times
						//	then halt the expansion of the electorate
						int numberOfFailsToExpand = 0;
						while (electorates[i].voters.Count < electorateSize && numberOfFailsToExpand < 15) {
							numberOfFailsToExpand++;
							// go through the grid of voters that make up this electorate.
							for (int j = electorates[i].voters.Count-1; j >= 0; j--) {
								// if we have not expanded this successful into the space of another electorate yet
								bool madeExpansion = false;
								// this is added so it picks a different direction evry time its forced to move.
								//so we can swither betwene neg/ pos x and y
								Random.seed = (int)System.DateTime.Now.Ticks;
								if (Random.Range(0.0f,1.0f) < 0.95f) {
									int tempI = eHasBeenTriedToExpand[i];
									// next we will have 4 goes to make sure its tied a postion already.
									int numberOfMoves = 0;
									while (numberOfMoves < 4 && !madeExpansion) {
										// this way the next time we do the loop down there we try a diffrenet direction
										numberOfMoves++;
										// once we passed the acceptable bounds for position, start again.
										if (tempI >= 4) {
											tempI = 0;
										}
										// find the current grid location of this voter.
										int tempX = electorates[i].voters[j].xGridPos;
										int tempY = electorates[i].voters[j].yGridPos;
										// look at the direction we are exanding in.
										switch (tempI) {
											case 0:
												tempX++;
												break;
											case 1:
												tempX--;
												break;
											case 2:
												tempY++;
												break;
											case 3:
												tempY--;
												break;
										}
										// in the grid, if the location is not empty
										if (tempX < voters.GetLength(0) && tempY < voters.GetLength(1) && tempX >= 0 && tempY >= 0 && voters[tempX,tempY] != null) {
											// if the voter is not in any other electorate, add it to our one.
											// otherwise take it over from a larger electorate we have not expanded into yet.
											if (!voters[tempX,tempY].inElectorate || 
												((electorates[i].voters[j].myElectorate.voters.Count < electorateSize ||
												voters[tempX,tempY].myElectorate.voters.Count > electorateSize) &&
												electorates[i] != voters[tempX,tempY].myElectorate &&
												voters[tempX,tempY].myElectorate.voters.Count > electorates[i].voters[j].myElectorate.voters.Count &&
												!eHasExpandedIntoList[i].Contains(voters[tempX,tempY].myElectorate))) {
												if (voters[tempX,tempY].inElectorate) {
													eHasExpandedIntoList[i].Add(voters[tempX,tempY].myElectorate);
													voters[tempX,tempY].SetupClearDependencies(true);
												}
												
												electorates[i].voters.Add(voters[tempX,tempY]);
												electorates[i].voters[j].dependenceyInSetUp.Add(voters[tempX,tempY]);
												voters[tempX,tempY].iAmDependentTo = electorates[i].voters[j];
												voters[tempX,tempY].myElectorate = electorates[i];
												voters[tempX,tempY].inElectorate = true;
												madeExpansion = true;
											}
										}
										if (!madeExpansion) {
											// if we failed to make the expansion, move in a new direction
											tempI++;
											eHasBeenTriedToExpand[i] = tempI;
										}
									}
								} else {
									// keep it somewhat random so it doesn't get in corners
									eHasBeenTriedToExpand[i] = Random.Range(0,4);
								}
								// if we succeded in making an expansion, go to the next electrorate.
								if (madeExpansion) {
									j = -1;
								}
							}
						}
					}
					// once we've gone through all the electorates, see if the ammount of votes matched up with the
					// size we thnked we created it at.
					bool allElecReachedSetUpSize = true;
					// check ala of the electorates to see if theyar the right size. if thaty re not, warn the user
					// and setupSettedUp to false, we will try again.
					for (int i = 0; i < electorates.Count; i++) {
						if (electorates[i].voters.Count != electorateSize) {
							allElecReachedSetUpSize = false;
						}
						// this covers errneous development bugs, would display the voters with different colours
						// depending on the electorate they belonged to.
						if (colourTesting) {
							for (int j = 0; j < electorates[i].voters.Count; j++) {
								Random.seed = i;
								electorates[i].voters[j].GetComponent<MeshRenderer>().material.color = new Color(
									Random.Range(0f,1f),
									Random.Range(0f,1f),
									Random.Range(0f,1f)
									);
							}
						}
					}
					// if we've finished populating all the electorates, then we are done with setting uo
					// start the playing.
					if (allElecReachedSetUpSize) {
						currentGridState = GridState.playing;
						settedUp = true;
						numOfOps = 0;
					}
				}
				if (!settedUp) {
					return;
				}
				print(loopsDone);
				if (testing) {
					return;
				}
				// a peice of code that determines how many electorates will be controlled by blue, if its not in totalitatianMode then its half of them
				int electoratesBlueCount = 0;
				int electoratesBlueMax = Mathf.CeilToInt(electorates.Count/2.0f);
				if (totalitatianMode) {
					electoratesBlueMax = electorates.Count;
				}
				// we are going to sort by most contous, so find the densities of all the electoates
				// sort the voters by their density, 
				List<Electorate> electoratesDense = new List<Electorate>();
				// copy list from and to
				List<int> fromListIndex = new List<int>();
				List<int> fromListValue = new List<int>();
				for (int i = 0; i < electorates.Count; i++) {
					int tempVal = 0;
					// value of the voter in the list
					for (int j = 0; j < electorates[i].voters.Count; j++) {
						Voter voterAtPos = electorates[i].voters[j];
						for (int x = -1; x < 2; x++) {
							for (int y = -1; y < 2; y++) {
								if (voterAtPos.xGridPos + x >= 0 && voterAtPos.xGridPos + x < voters.GetLength(0) &&
									voterAtPos.yGridPos + y >= 0 && voterAtPos.yGridPos + y < voters.GetLength(1) &&
									voters[voterAtPos.xGridPos + x,voterAtPos.yGridPos + y] != null &&
									voters[voterAtPos.xGridPos + x,voterAtPos.yGridPos + y].myElectorate == electorates[i]
									) {
									tempVal++;
								}
							}
						}
					}
					// put the voter into the list
					bool isInserted = false;
					for (int j = 0; j < fromListValue.Count; j++) {
						if (tempVal>fromListValue[j]) {
							fromListValue.Insert(j,tempVal);
							fromListIndex.Insert(j,i);
							j = fromListValue.Count;
							isInserted = true;
						}
					}
					// or at the end of the list
					if (!isInserted) {
						fromListValue.Add(tempVal);
						fromListIndex.Add(i);
					}
				}
				// load it into the new list
				for (int i = fromListIndex.Count-1; i >= 0; i--) {
					electoratesDense.Add(electorates[fromListIndex[i]]);
				}
				// the electorates that have been converted into being blue

				List<int> electoratesBlue = new List<int>();
				int electoratesRedCount = 0;
				// go through the number of electorates that need to be blue
				while (electoratesBlueCount < electoratesBlueMax) {

					if (!electoratesBlue.Contains(electoratesRedCount)) {
						electoratesBlue.Add(electoratesRedCount);
						electoratesBlueCount++;

						// find out how many voters we are converting in half this electorate
						int electorateBlueVoterCount = 0;
						int electorateBlueVoterMax = Mathf.CeilToInt(electorates[electoratesRedCount].voters.Count/2.0f);
						// when testing the sizes, leave the voters as they are
						if (!testingSizeComparison) {
							// while not all the voters are blue, let voters in this electorate become blue
							while (electorateBlueVoterCount < electorateBlueVoterMax) {
								int tempRand = Random.Range(0,electorates[electoratesRedCount].voters.Count);
								if (electoratesDense[electoratesRedCount].voters[tempRand].party != GameController.Party.Blue) {
									electoratesDense[electoratesRedCount].voters[tempRand].SetParty(GameController.Party.Blue);
									electorateBlueVoterCount++;
								}
							}
						}
						electoratesRedCount++;
					}
				}
				// for the voters that aren't 'belonging' to an electorate, set their to blue so it doesn't look as
				// elitist as our game.
				int whileCount = 0;
				while (whileCount != extraBlues) {
					int randX = Random.Range(0,gridWidth);
					int randY = Random.Range(0,gridHeight);
					if (voters[randX,randY] != null && voters[randX,randY].party != GameController.Party.Blue) {
						voters[randX,randY].SetParty(GameController.Party.Blue);
						whileCount++;
					}
				}
				// reset the trackers for setting up the grid, so when we want to do it again the script works.
				electorates.Clear();
			break;
			case GridState.playing:
				// for setting up the paying state
				//set the trackers for so we can recheck them, if somethign changes
				electorates.Clear();
				// build up the lists again of the new orientation of the electorates
				for (int i = 0; i < voters.GetLength(0); i++) {
					for (int j = 0; j < voters.GetLength(1); j++) {
						// for each of the board slots.
						if (voters[i,j] != null) {
							// if theres a right voter to connect it to, add it to the electorate
							bool connectedToSome = false;
							if (i<voters.GetLength(0)-1 && voters[i+1,j] != null && CheckConnection(i,j,false)) {
								connectedToSome = true;
								AddToElectorate(i,j,i+1,j);
								Debug.DrawLine(voters[i,j].transform.position,voters[i+1,j].transform.position,Color.green);
							}
							// if theres a below voter to connect it to, add to the electorate
							if (j<voters.GetLength(1)-1 && voters[i,j+1] != null && CheckConnection(i,j,true)) {
								AddToElectorate(i,j,i,j+1);
								connectedToSome = true;
								Debug.DrawLine(voters[i,j].transform.position,voters[i,j+1].transform.position,Color.white);
							}
							// if theres a left voter to connect it to, add it to the electorate
							if (i>0 && voters[i-1,j] != null && CheckConnection(i,j,false,true)) {
								connectedToSome = true;
								AddToElectorate(i,j,i-1,j);
								Debug.DrawLine(voters[i,j].transform.position,voters[i-1,j].transform.position,Color.magenta);
							}
							// if theres an above voter to connect it to, add to the electorate
							if (j>0 && voters[i,j-1] != null && CheckConnection(i,j,true,true)) {
								connectedToSome = true;
								AddToElectorate(i,j,i,j-1);
								Debug.DrawLine(voters[i,j].transform.position,voters[i,j-1].transform.position,Color.yellow);
							}
							// if this voter is not connected to any of its surounding voters, its in it on electorate
							// used when the level is created in non-0 ways
							if (!connectedToSome) {
								Electorate temp = new Electorate();
								temp.voters = new List<Voter>();
								temp.voters.Add(voters[i,j]);
								electorates.Add(temp);
							}
						}
					}
				}
				// once we've checked for all the occupants in the electorate, 
				// we need to tick the voters to see if they were converted 
				// during this iteration
				int blueElecCount = 0;
				int redElecCount = 0;
				for (int i = 0; i < electorates.Count; i++) {
					GameController.Party tempP = GameController.Party.None;
					// if the electorate is full
					if (electorates[i].voters.Count == electorateSize) {
						// calculate how many people vote blue, versus red, if there is more blue then its won by blue.
						int blueParty = 0;
						int redParty = 0;
						for (int j = 0; j < electorates[i].voters.Count; j++) {
							if (electorates[i].voters[j].party == GameController.Party.Blue) {
								blueParty++;
							} else {
								redParty++;
							}
						}
						if (blueParty>redParty) {
							tempP = GameController.Party.Blue;
							blueElecCount++;
						} else {
							tempP = GameController.Party.Red;
							redElecCount++;
						}
					}
					// update the score by the observed number of the seats
					for (int j = 0; j < electorates[i].voters.Count; j++) {
						electorates[i].voters[j].EnterElectorate(tempP,0);
					}
				}
				// the code for showing consistecy of the lines
				if (!testDir) {
					if (vertLs[testX,testY] != null) {
						for (int z = 0; z < vertLs[testX,testY].adjacenLines.Count; z++) {
							Debug.DrawLine(vertLs[testX,testY].transform.position,vertLs[testX,testY].adjacenLines[z].transform.position,Color.red);
						}
					}
				}
				if (testDir) {
					if (horLs[testX,testY] != null) {
						for (int z = 0; z < horLs[testX,testY].adjacenLines.Count; z++) {
							Debug.DrawLine(horLs[testX,testY].transform.position,horLs[testX,testY].adjacenLines[z].transform.position,Color.red);
						}
					}
				}

				if (Input.GetKeyDown(KeyCode.LeftArrow)) {
					testX--;
				}
				if (Input.GetKeyDown(KeyCode.RightArrow)) {
					testX++;
				}
				if (Input.GetKeyDown(KeyCode.UpArrow)) {
					testY++;
				}
				if (Input.GetKeyDown(KeyCode.DownArrow)) {
					testY--;
				}
				if (testX >= horLs.GetLongLength(0)) {
					testX = 0;
				}
				if (testY >= vertLs.GetLongLength(1)) {
					testY = 0;
				}
				if (testX < 0) {
					testX = (int)horLs.GetLongLength(0)-1;
				}
				if (testY < 0) {
					testY = (int)vertLs.GetLongLength(1)-1;
				}
			break;
		}
	}

	// check if we are connected to the things around us, random varibles to manage different directions
	// of movement
	bool CheckConnection(int i, int j, bool checkHorzontal, bool neg = false) {
		if (checkHorzontal) {
			if (!neg) { 
				j++; 
			} 
			if(!horLs[i,j].active) {
				return true;
			} 
		} else {
			if (!neg) { 
				i++; 
			} 
			if (!vertLs[i,j].active) {
				return true;
			}
		}
		return false;
	}

	// when we confirm a connection between two voters, check which electorate they reside in
	// stitch those together and delete the repeat occurences
	void AddToElectorate(int i1, int j1, int i2, int j2) {
		if (i1>=gridWidth || i2 >= gridWidth || j1 >= gridHeight || j2 >= gridHeight) {
			return;
		}
		// logs if we are in the same electorate right meow
		bool areInSameElec = false;
		// logs all the electorates we are in right now
		List<int> areInElecAtIndex = new List<int>();
		// see if the the voters are in electorates already, if they are same electorate, then they stays
		// if l1 in electorate index 0, and l2 in 1, then add l2 to 0 and remove 1
		for (int i = 0; i < electorates.Count; i++) {
			// if i1 has already been assined, and i2 is not, add i2 to the electorate
			if (electorates[i].voters.Contains(voters[i1,j1]) && !electorates[i].voters.Contains(voters[i2,j2])) {
				electorates[i].voters.Add(voters[i2,j2]);
				areInElecAtIndex.Add(i);
			} else if (electorates[i].voters.Contains(voters[i2,j2]) && !electorates[i].voters.Contains(voters[i1,j1])) {
				electorates[i].voters.Add(voters[i1,j1]);
				areInElecAtIndex.Add(i);
			} else if (electorates[i].voters.Contains(voters[i2,j2]) && electorates[i].voters.Contains(voters[i1,j1])) {
				areInSameElec = true;
			}
		}
		// if theres no elec, but we are not in the same electoral, then add them to a new electoral
		if (areInElecAtIndex.Count == 0 && !areInSameElec) {
			Electorate temp = new Electorate();
			temp.voters = new List<Voter>();
			temp.voters.Add(voters[i1,j1]);
			temp.voters.Add(voters[i2,j2]);
			electorates.Add(temp);
		// if pair belong to two seperate electorates, but all electorates
		// have had a voter added to their electorate, then stitch them together
		// if two - stitch, if three stitch, if four stitch, if five, stich, if six stitch stitch stitch
		} else if (areInElecAtIndex.Count >= 2) {
			// go through the found electorates to see if they should be joined
			for (int i = 1; i < areInElecAtIndex.Count; i++) {
				// go through all the voters in this electorate to see if we should merge the
				// data bases up 
				for (int j = 0; j < electorates[areInElecAtIndex[i]].voters.Count; j++) {
					if (!electorates[areInElecAtIndex[0]].voters.Contains(electorates[areInElecAtIndex[i]].voters[j])) {
						electorates[areInElecAtIndex[0]].voters.Add(electorates[areInElecAtIndex[i]].voters[j]);
					}
				}
			}
			// go through the other electorates to delete them and their data as they
			// have been written to the we are keeping
			for (int i = areInElecAtIndex.Count-1; i > 0; i--) {
				electorates.RemoveAt(areInElecAtIndex[i]);
			}
		}
	}
	// when displaying the dat be careful to only show what we need
	void DrawElectorateLines () {
		// if the list of the linesegemtns to be drwan for show are not matching what we need, modify them
		while (electorates.Count > setUpElecLines.Count) {
			ElectorateLines temp = Instantiate(electorateLinesPrefab);
			setUpElecLines.Add(temp);
		}
		while (setUpElecLines.Count > electorates.Count) {
			Destroy(setUpElecLines[0].gameObject);
			setUpElecLines.RemoveAt(0);
		}
		// for each peice of data
		for (int i = 0; i < setUpElecLines.Count; i++) {
			List<LineSegment> tempElecLines = new List<LineSegment>();
			// see which lines we need to draw, go through the voters in the electorate, and grab all the lines
			// remove repeats and add that to a list
			for (int j = 0; j < electorates[i].voters.Count; j++) {
				for (int k = 0; k < electorates[i].voters[j].adjacantLineSegments.Count; k++) {
					if (electorates[i].voters[j].adjacantLineSegments[k].active) {
						tempElecLines.Add(electorates[i].voters[j].adjacantLineSegments[k]);
					}
				}
			}
			// draw these lines
			setUpElecLines[i].mainPoints = tempElecLines.ToArray();
			setUpElecLines[i].DrawLine();
		}
	}
	public void SetCurrentlyEditingGroup (Electorate expandingThis) {
		// set which electorate is currently being expanded
		print (electorates.IndexOf(expandingThis) + " replaces " + electorates.IndexOf(currentExpandingElectorate));
		currentExpandingElectorate = expandingThis;
	}
	public bool IsCurrentlyExpandingThis(Electorate elec) {
		print (electorates.IndexOf(elec) + " compared to " + electorates.IndexOf(currentExpandingElectorate));
		return elec==currentExpandingElectorate;
	}
	public Voter GetVoter(int x, int y) {
		return voters[x,y];
	}
	public LineSegment GetHorLineSeg(int x, int y) {
		return horLs[x,y];
	}
	public LineSegment GetVerLineSeg(int x, int y) {
		return vertLs[x,y];
	}
	// turn on or off a grid expansion for testing
	public void AtivateDeactivateExpansionLines(int x, int y) {
		print ("drawing");
		GetVerLineSeg(x+1,y).SwitchActivation();
		GetVerLineSeg(x,y).SwitchActivation();
		GetHorLineSeg(x,y+1).SwitchActivation();
		GetHorLineSeg(x,y).SwitchActivation();
	}
}

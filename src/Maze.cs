/*
 * Builds a random grid maze when the scene starts. Start reads xSize and ySize from PlayerPrefs.
 * CreateWalls then lays out the floor, a side strip and one wall object per cell edge under a
 * "Maze" holder. CreateCells maps each cell to its four walls by their child order, and CreateMaze
 * carves passages with a randomized depth-first walk that backtracks through the visited cells.
 * GiveMeNeighbour and BreakWall exchange data with CreateMaze only through the fields currentCell,
 * currentNeighbour, WallToBreak and backingUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class Maze : MonoBehaviour {
	public GameObject wall;
	public GameObject floor;
	public GameObject floorSide;
	public Quaternion floorRotation;
	public Vector3 startPosition;
	public float wallLength = 1.0f;
	private int xSize;
	private int ySize;

	private Vector3 initialPosition;
	private GameObject wallHolder;

	[System.Serializable]
	public class Cell{
		public bool visited;
		public GameObject north;
		public GameObject east;
		public GameObject west;
		public GameObject south;
	}

	private Cell[] cells;

	private int currentCell;
	private int totalCells;
	private int visitedCells;
	private bool startedBuilding;
	private int currentNeighbour;
	private List<int> lastCells;
	private int backingUp;
	private int WallToBreak;


	void Start(){
		xSize = PlayerPrefs.GetInt ("xSize");
		ySize = PlayerPrefs.GetInt ("ySize");
		CreateWalls ();

	}

	private void CreateWalls(){
		wallHolder = new GameObject();
		wallHolder.name = "Maze";

		// Integer division truncates -xSize/2 toward zero, so for xSize 5 the origin x is -2 + 0.5
		// = -1.5.
		initialPosition = new Vector3(((-xSize/2)+wallLength/2), 0.0f, (-ySize/2)+wallLength/2);
		Vector3 myPosition = initialPosition;

		Vector3 floorPosition = new Vector3 (initialPosition.x-wallLength / 2f + xSize / 2f, 0f, initialPosition.z-wallLength + ySize / 2f);
		Vector3 floorSidePosition = new Vector3 (initialPosition.x-wallLength / 2f + xSize / 2f, -1f, initialPosition.z-wallLength - 0.24f);

		GameObject globalMapCamera=GameObject.Find("GlobalCamera");

		if (globalMapCamera!=null){
			globalMapCamera.transform.position = new Vector3 (initialPosition.x-wallLength / 2f + xSize / 2f, 20, initialPosition.z-wallLength + ySize / 2.2f);

		}




		GameObject floorClone = Instantiate (floor, floorPosition, Quaternion.identity) as GameObject;
		GameObject floorSideClone = Instantiate (floorSide, floorSidePosition, Quaternion.identity) as GameObject;
		floorClone.name = floor.name;

		floorClone.GetComponent<Renderer>().material.mainTextureScale=new Vector2(xSize/3,ySize/3);
		floorSideClone.GetComponent<Renderer>().material.mainTextureScale=new Vector2(xSize/3,1);

		floorClone.transform.localScale=new Vector3(xSize/10f + 0.05f,1,ySize/10f + 0.05f);
		floorSideClone.transform.localScale=new Vector3(xSize/10f + 0.05f,1,0.2f);
		floorSideClone.transform.Rotate (-90,0,0);





		// Vertical walls are created first, as ySize rows of xSize + 1 each, so they occupy child
		// indexes 0 to (xSize+1)*ySize - 1. CreateCells relies on this order.
		for(int z=0;z<ySize;z++){
			for(int x=0;x<=xSize;x++){
				myPosition = new Vector3(initialPosition.x+(x*wallLength)-wallLength/2,0.5f,initialPosition.z+(z*wallLength)-wallLength/2);
				GameObject wallClone = Instantiate(wall,myPosition,Quaternion.identity) as GameObject;
				wallClone.transform.parent = wallHolder.transform;
			}
		}
		// Horizontal walls follow, rotated 90 degrees, as ySize + 1 rows of xSize each. The first
		// row lies one wallLength below the first cell row.
		for(int z=0;z<=ySize;z++){
			for(int x=0;x<xSize;x++){
				myPosition = new Vector3(initialPosition.x+(x*wallLength),0.5f,(initialPosition.z+(z*wallLength))-wallLength);
				GameObject wallClone = Instantiate(wall, myPosition ,Quaternion.Euler(0f,90f,0f)) as GameObject;
				wallClone.transform.parent = wallHolder.transform;
			}
		}

		CreateCells ();

	}
	private void CreateCells(){
		lastCells = new List<int> ();
		lastCells.Clear ();
		totalCells = xSize * ySize;
		GameObject[] allWalls;
		int children = wallHolder.transform.childCount;
		allWalls = new GameObject[children];
		cells = new Cell[xSize*ySize];
		int eastWestProcess = 0;
		int childProcess = 0;
		int termCount = 0;
		//Gets all the walls
		for (int i = 0; i < children; i++) {
			allWalls [i] = wallHolder.transform.GetChild (i).gameObject;
		}
		//Assigns cell walls
		for (int cellProcess = 0; cellProcess < cells.Length; cellProcess++) {
			// After xSize cells the vertical index skips one extra wall so that each row starts on
			// its own first wall. For xSize 3, cells 0 to 2 use walls 0 to 3, and cell 3 starts at
			// wall 4.
			if (termCount == xSize) {
				eastWestProcess++;
				termCount = 0;
			}
			cells [cellProcess] = new Cell ();
			cells [cellProcess].west = allWalls [eastWestProcess];
			// Horizontal walls start at offset (xSize+1)*ySize. The south wall is horizontal wall
			// i, and after the increment the north wall is horizontal wall i + xSize.
			cells [cellProcess].south = allWalls [childProcess + (xSize + 1) * ySize];

			eastWestProcess++;
			termCount++;
			childProcess++;
			cells [cellProcess].east = allWalls [eastWestProcess];
			cells [cellProcess].north = allWalls [(childProcess + (xSize + 1) * ySize) + xSize - 1];
		}
		CreateMaze ();

	}
	private void CreateMaze(){
		// The first pass only marks a random start cell. When GiveMeNeighbour backs up instead of
		// choosing, currentNeighbour keeps an already visited cell, so nothing is carved in that
		// pass.
		while (visitedCells < totalCells) {
				
				if (startedBuilding) {
					GiveMeNeighbour ();
					if (cells [currentNeighbour].visited == false && cells [currentCell].visited == true) {
						BreakWall ();
						cells [currentNeighbour].visited = true;
						visitedCells++;
						lastCells.Add (currentCell);
						currentCell = currentNeighbour;
						if (lastCells.Count > 0) {
							// lastCells never shrinks. Backtracking walks backingUp down through
							// it, and each advance resets backingUp to the newest entry.
							backingUp = lastCells.Count - 1;
						}
					}
			}else{
				currentCell =Random.Range(0,totalCells);
				cells [currentCell].visited = true;
				visitedCells++;
				startedBuilding = true;
			}
			// Each cell becomes currentCell in the pass that visits it, so both openings get
			// hidden. In a 5 by 5 maze these are cell 2's south wall and cell 22's north wall.
			// Only the renderer is disabled.
			if (currentCell==xSize/2) {
				cells [currentCell].south.GetComponent<MeshRenderer> ().enabled = false;
			}
			if (currentCell==totalCells-(xSize/2+1)) {
				cells [currentCell].north.GetComponent<MeshRenderer> ().enabled = false;
			}
		}
		Debug.Log ("Finished");

	}
	private void BreakWall(){
		// The codes match those GiveMeNeighbour stores: 1 north, 2 east, 3 west, 4 south.
		// Destroying the shared wall opens both cells.
		switch (WallToBreak) {
		case 1:
			Destroy (cells [currentCell].north);
			break;
		case 2:
			Destroy (cells [currentCell].east);
			break;
		case 3:
			Destroy (cells [currentCell].west);
			break;
		case 4:
			Destroy (cells [currentCell].south);
			break;
		}
	}
	private void GiveMeNeighbour(){
		int length = 0;
		int[] neighbours = new int[4];
		int[] connectingWall = new int[4];
		int check = 0;
		// This works out to (currentCell + 1) rounded down to a multiple of xSize. For xSize 4,
		// cell 3 gives 4, which blocks east, and cell 4 gives 4, which blocks west.
		check = (currentCell + 1) / xSize;
		check -= 1;
		check *= xSize;
		check += xSize;

		//EAST
		if (currentCell + 1 < totalCells && ((currentCell + 1) != check) && cells [currentCell + 1].visited == false ) {
			neighbours [length] = currentCell + 1;
			connectingWall [length] = 2;
			length++;}
		//WEST
		if (currentCell - 1 >= 0 && currentCell != check && cells [currentCell - 1].visited == false) {
			neighbours [length] = currentCell - 1;
			connectingWall [length] = 3;
			length++;}
		//North
		if ((currentCell + xSize) < totalCells && cells [currentCell + xSize].visited == false) {
			neighbours [length] = currentCell + xSize;
			connectingWall [length] = 1;
			length++;}
		//South
		if (currentCell - xSize >= 0 && cells [currentCell - xSize].visited == false) {
			neighbours [length] = currentCell - xSize;
			connectingWall [length] = 4;
			length++;}
		if (length != 0) {
			int theChosenOne = Random.Range (0, length);
			currentNeighbour = neighbours [theChosenOne];
			WallToBreak = connectingWall [theChosenOne];

		} else {
			// With no unvisited neighbour, each call steps back one stored cell.
			if (backingUp >= 0) {
				currentCell = lastCells [backingUp];
				backingUp--;
		
			}
		}

	}
	void Update(){


	}
}

/*
 * Builds a tile level from a tab-and-newline text asset chosen by the global level and stage. It
 * picks a visual theme, spawns the background, sizes a wall grid from the text, then walks the
 * text placing walls, pickups, the goal and the player. Start runs three passes in a fixed order:
 * getMapSize allocates boardInformation, GenerateLevel fills it while collecting walls into
 * wallList, and wallSmoothing reads both. Walls whose sides are open swap their box collider for a
 * circle, with dummy colliders covering each side that touches a neighbouring wall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapCreator : MonoBehaviour {

	public TextAsset textFile;
	public int level;

	//prefub
	[SerializeField] private Collider2D dummy;
	[SerializeField] private Collider2D Wall;
	[SerializeField] private GameObject spawnPoint;
	[SerializeField] private Collider2D Goal;
	[SerializeField] private Collider2D Coffee;
	[SerializeField] private Collider2D Fish;
	[SerializeField] private GameObject darkness;
	[SerializeField] private PlayerController mainPlayer;
	private GameObject background;

	public Collider2D bushWall;
	public GameObject sandBackground;

	public Collider2D[] cardCollider;
	public GameObject cardBackground;
	
	public Collider2D rockWall;
	public GameObject grassBackground;

	public Collider2D brickWall;
	public GameObject brickBackground;

	/// <summary>
	/// Grid indexed [column, row], set to 1 where a wall tile was placed and 0 elsewhere; the row
	/// is the negated world y.
	/// </summary>
	private int[,] boardInformation;
	private int width;
	private int height;
	private string mapDetail;
	/// <summary>
	/// Placement cursor: x is the column and y is minus the row, so text row 2 sits at world y =
	/// -2.
	/// </summary>
	private Vector3 currentPointer;

	private List<Collider2D> wallList = new List<Collider2D>();
	private int mapTheme;

	IEnumerator Start () {
		level = GlobalStatic.currentLevel;
		// Levels 1–25 give theme 0, 26–50 theme 1, 51–75 theme 2, and 76 and up theme 3; e.g.
		// level 60 gives theme 2 (rock). Theme 1 leaves Wall untouched because card walls come
		// from cardCollider instead.
		mapTheme = (GlobalStatic.currentLevel < 26) ? 0 : (GlobalStatic.currentLevel < 51) ? 1 : (GlobalStatic.currentLevel < 76) ? 2 : 3;
		Debug.Log(mapTheme.ToString());

		if (mapTheme == 1) {
			background = cardBackground;
		} else {
			switch (mapTheme) {
			case 0:
				Wall = bushWall;
				background = sandBackground;
				break;
			case 2:
				Wall = rockWall;
				background = grassBackground;
				break;
			case 3:
				Wall = brickWall;
				background = brickBackground;
				break;
			default:
				Debug.LogWarning("What the hell ?");
				break;
			}
		}
		Instantiate(background ,new Vector3(15, -65, 2), Quaternion.identity);

		switch (GlobalStatic.currentStage) {
		case 1: // easy level
			textFile = Resources.Load("Easy/Stage-"+level) as TextAsset;
			break;
		case 2:
			if (level > 98) {
				textFile = Resources.Load("Medium/Stage-"+level) as TextAsset;
			}else{
				// Medium levels up to 98 load the mirrored file number, e.g. level 10 loads
				// Medium/Stage-89.
				textFile = Resources.Load("Medium/Stage-"+(99-level)) as TextAsset;
			}
			break;
		case 3:
			textFile = Resources.Load("Hard/Stage-"+level) as TextAsset;
			break;
		}

		mapDetail = textFile.text;
		currentPointer = Vector3.zero;
		yield return new WaitForEndOfFrame();
		// createTile writes into boardInformation, which getMapSize must allocate first, and
		// wallSmoothing needs the finished grid and wallList, so these three calls cannot be
		// reordered.
		getMapSize();
		GenerateLevel();
		wallSmoothing();
	}

	/// <summary>
	/// Width is the largest tab count on any line plus one, and height is the newline count plus
	/// one; e.g. "0\t0\t0\n0\t1" gives width 3 and height 2. A trailing newline adds an extra empty
	/// row.
	/// </summary>
	private void getMapSize(){
		char[] charList = mapDetail.ToCharArray();
		width = 1;
		height = 1;
		int maxWith = -1;

		for (int k = 0; k < charList.Length; k++) {
			if (charList [k] == '\t') {
				width++;
			}
			if (charList [k] == '\n') {
				if (maxWith < width) {
					maxWith = width;
				}

				width = 1;
			}
		}
		if (maxWith < width) {
			maxWith = width;
		}
		width = maxWith;
		for(int k =0;k <charList.Length; k++){
			if(charList [k] == '\n'){
				height++;
			}
		}
		Debug.LogWarning("With: " + width + " - Height: " + height);
		boardInformation = new int[width,height];
		for (int r =0; r <width; r++) {
			for(int c = 0; c<height; c++){
				boardInformation[r,c] = 0;
			}
		}
	}
	/// <summary>
	/// Each tab moves one column right, and each newline returns to column 0 one row down. Every
	/// other character, including a carriage return, goes to createTile at the cursor, which
	/// ignores characters that have no case.
	/// </summary>
	private void GenerateLevel(){
		char[] charList = mapDetail.ToCharArray();
		for (int k =0; k<charList.Length; k++) {
			if(charList[k] == '\t'){
				currentPointer = currentPointer + new Vector3(1,0,0);
			}else if(charList[k] == '\n'){
				currentPointer = new Vector3(0,currentPointer.y-1,0);
			}else{
				createTile(charList[k]);
			}
		}
	}

	private void createTile(char tile){
		switch (tile) {
		case '0':
			if (mapTheme != 1) {
				Collider2D newWall = Instantiate(Wall);
				newWall.transform.position = currentPointer;
				newWall.gameObject.transform.parent = gameObject.transform;
				wallList.Add(newWall);
			} else {
				// Card walls alternate by parity: even x with even y uses cardCollider[0], even x
				// with odd y uses 1, odd x with even y uses 2, and odd with odd uses 3. A negative
				// y such as -1 leaves a remainder of -1, so it counts as odd.
				if(currentPointer.x % 2 == 0 ){
					if(currentPointer.y % 2 ==0 ){
						Collider2D newWall = Instantiate(cardCollider[0]);
						newWall.gameObject.transform.position = currentPointer;
						newWall.gameObject.transform.parent = gameObject.transform;
						wallList.Add(newWall);
					}else{
						Collider2D newWall = Instantiate(cardCollider[1]);
						newWall.gameObject.transform.position = currentPointer;
						newWall.gameObject.transform.parent = gameObject.transform;
						wallList.Add(newWall);
					}
				}else{
					if(currentPointer.y % 2 ==0 ){
						Collider2D newWall = Instantiate(cardCollider[2]);
						newWall.gameObject.transform.position = currentPointer;
						newWall.gameObject.transform.parent = gameObject.transform;
						wallList.Add(newWall);
					}else{
						Collider2D newWall = Instantiate(cardCollider[3]);
						newWall.gameObject.transform.position = currentPointer;
						newWall.gameObject.transform.parent = gameObject.transform;
						wallList.Add(newWall);
					}
				}
			}
			// The row index is -y, e.g. cursor (4,-3) marks boardInformation[4,3]; wallSmoothing
			// relies on these marks.
			boardInformation[(int)currentPointer.x,-(int)currentPointer.y] = 1;
			break;
		case '1':
			// Moves the existing Player-tagged object rather than spawning one, offset by -2 on z.
			PlayerController player = GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<PlayerController>();
			player.gameObject.transform.position = currentPointer + new Vector3(0,0,-2);
			break;
		case '2':
			Collider2D goal = Instantiate (Goal);
			goal.gameObject.transform.position = currentPointer;
			break;
		case '3':
			Collider2D coffee = Instantiate(Coffee);
			coffee.gameObject.transform.position = currentPointer;
			coffee.gameObject.transform.parent = gameObject.transform;
			break;
		case '4':
			Collider2D fish = Instantiate(Fish);
			fish.gameObject.transform.position = currentPointer;
			fish.gameObject.transform.parent = gameObject.transform;
			break;
		}
	}
	private void wallSmoothing(){
		foreach(Collider2D col in wallList){
			if(isValid(col)){
				// Destroy takes effect only at the end of the frame, so the circle is added while
				// the box still exists; a radius of 0.5 spans a one-unit tile.
				Destroy(col.gameObject.GetComponent<BoxCollider2D>());
				col.gameObject.AddComponent<CircleCollider2D>();
				col.gameObject.GetComponent<CircleCollider2D>().radius = 0.5f;
			}
		}
	}
	private bool IsColumnValid(int i, bool first){
		// When first is true, i is checked against the column range [0, width); otherwise it is
		// checked against the row range [0, height).
		return (i >= 0 && ((first && i < width) || (!first && i < height)));
	}
	private bool isValid(Collider2D col){
		try{
			//Find the neighbour
			int leftX = (int)col.gameObject.transform.position.x-1;
			int rightX = (int)col.gameObject.transform.position.x+1;
			// up is the text row above (world y + 1), and down is the row below (world y - 1).
			int upY = -(int)col.gameObject.transform.position.y-1;
			int downY = -(int)col.gameObject.transform.position.y+1;
			//Now check for validility, if its not, just return false because 1 of all values is not waller
			if (!IsColumnValid(leftX, true) || !IsColumnValid(rightX, true) || !IsColumnValid(upY, false) || !IsColumnValid(downY, false)){
				return false;
			}
			int left = boardInformation[(int)col.gameObject.transform.position.x-1,-(int)col.gameObject.transform.position.y];
			int right = boardInformation[(int)col.gameObject.transform.position.x+1,-(int)col.gameObject.transform.position.y];
			int up = boardInformation[(int)col.gameObject.transform.position.x,-(int)col.gameObject.transform.position.y-1];
			int down = boardInformation[(int)col.gameObject.transform.position.x,-(int)col.gameObject.transform.position.y+1];

			// An isolated wall with no neighbours just becomes a circle.
			if(left == right && up == down && left == 0 && down == 0){
				return true;
			}

			// With only one vertical neighbour, a dummy half a unit toward it fills the gap
			// between the circle and that wall; e.g. up == 1 places it at +0.5 y.
			if(left == right && left == 0 && up != down){
				Collider2D dum = Instantiate(dummy);
				dum.gameObject.transform.name = "Dummy";
				// The position is set before parenting, and assigning transform.parent keeps the
				// world position.
				dum.gameObject.transform.localPosition = col.gameObject.transform.position + new Vector3(0 ,(up == 1)?  0.5f : -0.5f, 0);
				dum.gameObject.transform.parent = transform;
				return true;
			}
			if(up == down && up == 0 && left != right){
				Collider2D dum = Instantiate(dummy);
				dum.gameObject.transform.name = "Dummy";
				dum.gameObject.transform.localPosition = col.transform.position + new Vector3((left == 1)? -0.5f: 0.5f, 0, 0);
				dum.gameObject.transform.parent = gameObject.transform;
				return true;
			}
			// A wall with neighbours on both opposite sides keeps its box collider.
			if(left == right && left == 1){
				return false;
			}
			if(up == down && up == 1){
				return false;
			}
			// At a corner, with one horizontal and one vertical neighbour, two dummies are placed,
			// one toward each neighbour.
			if(left != right && up != down) {
				Collider2D dum1 = Instantiate(dummy);
				Collider2D dum2 = Instantiate(dummy);
				dum1.gameObject.transform.name = "Dummy";
				dum2.gameObject.transform.name = "Dummy";

				dum1.gameObject.transform.localPosition = col.gameObject.transform.position + new Vector3((left == 1)? -0.5f: 0.5f, 0, 0);
				dum2.gameObject.transform.localPosition = col.gameObject.transform.position + new Vector3(0 ,(up == 1)? 0.5f : -0.5f, 0);
				dum1.gameObject.transform.parent = gameObject.transform;
				dum2.gameObject.transform.parent = gameObject.transform;
				return true;

			}
		}catch (System.Exception ex) {
			// On any exception the message is logged and the wall keeps its box collider.
			Debug.Log("====> " + ex.Message);
			return false;
		}
		return false;

	}
	
}

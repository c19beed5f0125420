using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Vectrosity;
using UnityEngine.UI;


public class HP_Line_CS_TEST : MonoBehaviour 
{	
	private int minPixelMove = 3;		    //Minimum distance in pixels the pointer has to move before a new point is added to the line.
	private float lineWidth = 8f;			//The width of the line in pixels, scaled by the screen ratio.
	private float maxPoints = 5000;			//The maximum number of points that the line can have before it stops adding more.
	private int numberOfLines = 100;		//The MAX amount of lines that a player can create in a single level. the number is finite for optimization.
	public static HP_Line_CS_TEST instance;
	public ParticleSystem parti1;
	public ParticleSystem parti2;
	public GameObject daWin;
	private bool winning;
	public AudioSource chalk;
	public AudioSource sfx;
	public AudioClip[] sound;
	public Color[] lineCol;
	[HideInInspector] public bool allowDraw;		//Once false the player cannot draw, game has ended.
	[HideInInspector] public bool playerUsedDelete;
	private bool canDraw;			    //Can a player draw a line if held on, will stop at finite value (maxPoints)
	private int lineGroupIndex;         //A very simple Int index for our finite amount of lines which allows us to delete lines when they have been selected, Referenced everwhere.
	private float sqrMinPixelMove;      //Performance: To avoid a square root in our drawing script we square our values to keep consistency in later calculations.
	private float lineRatio;			//Screen height ratio used to scale the line width and selection thickness.
	private float useLineWidth;			//Same as above.

	private VectorLine[] lineGroup;     //Our array of Vetrocity Lines, Vectrocity Lines are faster to draw and performance friendly on GUI Layers - Utilized for mobile.
    public Texture2D[] lineTexs;		//Texture array for our 'boop' end cap at (0,1) of our line

	private VectorLine line;			//Single instance of a line which we create, fill and then store in our array 'lineGroup'
	private Vector2 previousPosition;	//Needed to compare the fact that we may not have drag/moved on this fixed interval of input.
	private bool[] wasSelected;			//Array of bools which stores which lines are 'wasSelected' int he DELETE LINE GROUP!
	
	[HideInInspector] public bool deleteMode;       //Turned on/off  by button 'bin'
	private bool lineLock;				//Needed to freeze right now until mouse is lifted off. Solves an issue of needing to drag rather than just tap on a line which was not the one in the index.
	private bool unUsedLine;			//If we decide we dont want to draw, this saves the vecline for use later.
	private int index;					//Needed for a function within Vectrocity which is a out of our control.... 'Selected' method for points()
	

	private int deleteSelection;		//Used to keep track of which line we are have selected for deleteOn
	private float extraThickness;		//Helps with clicking/tapping on a line, need extra definition on PC to define where we click or we can get the wrong try when overlapping lines.
	//Vector3/Vector2 help for working though calulations
	private Vector3 newPoint;
	private Vector3 mousePos;

	 Color worldColor;

	[Header("Delete System")]
	public Image[] deleteDark;	//References the bins in the hudBIN...... Lights up Images to states which bins are full.
	private int deleteCount;	//Used to track which bins are blacked out.
	public CanvasGroup deleteGroup;	//Used for the X-Mark Overlay on the screen - Red X
	public Image bgRed;				//Used fro the X-MARK Overlay on the screen - Red X
	private float bgTimer;			//Used to time the 'fumble' indicator on the center screen, fades out a few seconds after no input.

	[HideInInspector] public bool UIhovering;
	private bool drew;
	private bool firstTap;
	private float lastTap;
	private GameObject tutorialArrow;
	private bool tutorial;

	void Awake()
	{
		instance = this;
	}

	public void ToggleWin ()
	{
		winning = !winning;
		daWin.SetActive (winning);
		GameObject.Find ("Level_Clear").SetActive (true);
	}

	/// <summary>
	/// Runs after every Awake, so instance is set before the tutorial coroutines start and before
	/// anything else reaches this object through instance.
	/// </summary>
	void Start ()
	{
		VectorLine.SetEndCap("RoundCap", EndCap.Both, lineTexs);	//Sets our 'boop' texture on EndCap
		VectorLine.canvas.sortingOrder = 2;	//Sets sorting for GUI above the interactive background stuff.
		
		//Screen ratio calc to check against selection + line maximums.
		lineRatio = Screen.height / 570f;			
		// Tap tolerance is 20 px at a 570 px tall screen and scales with height, so a 1140 px
		// screen gives 40 px. lineRatio is a float because of the 570f divisor, which avoids
		// integer truncation.
		extraThickness = 20;
		extraThickness *= lineRatio;
		useLineWidth = lineWidth * lineRatio;
		// Compared against sqrMagnitude below, so the real threshold is 3 px while the stored
		// value is 9.
		sqrMinPixelMove = minPixelMove * minPixelMove;	 

		//initialize our arrays
		lineGroup = new VectorLine[numberOfLines];
		wasSelected = new bool[numberOfLines];

		//spot to help deleteSystem... sets deleteSelection greater than our bools 
		deleteSelection = -1;

		//Allows drawing
		allowDraw = true;
		//Not locked until a press lands on the UI.
		lineLock = false;
		gameOver = false;
		firstTap = false;
		playerUsedDelete = false;
		// Three deletes per level. The value doubles as the index into deleteDark, so deleteDark
		// needs at least three entries.
		deleteCount = 3;

		// The tutorial lines fill lineGroup slots 0 to 2 as they finish, which starts player lines
		// at index 3 or later.
		InitTutorial ();
		worldColor = lineCol [0]; //Defaults to the first world color, ColorSet overrides it.
	}

	/// <summary>
	/// Worlds are blocks of 12 levels: levels 1 to 12 use lineCol[0] and 61 to 72 use lineCol[5].
	/// Any level above 72 leaves the current colour unchanged.
	/// </summary>
	public void ColorSet (int level)
	{
		if (level <= 12) {
			worldColor = lineCol [0];
		} else if (level <= 24) {
			worldColor = lineCol [1];
		} else if (level <= 36) {
			worldColor = lineCol [2];
		} else if (level <= 48) {
			worldColor = lineCol [3];
		} else if (level <= 60) {
			worldColor = lineCol [4];
		} else if (level <= 72) {
			worldColor = lineCol [5];
		}
	}

	void Update () 
	{	
		//This is to avoid 'Drawing/Fumble' after a level was cleared.
		if (allowDraw && !gameOver) {
		// Read every frame, so newPoint is already current when CreateNewLine or the drag branch
		// uses it.
		newPoint = GetMousePos ();

			//A switch based range of if/elses for if were trying to delete or draw a line ect.
			if (!deleteMode) {	
			if (Input.GetMouseButtonDown (0)) {	//If mouse button goes DOWN aka tap/click

					if (!UIhovering){	//Were checking to make sure we are not clicking on a tool at the bottom. *This is to avoid an accidental move or drag, Lock?

						//Particle System Playing......
						PlayDynamic(0, UnityEngine.Random.Range(0.7f,1.3f));
						chalk.volume = 0;
						chalk.pitch = UnityEngine.Random.Range(0.7f,1.3f);
						 chalk.Play();
						 //particle stuff here
						mousePos = Input.mousePosition;
						mousePos.z = 1;
						parti2.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
						parti2.Play();
					// A press that lands on the UI creates no line. lineLock then blocks the drag
					// branch until release.
					CreateNewLine();	} else {lineLock = true;}	//Were checking to make sure we are not clicking on a tool at the bottom. *This is to avoid an accidental move or drag

				} else {
					//Not locked and holding down mouse button 0 / finger, far enough from the last point
					if (!lineLock && Input.GetMouseButton (0) && (Input.mousePosition - (Vector3)previousPosition).sqrMagnitude > sqrMinPixelMove && canDraw) {
							previousPosition = Input.mousePosition;

							line.points2.Add (newPoint);

							int pointCount = line.points2.Count;
							// The collider turns on at the second point, so a line with a single
							// point can never be hit by Selected.
							if (pointCount == 2) {
								line.collider = true;
								parti1.Play ();
							}
							chalk.volume = 1;
							line.Draw ();
							//Chalk after first line
							mousePos = Input.mousePosition;
							mousePos.z = 1;
							parti1.transform.position = Camera.main.ScreenToWorldPoint (mousePos);

							drew = true;

							// Once the limit is reached canDraw stays false until CreateNewLine
							// builds a fresh line. Reusing an unused line does not reset it.
							if (pointCount >= maxPoints) {
								canDraw = false;
							}
					}	else {chalk.volume = 0;}
			}
			//End if/else
			//Every time we release the button we can save the newly created line 'QUE' and move to the next slot.
			if (Input.GetMouseButtonUp (0)) {
				//Locked line, resistance to dragging just so it lets the player decide rather than 'auto select tutorial'
				if (lineLock) {
					lineLock = false;
					return;
				}
				//Double tap, click, fumble click
				if (Time.time - lastTap < 0.3f * Time.timeScale && !drew) {
					//Were checking for a Line selection for the DELETE ON/DELETE WHERE system.
					for (int i = 0; i < lineGroupIndex; i++) {
						if (lineGroup [i] != null && lineGroup [i].Selected (Input.mousePosition, (int)extraThickness, out index)) {
								StartCoroutine ("QueDeleteLine", lineGroup [i]);
							return;	//Really Important, when discovering a line, why tell the others where the line is!!
						}
					}
					//Not Selected.
					return;
				}
				//Not either of above, save line and move token index to next 'free'
				lastTap = Time.time;

				//Check for EDGE CASE SO its 1 tap or can DELETE RIGHT AWAY, or the last slot is reached
				if (line.points2.Count <= 3 || lineGroupIndex == numberOfLines - 1) {
					line.points2.Clear ();
					unUsedLine = true;
					print ("Never Mind, there was only 1 POINT on that line. Ill Remove It");
				} else { //Lets Save that pretty line!
					chalk.Stop();
					parti1.Stop();
					StartCoroutine ("LerpLine", line);
					// Advances to the next free slot, at most the last of numberOfLines (100),
					// which the next CreateNewLine writes.
					lineGroupIndex++;
				}
				drew = false;
			}
		}
	}
}
private bool gameOver;
	public void GameOver()
	{
		gameOver = true;
	}

	/// <summary>
	/// Finishes in about a third of a second (t grows by 3 per second). The last step can push t
	/// past 1, and Color.Lerp clamps it to worldColor.
	/// </summary>
	IEnumerator LerpLine(VectorLine line) //Lerps the line from white to the world color
	{
		float t = 0f;
		while (t < 1) 
		{
			t += Time.deltaTime * 3f;
			line.SetColor(Color.Lerp(Color.white, worldColor, t));
			line.Draw ();
			yield return null;
		}
	}


	/// <summary>
	/// With deletes left, this uses one, turns off the collider, flashes the matching bin, then
	/// clears the points. With none left, it flashes the line red and restores its width and the
	/// world colour.
	/// </summary>
	IEnumerator QueDeleteLine (VectorLine lineToDelete)
	{
		if (deleteCount > 0)
		{
			if (tutorial){
				StartCoroutine("HideLineTutorial");
				tutorial = false;
			}
			playerUsedDelete = true;
			//Logistics, one delete used. Darken the bin based on deleteCount which references deleteDark[] which references HUDbin.
			deleteCount -= 1;
			//"You are doomed, no mans land now",  remove collider from line.
			lineToDelete.collider = false;
			
			//This is a polish feature, so you can see the player about to delete a line....
			lineToDelete.lineWidth *= 1.4f;
			lineToDelete.Draw ();

			//Start the X Mark Overlay on the screen as well.
			StartCoroutine ("ShowBGRed");

			//SFX
			PlayDynamic(1, UnityEngine.Random.Range(0.8f,1.2f));
			for (int i = 0; i < 3; i++)		//Flashes the line 3 times before deletion
			{
				lineToDelete.SetColor(Color.white);
				deleteDark[deleteCount].enabled = true;
				yield return new WaitForSeconds (0.05f);
				lineToDelete.SetColor(Color.red);
				deleteDark[deleteCount].enabled = false;
				yield return new WaitForSeconds (0.05f);
			}
			deleteDark[deleteCount].enabled = true;
			lineToDelete.SetColor(Color.white);
			yield return null;
			//Linebye
			lineToDelete.points2.Clear ();
			lineToDelete.Draw ();

		//No deletes left: flash the line red and the overlay as feedback, the line itself stays.
		} else {
			// The drawn width is restored on the second pass of the flash loop, also when flashes overlap.
			float drawnWidth = useLineWidth;
			lineToDelete.SetColor(Color.red);
			lineToDelete.lineWidth *= 1.2f;
			lineToDelete.Draw ();
			if (SoundMaster.me){
					SoundMaster.me.PlaySound(35); //Bzzzzt
			}
			//Red Overlay
			StartCoroutine ("ShowBGRed");
			//Flash.
			for (int i = 0; i < 2; i++) {
				if (i == 1)
				{
					lineToDelete.SetColor(worldColor);
					lineToDelete.lineWidth = drawnWidth;
					lineToDelete.Draw ();
				}
				bgRed.enabled = true;
				if (SoundMaster.me){
					SoundMaster.me.PlaySound(36); //Unauthorized
				}
				yield return new WaitForSeconds (0.35f);

				bgRed.enabled = false;
				yield return new WaitForSeconds (0.35f);

			//Flash End
			}
			bgRed.enabled = false;
		}
	}

	/// <summary>
	/// When the overlay is already visible, the fade-in is skipped. Only bgTimer is reset and
	/// HideBGRed is restarted.
	/// </summary>
	IEnumerator ShowBGRed()
	{
	//Fades the overlay in if hidden, then restarts the timed fade out.
		bgTimer = 2f;
		if (!deleteGroup.gameObject.activeSelf)
		{
			deleteGroup.alpha = 0;
			deleteGroup.gameObject.SetActive(true);

			while (deleteGroup.alpha < 1) 
			{
				deleteGroup.alpha += Time.deltaTime*4f;
				yield return null;
			}
		}
		// String-based Stop and Start let a repeated call cancel the running fade-out. This keeps
		// the overlay on across quick actions.
		StopCoroutine ("HideBGRed");
		yield return null;
		StartCoroutine ("HideBGRed"); //Resets the stay times, keeps the overlay on during multiple actions
	}

	IEnumerator HideBGRed()
	{
		deleteGroup.alpha = 1;
		while (bgTimer > 0) 
		{
			bgTimer -= Time.deltaTime;
			yield return null;
		}
		while (deleteGroup.alpha > 0) 
		{
			deleteGroup.alpha -= Time.deltaTime*2f;
			yield return null;
		}
		deleteGroup.gameObject.SetActive(false);
	}
	
	private void InitTutorial()
	{
		// Staggered by 0.2 s at 70%, 47% and 27% of screen height. Only the top line plays chalk
		// and sets tutorial.
		StartCoroutine (MakeTutorialLine (Screen.height*0.7f, true, 1f));
		StartCoroutine (MakeTutorialLine (Screen.height*0.47f, false, 1.2f));
		StartCoroutine (MakeTutorialLine (Screen.height*0.27f, false, 1.4f));
	}
	
	IEnumerator MakeTutorialLine (float lineYPos, bool useChalk, float delay)
	{
		// Built before the delay, so it exists while waiting even though it is empty.
		VectorLine tut_line = new VectorLine ("DrawnLine", new List<Vector2>(), lineTexs[0], useLineWidth, LineType.Continuous, Joins.Weld);
		tut_line.rectTransform.gameObject.tag = "Line";
		tut_line.textureOffset = 1f;
		tut_line.points2.Clear ();
		tut_line.collider = true;

		yield return new WaitForSeconds(delay);	//Staggers the start of each tutorial line.

		tut_line.color = Color.white;
		tut_line.Draw ();
		PlayDynamic(0, UnityEngine.Random.Range(0.7f,1.3f));

		if (useChalk)
		{
			chalk.volume = 1;
			chalk.Play();
			parti1.Play ();
		}
		float progress = 0;
		while (progress < 1)
		{
			var screenPos = new Vector2(Screen.width * progress, lineYPos);
			tut_line.points2.Add (screenPos);
			if (useChalk)
			{
				parti1.transform.position = Camera.main.ScreenToWorldPoint (screenPos);
			}
			// Takes about 2/3 of a second to cross. The fixed final point below makes sure the
			// line reaches the right edge.
			progress += Time.deltaTime * 1.5f;
			tut_line.Draw ();
			yield return null;
		}
		
		var lastScreenPos = new Vector2(Screen.width, lineYPos);
		if (useChalk)
		{
			parti1.transform.position = Camera.main.ScreenToWorldPoint (lastScreenPos);
		}
		tut_line.points2.Add (lastScreenPos);
		tut_line.Draw ();
		
		StartCoroutine("LerpLine", tut_line);
		if (useChalk)
		{
			chalk.Stop();
			parti1.Stop();
			tutorial = true;
			StartCoroutine("ShowTutText");
		}
		//Store the tutorial line in the group so it can be deleted like any other
		lineGroup [lineGroupIndex + 1] = lineGroup [lineGroupIndex]; // a stroke in progress moves up a slot
		lineGroup [lineGroupIndex] = tut_line;
		lineGroupIndex++;
	}

	/// <summary>
	/// Assumes TutorialCanvas has a child named Arrow with a CanvasGroup. tutorialArrow is set here and
	/// later used by HideLineTutorial.
	/// </summary>
	IEnumerator ShowTutText()
	{
		tutorialArrow = GameObject.Find("TutorialCanvas").transform.Find("Arrow").gameObject;
		CanvasGroup canva = tutorialArrow.GetComponent<CanvasGroup>();
		yield return new WaitForSeconds(0.5f);
		canva.alpha = 0;
		tutorialArrow.SetActive(true);
		while (canva.alpha < 1)
		{
			canva.alpha += Time.deltaTime*2;
			yield return null;
		}
	}


	void CreateNewLine()	// Builds a Line and ques it for drawing, if no pointed by UnUsedLine it builds a new one, and then optimizes the start point.
	{
		// A reused line keeps its slot, colour and tag. Only its points are reset.
		if (!unUsedLine)
		{
			line = new VectorLine ("DrawnLine", new List<Vector2>(), lineTexs[0], useLineWidth, LineType.Continuous, Joins.Weld);
			line.textureOffset = 1f;
			line.color = Color.white;
			line.rectTransform.gameObject.tag = "Line";
			line.endCap = "RoundCap";
			line.points2.Clear ();
			line.Draw();
			
			previousPosition = Input.mousePosition;
			line.points2.Add (newPoint);
			canDraw = true;
			// The slot is filled as soon as the press starts, but lineGroupIndex only moves when
			// the stroke is saved on release.
			lineGroup[lineGroupIndex] = line;
			
			if (!firstTap){
				firstTap = true;
			}
		} else 
		{
			print("Using the Existing Line");
			line.points2.Clear();
			line.Draw();
			
			previousPosition = Input.mousePosition;
			line.points2.Add (newPoint);
			unUsedLine = false;
		}
	}
	
	/// <summary>
	/// Empties the last saved slot and marks it reusable. The next press refills the same slot with
	/// that line object.
	/// </summary>
	public void UndoLine()
	{
		if (lineGroupIndex >0)
		{
			lineGroupIndex--;
			line = lineGroup[lineGroupIndex];
			line.collider = false;
			line.points2.Clear();
			line.Draw();
			unUsedLine = true;
		}
	}
	
	public void DeleteToggle()
	{
		if (!deleteMode)
		{
			DeleteON();
		} else 
		{
			DeleteOFF();
		}
	}
	
	void DeleteON()
	{
		PlaySound(2); 				//just sound feedback so its more fun
		deleteMode = true;
	}
	
	void DeleteOFF()
	{
		// The -1 check guards the array index before wasSelected is read.
		if (deleteSelection != -1 && wasSelected[deleteSelection])
		{
			//Reset the selected line back to the world color on exiting deleteMode
			wasSelected[deleteSelection] = false;
			lineGroup[deleteSelection].SetColor (worldColor);
		}
		PlaySound (3);
		deleteSelection = -1;
		deleteMode = false;
		lineLock = false;
		// The delay lets the button click finish before UIhovering clears, so that click does not
		// count as a drawing tap.
		this.Invoke ("ExitHovergUI", 0.1f);
	}

	IEnumerator HideLineTutorial()
	{
		CanvasGroup canva = tutorialArrow.GetComponent<CanvasGroup>();
		canva.alpha = 1;
		GameObject.Find("TutorialCanvas").transform.Find("Tick").gameObject.SetActive(true);
		while (canva.alpha > 0)
		{
			canva.alpha -= Time.deltaTime*2;
			yield return null;
		}
		tutorialArrow.SetActive(false);
	}


	void PlaySound(int num)
	{
	}

	void PlayDynamic(int num, float pitch)
	{
	}
	
	Vector3 GetMousePos()
	{
		return Input.mousePosition;
	}
	public void HoverUI()
	{
		UIhovering = true;
	}
	
    public void ExitHovergUI()
	{
		UIhovering = false;
	}
}

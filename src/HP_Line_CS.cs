/*
 * Lets the player draw chalk strokes with the pointer as Vectrosity lines, fades each finished
 * stroke from white to a per-world colour, and lets a quick double tap on a stroke spend one of a
 * limited number of delete charges to erase it. Update drives drawing each frame: a press starts a
 * line through CreateNewLine, dragging appends screen points, and release either keeps the stroke
 * in lineGroup and advances lineGroupIndex or empties the line for reuse. Kept strokes occupy
 * lineGroup below lineGroupIndex, and undo, tap-to-delete and the tutorial coroutines all read or
 * shift that array and index. Start reads WinPanel.instance.level, so that object must exist by
 * then.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Vectrosity;

public class HP_Line_CS : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other scripts reach the component through it.
    /// </summary>
    public static HP_Line_CS instance;
	
	public Texture2D[] lineTexs;
	public ParticleSystem parti1;
	public ParticleSystem parti2;
	public ParticleSystem parti3;
	public GameObject deleteHighlight;
	public AudioSource chalk;
	public AudioSource sfx;
	public AudioClip[] sound;
	
	public Color[] lineCol;
	public Color[] munchCol;
	
	[HideInInspector]
	public bool allowDraw;
	[HideInInspector]
	public bool playerUsedDelete;
	
	/// <summary>
	/// Minimum pointer movement in pixels before a point is added; Start squares it into
	/// sqrMinPixelMove so Update can compare against sqrMagnitude, e.g. 3 becomes 9.
	/// </summary>
	int minPixelMove = 3;
	float lineWidth = 8.0f;
	/// <summary>
	/// Point cap per stroke; once a line reaches it, canDraw turns false and further dragging adds
	/// nothing.
	/// </summary>
	float maxPoints = 5000.0f;
	int numberOfLines = 100;
    bool canDraw;
    int lineGroupIndex;
    float sqrMinPixelMove;
    float lineRatio;
    float useLineWidth;
	
    VectorLine[] lineGroup;
	VectorLine line;
    Vector2 previousPosition;
    bool[] wasSelected;
	
	[HideInInspector]
	public bool deleteMode;
    bool lineLock;
    /// <summary>
    /// True when `line` is empty and kept, so the next press refills it instead of allocating a new
    /// VectorLine.
    /// </summary>
    bool unUsedLine;
    int index;
    /// <summary>
    /// -1 means no selection; DeleteOFF only restores a colour when this holds a slot index.
    /// </summary>
    int deleteSelection;
    float extraThickness;
    Vector3 newPoint;
    Vector3 mousePos;
    Color worldColor;
	
	//Delete system
	[Header("Delete System")]
	public Image[] deleteDark;
	/// <summary>
	/// Remaining delete charges, reset to 3 in Start; it also indexes deleteDark, so that array
	/// needs at least as many entries.
	/// </summary>
	public int deleteCount;
	public CanvasGroup deleteGroup;
	public Image bgRed;
	/// <summary>
	/// Seconds left before HideBGRed starts fading the delete panel; each ShowBGRed call resets it
	/// to 2, so repeated deletes keep the panel up.
	/// </summary>
	float bgTimer;
	
	//UI
	[HideInInspector]
	public bool UIhovering;
	
	bool gameOver;
	bool drew;
	bool firstTap;
	/// <summary>
	/// Time of the last stroke-ending release; a later release within 0.3 s, scaled by timeScale,
	/// with no drawing counts as a double tap.
	/// </summary>
	float lastTap;
	bool tutorial;
	
	void Awake ()
	{
        instance = this;
        VectorLine.canvas.sortingOrder = 3;
	}
	
    void Start ()
    {
        VectorLine.SetEndCap("RoundCap", EndCap.Mirror, lineTexs);
        // Scales sizes to screen height against a 570-pixel reference: on a 1140-pixel screen
        // lineRatio is 2, so extraThickness becomes 40 and the line width 16.
        lineRatio = Screen.height / 570.0f;
        extraThickness = 20;
        extraThickness = extraThickness * lineRatio;
        useLineWidth = lineWidth * lineRatio;
        sqrMinPixelMove = minPixelMove * minPixelMove;
			
		lineGroup = new VectorLine[numberOfLines];
		wasSelected = new bool[numberOfLines];
        deleteSelection = -1;
        allowDraw = true;
		lineLock = false;
		gameOver = false;
		firstTap = false;
		playerUsedDelete = false;
		deleteCount = 3;
			
		if (WinPanel.instance.level == 6) InitTutorial();
		if (WinPanel.instance.level == 4) InitTutorial_Lv2();
		chalk.enabled = sfx.enabled = SoundMaster.sfxOn;
	}
	
	public void SoundCheck ()
	{
		chalk.enabled = sfx.enabled = SoundMaster.sfxOn;
	}
	
	public void ColorSet (int level)
	{
		// Levels come in blocks of twelve per colour: level 13 picks lineCol[1], level 72 picks
		// lineCol[5], and anything above 72 falls back to lineCol[0]. LerpLine and the delete
		// restore both read worldColor.
		if (level <= 12)
			worldColor = lineCol[0];
		else if (level <= 24)
			worldColor = lineCol[1];
		else if (level <= 36)
			worldColor = lineCol[2];
		else if (level <= 48)
			worldColor = lineCol[3];
		else if (level <= 60)
			worldColor = lineCol[4];
		else if (level <= 72)
			worldColor = lineCol[5];
		else
			worldColor = lineCol[0];
	}
	
	/// <summary>
	/// Unknown food names leave parti3's start colour unchanged.
	/// </summary>
	public void MunchColor (string food)
	{
		switch (food)
		{
			case "meat":
				parti3.startColor = munchCol[0];
				break;
			case "grain":
				parti3.startColor = munchCol[2];
				break;
			case "fish":
				parti3.startColor = munchCol[4];
				break;
		}
	}
	
    void Update ()
    {
		if (allowDraw && !gameOver)
		{
			newPoint = GetMousePos();
			// A press over UI sets lineLock instead of starting a line, so that drag adds no
			// points and its release only clears the lock.
			if (Input.GetMouseButtonDown(0))
			{
				if (!UIhovering)
				{
					PlayDynamic(0,Random.Range(0.7f,1.3f));
				    // The chalk loop starts muted and becomes audible only while drag points are
				    // being added; it drops to silent whenever the pointer stops.
				    chalk.volume = 0;
					chalk.pitch = Random.Range(0.7f,1.3f);
					chalk.Play();
					
					mousePos = Input.mousePosition;
					mousePos.z = 1;
					parti2.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
					parti2.Play();
					
					CreateNewLine();
				}
				else
					lineLock = true;
			}
			
			else
			{
				if (!lineLock && Input.GetMouseButton(0) && ((Vector2)Input.mousePosition - previousPosition).sqrMagnitude > sqrMinPixelMove && canDraw)
				{
					previousPosition = Input.mousePosition;
					line.points2.Add(newPoint);
					int pointCount = line.points2.Count;
					// At two points the line has its first segment, so only then are its collider
					// and trail particles switched on; a plain tap never gets a collider.
					if (pointCount == 2)
					{
						line.collider = true;
						parti1.Play();
					}
						
					chalk.volume = 1;
					line.Draw();
					mousePos = Input.mousePosition;
					mousePos.z = 1;
					parti1.transform.position = Camera.main.ScreenToWorldPoint(mousePos);
					drew = true;
					
					if (pointCount >= maxPoints)
						canDraw = false;
				}
				else
					chalk.volume = 0;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				if (lineLock)
				{
					lineLock = false;
					return;
				}
					
				// A quick release without drawing searches kept strokes below lineGroupIndex for
				// one within extraThickness pixels of the pointer and queues its deletion. Both
				// branches return, so lastTap is not updated and the current line is neither kept
				// nor marked for reuse.
				if (Time.time - lastTap < (0.3f * Time.timeScale) && !drew)
				{
					for (var i = 0; i < lineGroupIndex; i++)
					{
						if (lineGroup[i] != null && lineGroup[i].Selected(Input.mousePosition, (int)extraThickness, out index))
						{
							StartCoroutine("QueDeleteLine",lineGroup[i]);
							return;
						}
					}
					return;
				}
				
				lastTap = Time.time;
					
				//If the line is too small, or it sits in the last slot, reuse the line
				if (line.points2.Count <= 3 || lineGroupIndex == numberOfLines - 1)
				{
					line.points2.Clear();
					line.Draw();
					line.collider = false;
					// lineGroupIndex does not advance, so this emptied line stays in its slot and
					// is refilled on the next press.
					unUsedLine = true;
				}
				else
				{
					chalk.Stop();
					parti1.Stop();
					// The fade runs on this stroke and the index moves past it, so the next press
					// fills the following slot.
					StartCoroutine("LerpLine",line);
					lineGroupIndex++;
				}
				
				drew = false;
			}
		}					
    }
	
	public void GameOver ()
	{
		gameOver = true;
	}
	
	/// <summary>
	/// progress rises 3 per second, so the fade from white to worldColor takes about a third of a
	/// second; an overshoot past 1 on the last frame is clamped by Color.Lerp.
	/// </summary>
	IEnumerator LerpLine (VectorLine line)
	{
		float progress = 0.0f;
		while (progress < 1.0f)
		{
			progress += Time.deltaTime * 3.0f;
			line.SetColor(Color.Lerp(Color.white,worldColor,progress));
			line.Draw();
			yield return null;
		}
	}
	
	IEnumerator QueDeleteLine (VectorLine lineToDelete)
	{
		//Enough delete count
		if (deleteCount > 0)
		{
			//Tutorial tick
			if (tutorial)
			{
				HideLineTutorial();
				tutorial = false;
			}
			
			playerUsedDelete = true;
			deleteCount--;
			lineToDelete.collider = false;
			lineToDelete.lineWidth *= 1.4f;
			lineToDelete.Draw();
			StartCoroutine("ShowBGRed");
			PlayDynamic(1,Random.Range(0.8f,1.2f));
			
			for (int i = 0; i < 3; i++)
			{
				lineToDelete.SetColor(Color.white);
				deleteDark[deleteCount].enabled = true;
				yield return new WaitForSeconds(0.05f);
				lineToDelete.SetColor(Color.red);
				deleteDark[deleteCount].enabled = false;
				yield return new WaitForSeconds(0.05f);
			}
			
			deleteDark[deleteCount].enabled = true;
			lineToDelete.SetColor(Color.white);
			yield return null;
			lineToDelete.points2.Clear();
			lineToDelete.Draw();
		}
		
		//Not enough count
		else
		{
			// With no charges left the line is only flashed red and widened, then restored to its
			// drawn width and world colour on the second pass, also when flashes overlap; nothing is
			// deleted.
			float drawnWidth = useLineWidth;
			lineToDelete.SetColor(Color.red);
			lineToDelete.lineWidth *= 1.2f;
			lineToDelete.Draw();
			if (SoundMaster.me)
				SoundMaster.me.PlaySound(35);
			StartCoroutine("ShowBGRed");
			
			// Two cycles of red background on and off at 0.35 s each, about 1.4 s in all.
			for (int i = 0; i < 2; i++)
			{
				if (i == 1)
				{
					lineToDelete.SetColor(worldColor);
					lineToDelete.lineWidth = drawnWidth;
					lineToDelete.Draw();
				}
				
				bgRed.enabled = true;
				if (SoundMaster.me)
					SoundMaster.me.PlaySound(36);
				yield return new WaitForSeconds(0.35f);
				bgRed.enabled = false;
				yield return new WaitForSeconds(0.35f);
			}
			
			bgRed.enabled = false;
		}
	}
	
	/// <summary>
	/// Fades the panel in at 4 alpha per second only when it is inactive, then restarts HideBGRed
	/// so a single hide countdown runs from the latest call.
	/// </summary>
	IEnumerator ShowBGRed ()
	{
		bgTimer = 2;
				
		//Not displaying
		if (!deleteGroup.gameObject.activeSelf)
		{
			deleteGroup.alpha = 0;
			deleteGroup.gameObject.SetActive(true);
			while (deleteGroup.alpha < 1)
			{
				deleteGroup.alpha += Time.deltaTime * 4;
				yield return null;
			}
		}
		
		// Stopping by name works because HideBGRed is only started by name.
		StopCoroutine("HideBGRed");
		yield return null;
		StartCoroutine("HideBGRed");
	}
	
	/// <summary>
	/// Holds full alpha while bgTimer counts down, then fades at 2 per second and deactivates the
	/// panel, which lets the next ShowBGRed fade in again.
	/// </summary>
	IEnumerator HideBGRed ()
	{
		deleteGroup.alpha = 1;
		while (bgTimer > 0)
		{
			bgTimer -= Time.deltaTime;
			yield return null;
		}
		
		while (deleteGroup.alpha > 0)
		{
			deleteGroup.alpha -= Time.deltaTime * 2;
			yield return null;
		}
		
		deleteGroup.gameObject.SetActive(false);
	}
	
	void InitTutorial ()
	{
		StartCoroutine(MakeTutorialLine(Screen.height*0.47f,true,1.2f));
	}
	
	void InitTutorial_Lv2 ()
	{
		StartCoroutine(MakeTutorialLine(Screen.height*0.5f,true,1.0f));
	}
	
	/// <summary>
	/// Draws a horizontal line at lineYPos after delay, adding one point per frame as progress
	/// rises 1.5 per second, then a final point at the right edge so the line always reaches it.
	/// With useChalk it plays chalk and particles and sets tutorial, so the first delete ticks the
	/// tutorial off. The line is then put into lineGroup so it can be double-tapped like a player
	/// stroke.
	/// </summary>
	IEnumerator MakeTutorialLine (float lineYPos, bool useChalk, float delay)
	{
		VectorLine tut_line = new VectorLine("DrawnLine",new System.Collections.Generic.List<Vector2>(), lineTexs[0], useLineWidth, LineType.Continuous, Joins.Weld);
		tut_line.rectTransform.gameObject.tag = "Line";
        tut_line.textureOffset = 1.0f;
		tut_line.points2.Clear();
		tut_line.collider = true;
		yield return new WaitForSeconds(delay);
		tut_line.color = Color.white;
		tut_line.Draw();
		PlayDynamic(0,Random.Range(0.7f,1.3f));
		if (useChalk)
		{
			chalk.volume = 1;
			chalk.Play();
			parti1.Play();
		}
				
		float progress = 0;
			
		while (progress < 1)
		{
			Vector2 screenPos = new Vector2(Screen.width * progress,lineYPos);
			tut_line.points2.Add(screenPos);
			if (useChalk)
			parti1.transform.position = Camera.main.ScreenToWorldPoint(screenPos);
				
			progress += Time.deltaTime * 1.5f;
			tut_line.Draw();
			yield return null;
		}
			
		Vector2 lastScreenPos = new Vector2(Screen.width,lineYPos);
		if (useChalk)
		parti1.transform.position = Camera.main.ScreenToWorldPoint(lastScreenPos);
		tut_line.points2.Add(lastScreenPos);
		tut_line.Draw();
		StartCoroutine("LerpLine",tut_line);
		
		if (useChalk)
		{
			chalk.Stop();
			parti1.Stop();
			
			tutorial = true;
			yield return new WaitForSeconds(0.6f);
			// Needs a scene object named "Tutorial" with a child "Arrow"; HideLineTutorial later
			// hides the arrow and shows its "Tick" child.
			GameObject.Find("Tutorial").transform.Find("Arrow").gameObject.SetActive(true);
		}
			
		lineGroup[lineGroupIndex + 1] = lineGroup[lineGroupIndex]; // a stroke in progress moves up a slot
		lineGroup[lineGroupIndex] = tut_line;
		lineGroupIndex++;
	}
	
    /// <summary>
    /// The new path builds a white round-capped line, stores it at lineGroupIndex and starts it at
    /// the press point; the reuse path empties `line`, which already sits in its slot, and restarts
    /// it there. Both reset previousPosition, so the minimum-move check measures from the press.
    /// </summary>
    void CreateNewLine()
    {
		//No need to reuse a line
		if (!unUsedLine)
		{
			line = new VectorLine("DrawnLine", new System.Collections.Generic.List<Vector2>(), lineTexs[0], useLineWidth, LineType.Continuous, Joins.Weld);
			line.textureOffset = 1.0f;
			
			line.color = Color.white;
			line.rectTransform.gameObject.tag = "Line";
			line.endCap = "RoundCap";
			line.points2.Clear();
			line.Draw();
			previousPosition = Input.mousePosition;
			line.points2.Add(newPoint);
			canDraw = true;
			
			lineGroup[lineGroupIndex] = line;
			
			if (!firstTap)
				firstTap = true;
		}
		
		//Reuse a line
		else
		{
			line.points2.Clear();
			line.Draw();
			previousPosition = Input.mousePosition;
			line.points2.Add(newPoint);
			unUsedLine = false;
		}
	}
	
	/// <summary>
	/// Steps the index back and empties the latest kept stroke, making it the current line to
	/// refill; with nothing kept it does nothing.
	/// </summary>
	public void UndoLine ()
	{
		if (lineGroupIndex > 0)
		{
			lineGroupIndex--;
			line = lineGroup[lineGroupIndex];
			line.collider = false;
			line.points2.Clear();
			line.Draw();
			unUsedLine = true;
		}
	}
	
	public void DeleteToggle ()
	{
		if (!deleteMode)
			DeleteON();
		else
			DeleteOFF();
	}
		
	void DeleteON ()
	{
		PlaySound(2);
		deleteMode = true;
		deleteHighlight.SetActive(true);
	}
	
	/// <summary>
	/// Restores a selected line's colour, clears selection and lineLock, and clears UIhovering 0.1
	/// s later through Invoke.
	/// </summary>
	void DeleteOFF ()
	{
		if (deleteSelection != -1)
		{
			if (wasSelected[deleteSelection])
			{
				wasSelected[deleteSelection] = false;
				lineGroup[deleteSelection].SetColor(worldColor);
			}
		}
		PlaySound(3);
		deleteHighlight.SetActive(false);
		deleteSelection = -1;
		deleteMode = false;
		lineLock = false;
		Invoke("ExitHovergUI",0.1f);
	}
	
	void HideLineTutorial ()
	{
		Transform tutorialRoot = GameObject.Find("Tutorial").transform;
		tutorialRoot.Find("Tick").gameObject.SetActive(true);
		tutorialRoot.Find("Arrow").gameObject.SetActive(false);
	}
	
	//SFX
	void PlaySound (int num)
	{
		// Resets pitch because PlayDynamic leaves a random pitch on the shared source.
		sfx.pitch = 1;
		sfx.PlayOneShot(sound[num]);
	}
	
	void PlayDynamic (int num, float pitch)
	{
		sfx.pitch = pitch;
		sfx.PlayOneShot(sound[num]);
	}

	/// <summary>
	/// Returns raw screen coordinates; line points are stored in screen space, the same space
	/// Selected is queried with in Update.
	/// </summary>
	private Vector3 GetMousePos()
	{
		return Input.mousePosition;
	}
	
	//Hovering
	
	public void HoverUI ()
	{
		UIhovering = true;
	}
	
	public void ExitHovergUI ()
	{
		UIhovering = false;
	}
}

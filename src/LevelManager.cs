/*
 * Drives the level-select screen from saved progress: shortly after Start, LevelCheck reads the
 * unlocked-level count from PlayerPrefs, unlocks and flashes buttons, totals stars for the
 * leaderboard and picks the world to center on. That world index is shared through the world field
 * and decides which panel, exit button and level window the public helpers act on. The static
 * previousScene and queBusiness fields choose where the screen opens, and LevelCheck clears
 * queBusiness once it has used it. The HAX methods overwrite saved progress and reload the main
 * menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LevelManager : MonoBehaviour {

	public static LevelManager instance = null;
	public static bool queBusiness;

	public LevelSelectButton[] levels;
	public UICenterOnChild centerOnChildScript;
	public GameObject[] theLogo;
	public GameObject[] levelSelect;
	public BadgeScript[] badgeScript;
	public BoxCollider[] levelSelectCol;
	public UIWidget widget;
	public LevelButton[] levelButtonScript;
	public static int previousScene;
	public Animator badgeCongrats;
	public Animator wave;
	public GameObject dynamicCloseButton;
	private int counter;
	private int levelIndex;
	private int i;
	private int x;
	public int world;
	private int levelsUnlocked;
	public bool flashingExit;
	public GameObject islandFingerTut;
	public GameObject arrowHUD;

	private bool unlocked;


	void Awake (){ instance = this; }

	private int lastWorld = 1;

	// Use this for initialization
	void Start () {
		i = 0;
		// levelsUnlocked is stored but not read again here. LevelCheck reads the pref again on its own.
		levelsUnlocked = PlayerPrefs.GetInt("levelsUnlocked");
		// LevelCheck runs 0.1 s after Start, so until then world still holds its inspector value
		// for any helper that indexes by it.
		Invoke("LevelCheck", 0.1f);
		Invoke("GameCenterCheck", 0.1f);
	}

	private void GameCenterCheck ()
	{
		if (!GS_Social.GS_SocialManager.Instance.Authenticated)	{
			print ("not Authenticated... Authenticating Game Center......");
			GS_Social.GS_SocialManager.Instance.Authenticate ();
		}
	}

	
	/// <summary>
	/// Loops forever: each half of the pulse takes about a third of a second (t grows by 3 per
	/// second), going from white to yellow while growing to 106% scale, then back again.
	/// </summary>
	IEnumerator FlashLevelButton (UILabel theButton)
	{
		AnimatedColor anim = theButton.gameObject.AddComponent<AnimatedColor>();
		theButton.effectStyle = UILabel.Effect.Outline;
		Vector3 small = theButton.transform.localScale;
		Vector3 big = small * 1.06f;
		float t = 0;

		while (true)
		{
			t = 0;
			while (t < 1) { t += Time.deltaTime * 3f; anim.color = Color.Lerp (Color.white, Color.yellow, t); theButton.transform.localScale = Vector3.Lerp(small,big,t); yield return null;}
			t = 0;
			while (t < 1) { t += Time.deltaTime * 3f; anim.color = Color.Lerp (Color.yellow, Color.white, t); theButton.transform.localScale = Vector3.Lerp(big,small,t); yield return null;}
		}
	}

	void LevelCheck () 
	{
		// counter is the highest unlocked level number, counted from 1, so levels[counter-1] is
		// that level's button. Above 72 it is clamped and no button flashes.
		counter = PlayerPrefs.GetInt("levelsUnlocked");
		if (counter == 1) { islandFingerTut.SetActive(true); arrowHUD.SetActive(false); }
		if (counter > 72)
		{
			counter = 72;
		} else {
			UILabel theButton = levels[counter-1].transform.Find("Label").GetComponent<UILabel>();
			StartCoroutine(FlashLevelButton(theButton));
			Analytix.LevelReached(counter, PlayerPrefs.GetInt ("Cash"), ShopManager.instance.dogsOwned, ShopManager.instance.birdsOwned, ShopManager.instance.catsOwned, AdMaster.instance.petrolCount);
		}

			int score = 0;
		// Unlocks the first counter buttons. The foreach below also unlocks any level that has
		// stars and sums them; for example, levels with 3, 2 and 1 stars give a score of 6.
		for (levelIndex=0;levelIndex<counter;levelIndex++)
		{
			if (levels[levelIndex].Locked == true)
			{
				levels[levelIndex].Locked = false;
			}
		}
		//Collector for leaderboard
		foreach(LevelSelectButton b in levels)
		{
			if (b.n_stars > 0)
			{
				b.Locked = false;
				score += b.n_stars;
			}
		}
		// Only a total above the saved best is stored. The pref is raised even when not
		// authenticated, so posting later needs a still higher score.
		if (score > PlayerPrefs.GetInt("totalStars"))
		{
			PlayerPrefs.SetInt ("totalStars", score);
			if (GS_Social.GS_SocialManager.Instance.Authenticated)
			{
				GS_Social.GS_SocialManager.Instance.PostToLeaderboard(PlayerPrefs.GetInt("totalStars"), "Star");
			}
			print ("NEW Highscore - posting to Leaderboards");
		}
		//Set World is & start up location
		if (previousScene != 0)
		{
			if (queBusiness)
			{
				print ("QUE BIZ is true");
				world = 0;
				queBusiness = false;
			} else
			{
				// Maps the last played level to its 12-level world: levels 1 to 12 give world 1,
				// 25 gives 3 and 72 gives 6. Anything higher falls back to world 1.
				if (previousScene <= 12)
				{
					world = 1;
				}else if (previousScene <= 24) 
				{
					world = 2;
				} else if (previousScene <= 36)
				{
					world = 3;
				} else if (previousScene <= 48)
				{
					world = 4;
				} else if (previousScene <= 60)
				{
					world = 5;
				} else if (previousScene <= 72)
				{
					world = 6;
				} else {
					print ("Invalid Previous world - defaulting to World 1");
					world = 1;
				}
			}
			// World 0, chosen through queBusiness, only recenters on theLogo[0] and opens no
			// panel.
			if (world != 0)
			{
				badgeScript[world].CheckWorldComplete();
				levelButtonScript[world].ShowPanel();
				theLogo[world].SetActive(false);
			}
				centerOnChildScript.TeleportCenterOn(theLogo[world].transform);
			// Deactivates each of the first five levelSelect entries except the current world's.
			for (int i = 0; i < 5; i++)
			{
				if (i != world)
				{
					levelSelect[i].SetActive(false);
				}
			}		
		} else {
			// A previousScene of 0 opens on world 1 with no panel shown.
			world = 1;
			centerOnChildScript.TeleportCenterOn(theLogo[world].transform);
		}
		
	}
	
	public void CloseCurrentLevelWindow ()
	{
		levelButtonScript[world].exit.InstantClose();
	}
	
	public void ToggleLevelColliders (bool value)
	{
		foreach (BoxCollider c in levelSelectCol)
		{
			c.enabled = value;
		}
	}
	
	public IEnumerator FlashExitButton ()
	{
		// Places the blinking copy over the current world's exit button. It toggles every 0.3 s
		// until HideFlashExitButton clears flashingExit and hides it at once.
		dynamicCloseButton.transform.position = levelButtonScript[world].exit.transform.position;
		flashingExit = true;
		while (flashingExit) 
		{
			dynamicCloseButton.SetActive(true);
			yield return new WaitForSeconds (0.3f);
			dynamicCloseButton.SetActive(false);
			yield return new WaitForSeconds(0.3f);
		}
		dynamicCloseButton.SetActive(false);
	}
	
	public void HideFlashExitButton ()
	{
		flashingExit = false;
		dynamicCloseButton.SetActive(false);
	}
	
	public GameObject CurrentLevelWindow ()
	{
		return levelButtonScript[world].levelSelect.gameObject;
	}
	public ExitButton CurrentExitButton { get{ return levelButtonScript[world].exit;}}
	
	public void HomeShop ()
	{
		ShopManager.instance.CheckIfLevelSelectIsOpen ();
		// Toggles between home (world 0) and the world holding the furthest unlocked level; for
		// example, levelsUnlocked 30 gives world 3.
		if (world != 0)
		{
			world = 0;
			centerOnChildScript.CenterOn (theLogo[0].transform);
			ShopManager.instance.homeClicked = true;
			
		} else {
			int objective = PlayerPrefs.GetInt ("levelsUnlocked");
			if (objective < 13)
			{
				world = 1;
			} else if (objective < 25){
				world = 2;
			} else if (objective < 37)
			{
				world = 3;
			} else if (objective < 49)
			{
				world = 4;
			} else if (objective < 61){
				world = 5;
			} else {
				world = 6;
			}
			centerOnChildScript.CenterOn (theLogo[world].transform);
			ShopManager.instance.homeClicked = true;
		}
	}

	public void HAX_Reset()
	{
			// Wipes all saved progress, then reloads the main menu after 0.55 s.
			PlayerPrefs.DeleteAll ();
			if (GS_Social.GS_SocialManager.Instance.Authenticated) {
				GS_Social.GS_SocialManager.Instance.ResetAchievements ();
			}
			this.Invoke ("LoadMenu", 0.55f);
	}

	void LoadMenu ()
	{
			Destroy (GameObject.FindGameObjectWithTag ("SoundMaster"));
			Destroy (GameObject.FindGameObjectWithTag ("Stomt")); // Destroy important GameObjets otherwise the same object will spawn again
			UnityEngine.SceneManagement.SceneManager.LoadScene ("_MainMenu");
	}
	
	public void HAX_Unlock ()
	{
		// unlocked stops a second run on this instance. Prefs are saved explicitly before the menu
		// reloads 1 s later.
		if (!unlocked)
		{
			foreach (LevelSelectButton l in levels)
			{
				l.Locked = false;
			}	
			PlayerPrefs.SetInt ("levelsUnlocked", 72);
			
			//Story System
			PlayerPrefs.SetInt ("suburb_start", 1);
			PlayerPrefs.SetInt ("tropica_start", 1);
			PlayerPrefs.SetInt ("bigcity_start", 1);
			PlayerPrefs.SetInt ("skyrose_start", 1);
			PlayerPrefs.SetInt ("winter_start", 1);
			PlayerPrefs.SetInt ("dream_start", 1);
			
			PlayerPrefs.SetInt ("suburb_ending", 1);
			PlayerPrefs.SetInt ("tropica_ending", 1);
			PlayerPrefs.SetInt ("bigcity_ending", 1);
			PlayerPrefs.SetInt ("skyrose_ending", 1);
			PlayerPrefs.SetInt ("winter_ending", 1);
			PlayerPrefs.SetInt ("dream_ending", 1);
			
			PlayerPrefs.SetInt ("lvl6Story", 1);
			
			PlayerPrefs.SetInt ("FreeDog", 2);
			PlayerPrefs.SetInt ("FreeBird", 2);
			PlayerPrefs.SetInt ("FreeCat", 2);
			PlayerPrefs.SetInt ("ShopTutorialComplete", 1);
			ShopManager.instance.FullItemHAX ();
			PlayerPrefs.Save ();
			unlocked = true;
			this.Invoke ("LoadMenu", 1);
		}
	}
	
	public void HAX_Petrol ()
	{
		// The coroutine is started by name on AdMaster's instance, so it runs there rather than
		// here.
		AdMaster.instance.StartCoroutine ("ReplenishPetrol");
	}
	
	public void HAX_Money ()
	{
		ShopManager.instance.UpdateCash (1000);
	}
}

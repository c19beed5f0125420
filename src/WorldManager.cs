/*
 * Tracks which of eight world panels the level-select grid is scrolled to and reacts when that
 * changes. FixedUpdate maps the grid's x position to an index from 0 to 7 and pushes it to
 * LevelManager with a sound. On the first frame at a new index it updates the toggles,
 * construction animations, arrows and menu music. playedAnim marks the index already handled, so
 * that work runs once per arrival. Centering on a panel fires PlayCitySoundviaButton, which after
 * 0.4 s switches the background clip to that world's city sound, or to a pet-shop clip on world 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorldManager : MonoBehaviour
{
	public static WorldManager instance;
	public Transform Grid;
	public UICenterOnChild centerer;
	public UIButton leftArrow;
	public UIButton rightArrow;
	public GameObject rightArrowFlash;
	public AudioSource audio;
	int index;
	public UIToggle[] uiToggleScripts;
	public Animation[] worldConstruct;
	public bool[] playedAnim;
	public Transform[] world;
	public AudioClip[] citySound;
	public AudioClip[] petShopSound;
	public UICenterOnChild worldPanels;
	bool flashing;
	int lastIndex = -1;

	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < 6; i++) {
			playedAnim [i] = false;
		}
		worldPanels.onCenter += PlayCitySoundviaButton;
	}
    
	void FixedUpdate ()
	{
		// The index comes from bands of x; for example x = -800 gives 2. Values in the gaps
		// between bands, such as -225, or above 220 leave the index unchanged.
		if (Grid.localPosition.x <= 220 && Grid.localPosition.x >= -220) {
			index = 0;
		} else if (Grid.localPosition.x <= -230 && Grid.localPosition.x >= -725) {
			index = 1;
		} else if (Grid.localPosition.x <= -726 && Grid.localPosition.x >= -1165) {
			index = 2;
		} else if (Grid.localPosition.x <= -1166 && Grid.localPosition.x >= -1595) {
			index = 3;
		} else if (Grid.localPosition.x <= -1596 && Grid.localPosition.x >= -2060) {
			index = 4;
		} else if (Grid.localPosition.x <= -2061 && Grid.localPosition.x >= -2510) {
			index = 5;
		} else if (Grid.localPosition.x <= -2511 && Grid.localPosition.x >= -2950) {
			index = 6;
		} else if (Grid.localPosition.x <= -2951) {
			index = 7;
		}
        
		// LevelManager.world follows the index, with sound 20 on each change.
		if (LevelManager.instance.world != index) {
			LevelManager.instance.world = index;
			if (SoundMaster.me) SoundMaster.me.PlaySound (20);
		}
        
		// playedAnim is true only at the index handled last, so the code below runs once each time
		// a new world is reached.
		if (playedAnim [index])
			return;
        
		bool isCurrent;
		// uiToggleScripts and playedAnim need eight entries and worldConstruct needs entries 1 to
		// 6; worlds 0 and 7 have no construction object to toggle or play.
		for (int i = 0; i < 8; i++) {
			if (i == index)
				isCurrent = true;
			else
				isCurrent = false;
            
			uiToggleScripts [i].value = isCurrent;
			playedAnim [i] = isCurrent;
			if (i != 0 && i != 7)
				worldConstruct [i].gameObject.SetActive (isCurrent);
		}
        
		// Every world but 0 ducks the pet corp music; world 0 plays it, sets homeClicked and
		// disables the left arrow, and world 7 disables the right arrow.
		if (index != 0) {
			if (index != 7)
				worldConstruct [index].Play ();

			MenuSound.instance.DuckPetCorp ();
		}

		if (index == 0) {
			leftArrow.isEnabled = false;
			ShopManager.instance.homeClicked = true;
			MenuSound.instance.PlayPetCorp ();
		} else if (index == 7)
			rightArrow.isEnabled = false;
		else
			leftArrow.isEnabled = rightArrow.isEnabled = true;
		
		if (flashing)
			flashing = false;
	}

	public void WorldLeft ()
	{
		// The arrows center on the neighbouring world panel, and FixedUpdate picks up the new
		// index as the grid moves.
		if (index > 0) {
			centerer.CenterOn (world [index - 1]);
		}
	}

	public void WorldRight ()
	{
		if (index < 7) {
			centerer.CenterOn (world [index + 1]);
		}
		if (flashing)
			flashing = false;
	}

	/// <summary>
	/// Blinks until flashing is cleared by WorldRight or by reaching a new world; callers run it
	/// with StartCoroutine.
	/// </summary>
	public IEnumerator FlashRightArrow ()
	{
		flashing = true;
		while (flashing) {
			rightArrowFlash.SetActive (true);
			yield return new WaitForSeconds (.3f);
			rightArrowFlash.SetActive (false);
			yield return new WaitForSeconds (.3f);
		}
		rightArrowFlash.SetActive (false);
	}

	public void PlayCitySoundviaButton (GameObject obj)
	{
		Invoke ("PlayCitySound", .4f);
	}

	public void PlayCitySound ()
	{
		/* Kick in only if its not coming from a level. */
		if (LevelManager.previousScene != 0 && Time.timeSinceLevelLoad < 1f) {
			return;
		}
        
		// Plays only when the index differs from the last one played. On world 0 with shopLevel
		// above zero, levels 1 to 3 pick clip 0, 4 to 7 pick clip 1 and 8 or more pick clip 2; for
		// example level 5 gives petShopSound[1].
		if (lastIndex != index) {
            audio.Stop ();
			int level = ShopManager.instance.shopLevel;

			if (index == 0 && level > 0) {
				if (level < 4)
					audio.clip = petShopSound [0];
				else if (level < 8)
					audio.clip = petShopSound [1];
				else
					audio.clip = petShopSound [2];
			} else {
				audio.clip = citySound [index];
			}
           
            audio.Play ();
           
			lastIndex = index;
		}
	}
}

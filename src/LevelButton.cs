/*
 * Opens a level-select panel from a menu button. OnClick may first play a one-time story scene
 * through CinematicCheck. Otherwise RunIt hides toggleObjects, disables both colliders, shows and
 * animates the panel, then fades the ship in or updates the comic tracker. The static pressed flag
 * is shared by every LevelButton and blocks further opens once a panel is shown.
 */
using UnityEngine;
using System.Collections;

public class LevelButton : MonoBehaviour {

	public GameObject levelSelect, Ship;
	public GameObject[] toggleObjects;
	public BoxCollider parent;
	/// <summary>
	/// Because this is static, once any panel is open, OnClick on every LevelButton does nothing
	/// until pressed is cleared again, as QuickCheck does.
	/// </summary>
	public static bool pressed;
	private AnimatedColor shipTint;
	public ExitButton exit;
	public Collider col;
	public Animator anim;
	public bool dontShowShip;

	void Start () {
		Invoke("QuickCheck", 0.05f);
	}

	void QuickCheck () {
		// Hiding the panel and clearing pressed here resets the shared state each time a
		// LevelButton starts, so the collider is re-enabled.
		levelSelect.SetActive(false);
		pressed = false;

		if(levelSelect.activeInHierarchy == false && pressed == false) {
			col.enabled = true;
		}

		if(levelSelect.activeInHierarchy == true && pressed == true) {
			col.enabled = false;
		}

		if(levelSelect.activeInHierarchy == true && dontShowShip == false) {
			StartCoroutine("ShowShip");
		}
	}

	public void OnClick () {
		// The && short-circuits, so CinematicCheck, which writes PlayerPrefs, runs only when no
		// panel is open. A true result plays the story instead of opening the panel, and the next
		// click opens it.
		if(pressed == false && CinematicCheck() == false) {
			MenuSound.instance.ButtonClick();
			StartCoroutine("RunIt");
			HomeButton.HomeButtonPressed = false;
		}
	}

	IEnumerator RunIt() {
		if(pressed == false) {
			foreach(GameObject item in toggleObjects) {
				item.SetActive(false);
			}

			parent.enabled = false;
			col.enabled = false;
			levelSelect.SetActive(true);
			anim.SetTrigger("Appear");
			yield return new WaitForEndOfFrame();
			pressed = true;

			if(dontShowShip == false) {
				StartCoroutine("ShowShip");
			} else {
				ShopManager.instance.UpdateComicTracker();
			}
		}
	}

	/// <summary>
	/// Opens the panel at once, without the Appear trigger, the frame wait or the comic tracker
	/// update that RunIt does.
	/// </summary>
	public void ShowPanel () {
		foreach(GameObject item in toggleObjects) {
			item.SetActive(false);
		}
		parent.enabled = false;
		col.enabled = false;
		levelSelect.SetActive(true);
		pressed = true;

		if(dontShowShip == false) {
			StartCoroutine("ShowShip");
		}
	}

	IEnumerator ShowShip () {
		shipTint = Ship.GetComponent<AnimatedColor>();
		Color color = shipTint.color;
		color.a = 0;
		shipTint.color = color;
		Ship.SetActive(true);

		// Alpha climbs by 4 per second, so the fade takes about 0.25 s. At 60 fps each frame adds
		// about 0.067, reaching 1 after 15 frames.
		while(color.a < 1) {
			color.a += (Time.deltaTime) * 4;
			shipTint.color = color;
			yield return null;
		}
	}
	
	IEnumerator HideShip () {
		if((dontShowShip == false && shipTint != null)) {
			Color color = shipTint.color;
			color.a = 1;
			shipTint.color = color;
			
			while(color.a > 0) {
				color.a -= (Time.deltaTime) * 4;
				shipTint.color = color;
				yield return null;
			}
			
			Ship.SetActive(false);
		}
	}

	/// <summary>
	/// Each world's scene plays once, keyed in PlayerPrefs; worlds after the first also need
	/// levelsUnlocked at 13, 25, 37, 49 or 61. Other world numbers never play a scene.
	/// </summary>
	bool CinematicCheck () {
		switch(LevelManager.instance.world) {
			case 1:
				if(PlayerPrefs.HasKey("suburb1") == false) {
					StoryManager.instance.StartStory("suburb1");
					// Saving the key before returning true means the scene plays only once; after
					// that, a click on this world opens the panel.
					PlayerPrefs.SetInt("suburb1", 1);
					return true;
				}
				break;
			case 2:
				if(PlayerPrefs.HasKey("tropica1") == false && PlayerPrefs.GetInt("levelsUnlocked") >= 13) {
					StoryManager.instance.StartStory("tropica1");
					PlayerPrefs.SetInt("tropica1", 1);
					ShopManager.instance.ActivateBird();
					return true;
				}
				break;
			case 3:
				if(PlayerPrefs.HasKey("bigcity1") == false && PlayerPrefs.GetInt("levelsUnlocked") >= 25) {
					StoryManager.instance.StartStory("bigcity1");
					PlayerPrefs.SetInt("bigcity1", 1);
					ShopManager.instance.ActivateCat();
					return true;
				}
				break;
			case 4:
				if(PlayerPrefs.HasKey("skyrose1") == false && PlayerPrefs.GetInt("levelsUnlocked") >= 37) {
					StoryManager.instance.StartStory("skyrose1");
					PlayerPrefs.SetInt("skyrose1", 1);
					return true;
				}
				break;
			case 5:
				if(PlayerPrefs.HasKey("winter1") == false && PlayerPrefs.GetInt("levelsUnlocked") >= 49) {
					StoryManager.instance.StartStory("winter1");
					PlayerPrefs.SetInt("winter1", 1);
					return true;
				}
				break;
			case 6:
				if(PlayerPrefs.HasKey("dream1") == false && PlayerPrefs.GetInt("levelsUnlocked") >= 61) {
					StoryManager.instance.StartStory("dream1");
					PlayerPrefs.SetInt("dream1", 1);
					return true;
				}
				break;
		}
		return false;
	}
}

/*
 * Runs a paged credits screen. Start subscribes CheckerUpdate to the centering component and turns
 * on one of two layout cells based on screen aspect. Each time a different page is centered, its
 * toggle is selected, a sound plays, the arrow buttons update and the heading changes. SiftLeft
 * and SiftRight step between pages, and LoadMenu plays a wave-out animation before switching
 * scenes.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : MonoBehaviour {

	public UICenterOnChild center;
	public UIToggle[] togs;
	public Animator wave;

	public Transform[] panel;
	public Collider left_collider;
	public UIButton left_button;
	public Collider right_collider;
	public UIButton right_button;

	public GameObject cell1610;
	public GameObject cell43;

	public UILabel creditsText;

	GameObject lastObject;



	void Start () {
		center.onCenter += CheckerUpdate;
		
		// Resolution Check
		ResolutionCheck ();
	}
	
	void ResolutionCheck () {
		Camera cam = Camera.main;
		
		// The aspect is rounded to two decimals with invariant culture, so a width-to-height ratio
		// of 768/1024 matches "0.75". Every other ratio falls back to cell1610.
		switch (cam.aspect.ToString ("0.00", System.Globalization.CultureInfo.InvariantCulture)) {
		case "0.75":
			cell43.SetActive (true);
			break;
		default:
			cell1610.SetActive (true);
			break;
		}
	}
	
	
	void CheckerUpdate (GameObject obj) {
		if (obj != lastObject) {
			// Page objects must be named with their integer index; that index selects both the
			// toggle and the panel.
			int page = int.Parse (obj.name);
			
			togs[page].value = true;
			
			lastObject = obj;
			
			if (SoundMaster.me) {
				SoundMaster.me.PlaySound (13);
			}
			
			
			if (page == 0) {
				left_collider.enabled = false;
				left_button.SetState (UIButtonColor.State.Disabled, true);
			} else {
				left_collider.enabled = true;
				left_button.SetState (UIButtonColor.State.Normal, true);
			}
			
			// The last page disables the right arrow and shows the other-games heading.
			if (page == panel.Length - 1) {
				right_collider.enabled = false;
				right_button.SetState (UIButtonColor.State.Disabled, true);
				creditsText.text = "Our Other Games!";
			} else {
				right_collider.enabled = true;
				right_button.SetState (UIButtonColor.State.Normal, true);
				creditsText.text = "CREDITS";
			}
		}
	}
	
	
	public void SiftLeft () {
		// When the centered page is already the first, the call does nothing.
		int page = int.Parse (center.centeredObject.name);
		
		if (page > 0) {
			center.CenterOn (panel[page-1]);
		}
	}
	
	public void SiftRight () {
		int page = int.Parse (center.centeredObject.name);
		
		if (page < panel.Length - 1) {
			center.CenterOn (panel[page+1]);
		}
	}
	
	public void LoadMenu () {
		StartCoroutine ("_LoadMenu");
	}

	IEnumerator _LoadMenu () {
		wave.SetTrigger ("waveOut");
		// This 0.4 s delay lets the wave-out animation play before the tagged objects are
		// destroyed and the menu scene loads.
		yield return new WaitForSeconds (0.4f);
		Destroy (GameObject.FindGameObjectWithTag("SoundMaster"));
		Destroy (GameObject.FindGameObjectWithTag("Stomt"));
		yield return new WaitForSeconds (0.15f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("_MainMenu");
	}
}

/*
 * Turns on a saved "Admin" flag after ten clicks on this object and shows the confirmation object
 * whenever that flag is set.
 */
using UnityEngine;

public class LogoHax : MonoBehaviour {

	private int counter;
	public GameObject hackConfirmed;

	// Use this for initialization
	void Start () {
		counter = 0;
		if (PlayerPrefs.HasKey ("Admin")) {
			hackConfirmed.SetActive(true);
		}
	}

	void OnMouseDown(){
		print ("CLICKING");
		counter++;
		// The HasKey check makes the sound and flag write happen only once, even though the
		// counter keeps rising past ten.
		if (counter >=10 && !PlayerPrefs.HasKey ("Admin")) {
			PlayerPrefs.SetInt("Admin", 1);
			SoundMaster.me.PlaySound(18);
			hackConfirmed.SetActive(true);
		}
	}

}

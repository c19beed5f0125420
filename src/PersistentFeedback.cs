/*
 * Keeps this component across scene loads and shows the tooltip until Pressed first stores the
 * Feedback key, which hides the tooltip on every later start.
 */
using UnityEngine;

public class PersistentFeedback : MonoBehaviour {

	public GameObject toolTip;
	bool used;
	
	void Start () {
		DontDestroyOnLoad(this);
		
		if(!PlayerPrefs.HasKey("Feedback")){
			toolTip.SetActive(true);
		}
	}
	
	
	public void Pressed () {

		if(!PlayerPrefs.HasKey("Feedback")){
			PlayerPrefs.SetInt("Feedback", 1);
			toolTip.SetActive(false);
		}
	}
}

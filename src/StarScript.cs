/*
 * Shows the three star thresholds from starReq. When SavingPlayerPrefs runs, it awards one star
 * for each threshold that SugarMaker's dispensed count reaches and keeps the best count per level
 * in PlayerPrefs.
 */
using UnityEngine;

public class StarScript : MonoBehaviour {

	public int[] starReq;
	public TMPro.TextMeshPro[] reqText;
	public int thisLevel;
	private int tempStars;

	void Start () {
		// The level number is the scene name after its first two characters, so a name such as
		// "xx12" gives 12; int.Parse throws if that rest is not a number.
		thisLevel = int.Parse(Application.loadedLevelName.Substring(2));
		reqText[0].text = starReq[0].ToString();
		reqText[1].text = starReq[1].ToString();
		reqText[2].text = starReq[2].ToString();
	}

	public void SavingPlayerPrefs() {
		if (SugarMaker.instance.publicDispense >= starReq [0]) {
			tempStars += 1;
		}
		if (SugarMaker.instance.publicDispense >= starReq [1]) {
			tempStars += 1;
		}
		if (SugarMaker.instance.publicDispense >= starReq [2]) {
			tempStars += 1;
		}
		if (tempStars > 0) {
			if(tempStars > PlayerPrefs.GetInt("level" + thisLevel.ToString())) {
				PlayerPrefs.SetInt ("level" + thisLevel.ToString (), tempStars);
			}
			PlayerPrefs.Save ();
		}
	}
}

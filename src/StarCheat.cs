/*
 * On click, sets SugarMaker's total dispense to 30, 80 or 120 according to type and ends the
 * level. It plays a random sound from 12 to 14, plays the win ending, and switches to menu music
 * after 2 s; other types do nothing.
 */
using UnityEngine;

public class StarCheat : MonoBehaviour {

	public string type;
	public SugarMaker sugarMakerScript;

	public void OnMouseDown() {
		if (type == "b1") {
			print ("working");
			sugarMakerScript.SetTotalDispense (30);
			gameEnd ();
		} else if (type == "b2") {
			sugarMakerScript.SetTotalDispense (80);
			gameEnd ();
		} else if (type == "b3") {
			sugarMakerScript.SetTotalDispense (120);
			gameEnd ();
		}
	}

	private void gameEnd() {
		if(SoundMaster.me)
			SoundMaster.me.PlaySound(Random.Range(12,15));
		WinPanel.instance.PlayEnding();
		Invoke("MenuMusic", 2f);

	}
	private void MenuMusic() {
		if (SoundMaster.me)
			SoundMaster.me.BackToMenu();
	}
}

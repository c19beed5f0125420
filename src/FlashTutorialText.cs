/*
 * Blinks tutorial text yellow and white every 0.3 seconds from Start; on level 3 it drives a
 * legacy UI Text, on every other level a TextMeshPro component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FlashTutorialText : MonoBehaviour {

	void Start () {
        StartCoroutine("Flash");
    }

    IEnumerator Flash()
    {
		// The level read from WinPanel decides which text component this object must carry,
		// because the matching GetComponent result is used without a null check.
		if (WinPanel.instance.level != 3) {
			TextMeshPro myText = GetComponent<TextMeshPro> ();
			while (gameObject.activeSelf) {
				myText.color = Color.yellow;
				yield return new WaitForSeconds (.3f);
				myText.color = Color.white;
				yield return new WaitForSeconds (.3f);
			}
		}
		else
		{
			Text myText = GetComponent<Text> ();
			while (gameObject.activeSelf) {
				myText.color = Color.yellow;
				yield return new WaitForSeconds (.3f);
				myText.color = Color.white;
				yield return new WaitForSeconds (.3f);
			}
		}
    }
}

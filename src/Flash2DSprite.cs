/*
 * Makes the UI2DSprite on this object blink green and white, 0.7 seconds each, for as long as the
 * object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flash2DSprite : MonoBehaviour {
	// Use this for initialization

	void OnEnable () {
        StartCoroutine(Flash());
	}

    IEnumerator Flash()
    {
        UI2DSprite spr = GetComponent<UI2DSprite>();
        // The active check runs once per full cycle, so one blink period is 1.4 seconds.
        while (gameObject.activeSelf)
        {
            spr.color = Color.green;
            yield return new WaitForSeconds(.7f);
            spr.color = Color.white;
            yield return new WaitForSeconds(.7f);
        }
    }
}

/*
 * Requests a 60 frames-per-second target once, when the object starts.
 */
using UnityEngine;

public class TargetFrameRate : MonoBehaviour {

	void Start () {
        Application.targetFrameRate = 60;
	}
}

/*
 * Spins the object by -45 degrees about Z every 0.1 seconds while it stays active, giving a
 * stepped loading-icon motion.
 */
using UnityEngine;
using System.Collections;

public class LoaderRotate : MonoBehaviour {
	
	void Start () {
		StartCoroutine ("Rotate");
	}
	
	IEnumerator Rotate(){
		while (gameObject.activeSelf) {
			yield return new WaitForSeconds(0.1f);
			transform.Rotate (new Vector3 (0, 0, -45));
		}
	}
}

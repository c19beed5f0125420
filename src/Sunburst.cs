/*
 * Spins its object about the z axis at ten degrees per second while active, restarting on each
 * enable.
 */
using UnityEngine;
using System.Collections;

public class Sunburst : MonoBehaviour {

	void OnEnable()
	{
		StartCoroutine("RotateSunburst");
	}

	IEnumerator RotateSunburst()
	{
		while(gameObject.activeSelf)
		{
			transform.Rotate(new Vector3(0,0,10 * Time.deltaTime));
			yield return null;
		}
	}
}

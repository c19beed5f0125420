/*
 * After 0.1 s, reads the camera's aspect rounded to two decimals with invariant formatting; only a
 * 0.75 aspect changes anything, setting orthographicSize to 1.16.
 */
using UnityEngine;


public class ResolutionCheck : MonoBehaviour {

	void Start () {
		Invoke("Check",0.1f);
	}
	
	void Check () {
		
		
		Camera camera = GetComponent<Camera>();
		
		switch (camera.aspect.ToString("F2", System.Globalization.CultureInfo.InvariantCulture))
		{
		case "0.75":
			camera.orthographicSize = 1.16f;
			break;
			
		case "0.67":
			break;
			
		case "0.56":
			break;
			
		case "0.63":
			break;
			
		default:
			break;
		}
	}
}

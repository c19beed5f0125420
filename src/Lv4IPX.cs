using UnityEngine;

public class Lv4IPX : MonoBehaviour {

	public Transform dispenser;
	public Transform tut;

	// Use this for initialization
	void Start () {	
		// On notched screens, both objects move 3 units up along their local y.
		if(MainMenuManager.IPX){
			dispenser.Translate(new Vector3(0,3,0));
			tut.Translate(new Vector3(0,3,0));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

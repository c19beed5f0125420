/*
 * Moves any 2D collider that enters this trigger to a fixed height, keeping its x and z; both that
 * height and a one-unit downward shift of the trigger depend on MainMenuManager.IPX.
 */
using UnityEngine;

public class BottomPitTeleport : MonoBehaviour
{
    float topY;

	// Use this for initialization
	void Start ()
    {
        topY = MainMenuManager.IPX ? 28.3f : 21.0f;
        if (MainMenuManager.IPX)
            transform.Translate(new Vector3(0, -1, 0));	
	}
	
    void OnTriggerEnter2D(Collider2D other)
    {
        Vector3 pos = other.transform.position;
        pos.y = topY;
        other.transform.position = pos;
    }
}

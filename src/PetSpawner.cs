/*
 * Replaces this placeholder with a pet on Start: it takes its kind's next name from PetManager,
 * spawns that Resources/Pets prefab in its own place, parent and scale, gives the Cup its kind and
 * number, then deactivates itself.
 */
using UnityEngine;

public class PetSpawner : MonoBehaviour {

	public enum type {Dog, Bird, Cat};
	public type pet;

	void Start () {
		SpawnPet();
	}
	
	void SpawnPet()
	{
		string assetString = string.Empty;
		switch(pet)
		{
		case type.Dog : assetString = PetManager.instance.GetDog();
			break;
		case type.Bird: assetString = PetManager.instance.GetBird();
			break;
		case type.Cat : assetString = PetManager.instance.GetCat();
			break;
		default : assetString = PetManager.instance.GetDog();
			break;
		}

		GameObject prefab = Resources.Load("Pets/" + assetString) as GameObject;
		GameObject go = Instantiate(prefab, transform.position, transform.rotation);
		go.transform.parent = gameObject.transform.parent;
		go.transform.localScale = gameObject.transform.localScale;


		// Bird names have a five-character prefix and the others four, so "bird_03" parses to 3
		// and "cat_12" to 12.
		int startIndex = (pet == type.Bird) ? 5 : 4;
		int nameInt = int.Parse( assetString.Substring(startIndex));

		go.GetComponent<Cup>().SetID((int)pet, nameInt);


		gameObject.SetActive(false);
	}
}

using UnityEngine;
using System.Collections;

public class SpriteSlider : MonoBehaviour {

	public Transform[] sprites;
	public Transform[] startPosition;

	void Start () {
	}

	void Update () {
		// A new coroutine starts every frame, so several walks over the sprites overlap at once.
		StartCoroutine("startIt");

		if(sprites[2].transform.position.x >= 19) {
			sprites[2].transform.position = startPosition[2].transform.position;
		}
	}

	IEnumerator startIt () {
		// Random.Range with ints excludes the upper bound, so startIndex is 0 or 1 and only the first two
		// start positions are used.
		int startIndex = Random.Range(0,2);

		for(int i = 0; i < sprites.Length; i++) {
			if(sprites[i].transform.position.x >= 19) {
				sprites[i].transform.position = startPosition[startIndex].transform.position;
			}
			yield return new WaitForEndOfFrame();
		}
	}
}

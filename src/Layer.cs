/*
 * On Start, sets this object's Renderer sorting layer from the layerType string; an unmatched
 * string leaves the renderer unchanged, and only UI, Font and Default also set sortingOrder.
 */
using UnityEngine;

public class Layer : MonoBehaviour {

	public string layerType;
	public int order;
	private Renderer rend;

	void Start () {
		rend = GetComponent<Renderer>();

		if(layerType == "Background") {
			rend.sortingLayerName = "Background";
		}

		if(layerType == "Foreground") {
			rend.sortingLayerName = "Foreground";
		}

		if(layerType == "UI") {
			rend.sortingLayerName = "UI";
			rend.sortingOrder = order;
		}

		if(layerType == "Font") {
			// Font and Default select the layer by numeric ID rather than by name.
			rend.sortingLayerID = 13;
			rend.sortingOrder = 10;
		}

		if(layerType == "Default") {
			rend.sortingLayerID = 0;
			rend.sortingOrder = -13;
		}
	}
}

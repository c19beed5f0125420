using UnityEngine;

//--------------------------------
// The Item Equipping script as a standalone script that can be made to auto-generate itself with random items when started.
//--------------------------------

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

    void Start() {
		if (itemIDs != null && itemIDs.Length > 0) {
			InvEquipment eq = GetComponent<InvEquipment>();
			if (!eq) eq = gameObject.AddComponent<InvEquipment>();

			int q = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i) {
				int id = itemIDs[i];

				InvBaseItem bi = InvDatabase.FindByID(id);

				// Unknown IDs are logged and skipped.
				if (bi != null) {
					InvGameItem item = new InvGameItem(id, bi);
					// Integer Random.Range excludes the upper bound, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality) Random.Range(0, q);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				} else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// The component removes itself even if nothing was equipped.
		Destroy(this);
	}
}

/*
 * Clicking this object equips a randomly chosen item from the first database's item list onto the
 * assigned equipment, with a random quality and a random level drawn from that item's own level
 * range. Nothing happens without equipment or when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------
// Simple on-click listener that puts on a random item from the first item database.
//--------------------------------

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int q = 12;
		// Random.Range with int arguments excludes the upper bound, so the index always falls
		// inside the list, e.g. 0 to 4 for five items.
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];
		InvGameItem item = new InvGameItem(index, bi);
		// Quality is an integer from 0 to 11, cast to the enum.
		item.quality = (InvGameItem.Quality)Random.Range(0, q);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}

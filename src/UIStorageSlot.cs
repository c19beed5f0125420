/*
 * Binds an item slot to one numbered slot of a storage container.
 */
using UnityEngine;

//--------------------------------
// UI setup for inventory/chest storage slots
//--------------------------------

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
    public UIItemStorage storage;
    public int slot;

    protected override InvGameItem observedItem
    {
        get { return (storage != null) ? storage.GetItem(slot) : null; }
    }

    /// <summary>
    /// Without storage the offered item comes straight back, so the swap has no effect.
    /// </summary>
    protected override InvGameItem Replace(InvGameItem item)
    {
        return (storage != null) ? storage.Replace(slot, item) : item;
    }
}

/*
 * Binds an item slot to one slot of an equipment component.
 */
using UnityEngine;

//--------------------------------
// UI set up for equipped weapon slots
//--------------------------------

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
    {
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    /// <summary>
    /// Without equipment the offered item comes straight back, so the swap has no effect.
    /// </summary>
    protected override InvGameItem Replace(InvGameItem item)
    {
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}

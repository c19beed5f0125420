// Stand-in for NGUI's item examples (InvBaseItem, InvGameItem, InvDatabase, InvEquipment,
// UIItemStorage, UIItemSlot): they store, find and swap items for real, in their smallest form.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }
    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel = 1, maxItemLevel = 50;
    public GameObject attachment;
}

public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
    readonly int id;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    public InvBaseItem baseItem { get; private set; }
    public int baseItemID { get { return id; } }
    public string name { get { return baseItem != null ? quality + " " + baseItem.name : null; } }
    public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }
}

/// <summary>A list of base items; every database in the scene registers itself in list.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> all = new List<InvDatabase>();
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get
        {
            all.RemoveAll(d => d == null);
            if (all.Count == 0)
                foreach (GameObject go in Engine.Objects())
                    foreach (InvDatabase d in go.GetComponents<InvDatabase>()) all.Add(d);
            return all.ToArray();
        }
    }

    void OnEnable() { if (!all.Contains(this)) all.Add(this); }
    void OnDisable() { all.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
            foreach (InvBaseItem item in db.items)
                if (item.id16 == id) return item;
        return null;
    }
}

/// <summary>What a character wears: one item per slot; the item's attachment goes on the slot's attachment point.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return null;
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
        InvGameItem previous = GetItem(slot);
        if (item == null) equipped.Remove(slot);
        else equipped[slot] = item;
        // The attachment points are the game's own InvAttachmentPoint scripts, found by their slot field.
        foreach (MonoBehaviour point in GetComponentsInChildren<MonoBehaviour>())
        {
            System.Reflection.FieldInfo f = point.GetType().GetField("slot");
            if (point.GetType().Name == "InvAttachmentPoint" && slot.Equals(f.GetValue(point)))
                point.GetType().GetMethod("Attach").Invoke(point, new object[] { item != null ? item.baseItem.attachment : null });
        }
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return equipped.TryGetValue(slot, out item) ? item : null;
    }
}

/// <summary>A chest: a fixed number of item places.</summary>
public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    readonly Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();

    public InvGameItem GetItem(int slot)
    {
        InvGameItem item;
        return items.TryGetValue(slot, out item) ? item : null;
    }

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount) return item;
        InvGameItem previous = GetItem(slot);
        if (item == null) items.Remove(slot);
        else items[slot] = item;
        return previous;
    }
}

/// <summary>A slot on screen: a click swaps the item in hand with the slot's item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;
    static InvGameItem inHand;
    public static InvGameItem draggedItem { get { return inHand; } set { inHand = value; } }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        inHand = Replace(inHand);
        if (label != null) label.text = observedItem != null ? observedItem.name : "";
    }
}

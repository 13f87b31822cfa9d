// Stand-in for the inventory classes of NGUI's examples that EquipItems, EquipRandomItem and UIEquipmentSlot call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item as the database describes it.</summary>
[System.Serializable]
public class InvBaseItem
{
    /// <summary>Where an item is worn (the stand-in's own names).</summary>
    public enum Slot { None, Head, Body, Hands, Feet, Weapon, Shield }

    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

/// <summary>One item a player owns: a database item with its own quality and level.</summary>
public class InvGameItem
{
    /// <summary>Qualities 0 to 11 (the callers draw them as numbers).</summary>
    public enum Quality { Lowest = 0, Highest = 11 }

    public Quality quality;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        baseItemID = id;
        this.baseItem = baseItem;
    }

    public int baseItemID { get; private set; }
    public InvBaseItem baseItem { get; private set; }
}

/// <summary>The items a character wears, one a slot.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return mItems.TryGetValue(slot, out item) ? item : null;
    }

    /// <summary>
    /// Puts the item (null empties the slot) into the slot and returns what was there. An item made for another
    /// slot does not fit: it is returned and the slot keeps its item.
    /// </summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
        InvGameItem previous = GetItem(slot);
        if (item == null) mItems.Remove(slot);
        else mItems[slot] = item;
        return previous;
    }

    /// <summary>Wears the item in its own slot and returns what was there.</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }
}

/// <summary>A list of items; every enabled database can be searched by item id.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> sDatabases = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list { get { return sDatabases.ToArray(); } }

    void OnEnable() { sDatabases.Add(this); }
    void OnDisable() { sDatabases.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase database in sDatabases)
        {
            foreach (InvBaseItem item in database.items)
            {
                if (item != null && item.id == id) return item;
            }
        }
        return null;
    }
}

/// <summary>
/// A slot showing one item. A click swaps the slot's item with the one the pointer carries, so a first click
/// takes the item up and a click on another slot puts it there.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
    static InvGameItem sCarried;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (sCarried == null && observedItem == null) return;
        sCarried = Replace(sCarried);
    }
}

using UnityEngine;

/// <summary>
/// Custom item slot implementation connected to an InvEquipment component.
/// Shows what the player is currently wearing.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
    {
        // With no equipment assigned, the slot shows nothing.
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        // With no equipment assigned, the given item is returned unchanged to the caller.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}

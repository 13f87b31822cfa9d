/*
 * On click, picks a random entry from the first item database's list, gives it a random quality
 * and a level inside that item's own range, and equips it through the assigned equipment
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Example script that will randomly equip a single random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick ()
    {
        if (equipment == null) return;

        List<InvBaseItem> list = InvDatabase.list[0].items;
        if (list.Count == 0) return;

        int maxQuality = 12;
        // The random list index is also passed as the item ID when the InvGameItem is built.
        int id = Random.Range(0, list.Count);
        InvBaseItem baseItem = list[id];

        InvGameItem item = new InvGameItem(id, baseItem);
        item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
        item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
        equipment.Equip(item);
    }
}

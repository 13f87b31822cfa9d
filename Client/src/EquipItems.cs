using UnityEngine;

/// <summary>
/// This script is attached to the player and defines what items the character is initially equipped with.
/// In a complete game such information would probably be read from the player's save profile.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    /// <summary>
    /// Runs once: it equips the listed items, then the component removes itself even when the list
    /// is empty.
    /// </summary>
    void Start ()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment equipment = GetComponent<InvEquipment>();
            // Adds an InvEquipment if the object has none, so Equip always has a target.
            if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes the upper bound, so quality is 0 to 11.
			int maxQuality = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];
                InvBaseItem baseItem = InvDatabase.FindByID(id);

                if (baseItem != null)
                {
                    InvGameItem item = new InvGameItem(id, baseItem);
                    item.quality = (InvGameItem.Quality) Random.Range(0, maxQuality);
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
                    equipment.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }

		// This script is only used for demonstration purposes.
        // In a full game you would not want to use this script.
        Destroy(this);
    }
}

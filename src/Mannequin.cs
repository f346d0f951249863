using UnityEngine;

/// <summary>
/// A copy of the player model that shows a shop item's skin.
/// </summary>
public class Mannequin : MonoBehaviour
{
    public CustomizeAbillity mainCustomize;

    public static void CreateMannequin(ShopItem item)
    {
        if (item.mannequin)
        {
            Destroy(item.mannequin.gameObject);
        }

        item.mannequin = Instantiate(GamePrefabs.Instance.mannequin.gameObject, item.transform).GetComponent<Mannequin>();
    }
}

/*
 * Links a shop entry to the mannequin that Mannequin.CreateMannequin replaces.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public Mannequin mannequin;
}

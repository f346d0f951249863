/*
 * Tracks the objects inside the trigger without duplicates: a repeated enter is ignored, and one
 * exit removes the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the objects that are inside the trigger.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<GameObject> collidedObjects = new List<GameObject>();

    private void OnTriggerEnter(Collider other)
    {
        if (!collidedObjects.Contains(other.gameObject))
        {
            collidedObjects.Add(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        collidedObjects.Remove(other.gameObject);
    }
}

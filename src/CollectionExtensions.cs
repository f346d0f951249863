/*
 * Picks a random item; an empty list throws, because index 0 is out of range.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CollectionExtensions
{
    public static T RandomItem<T>(this IList<T> items)
    {
        return items[Random.Range(0, items.Count)];
    }
}

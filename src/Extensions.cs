/*
 * Random-pick helpers for lists and arrays built on UnityEngine.Random.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class Extensions
{
    public static T PickRandomAndRemove<T>(this List<T> list)
    {
        var obj = list[Random.Range(0, list.Count)];
        // An empty list throws at the indexer above; with duplicates, Remove deletes the first
        // equal element, not necessarily the picked one.
        list.Remove(obj);

        return obj;
    }

    public static T PickRandom_Array<T>(this T[] array) => array[Random.Range(0, array.Length)];
}

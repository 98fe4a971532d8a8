/*
 * Computes sprite sorting orders from world y so that lower rows draw in front of higher ones.
 * Each row gets a band of SORT_LAYER_MOD orders, and a small delta is added within it.
 */
using UnityEngine;

public class SortingLayersHelper
{
    private static readonly int SORT_LAYER_MOD = 20;

    public static readonly int INTERACTABLE_PRIORITY = 1;
    public static readonly int ENTITY_PRIORITY = 2;
    public static readonly int LEVEL_CHANGE_PRIORITY = 1;
    public static readonly int PLAYER_PRIORITY = 6;

    public static int GetSortOrder(Vector3 position)
    {
        // The cast truncates toward zero. For example, y = 3.7 gives 5000 - 3 * 20 = 4940, and y =
        // -0.5 gives 5000.
        return 5000 - (int)position.y * SORT_LAYER_MOD;
    }

    public static void UpdateSortingLayers(GameObject go, Vector3 tilePosition, int delta)
    {

        // A delta outside [0, 20) is only logged and is still applied below.
        if (delta < 0 || (delta >= SORT_LAYER_MOD))
        {
            Debug.LogError("Delta = " + delta + ".CompareTo Should be [0-9]");
        }

        go.GetComponent<SpriteRenderer>().sortingOrder = GetSortOrder(tilePosition) + delta;

    }

    public static void UpdateSortingLayersInChieldren(GameObject go, Vector3 tilePosition, int delta = 0)
    {

        if (delta < 0 || (delta >= SORT_LAYER_MOD))
        {
            Debug.LogError("Delta = " + delta + ".CompareTo Should be [0-9]");
        }

        SpriteRenderer[] srs = go.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in srs)
        {
            // A child whose current order is below 10 keeps it as an extra offset; other orders
            // are discarded. For example, at tile y = 2 with delta 0, a child at 3 becomes 4963,
            // while a child already at 4963 becomes 4960.
            sr.sortingOrder = GetSortOrder(tilePosition) + delta + (sr.sortingOrder < 10 ? sr.sortingOrder : 0);
        }
    }
}

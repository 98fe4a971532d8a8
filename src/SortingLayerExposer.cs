/*
 * On Awake, applies the inspector-set sorting layer and order to this object's Renderer. When
 * orderIsOffsetOfTileLayer is set, SortingOrder is added to the row-based order
 * SortingLayersHelper gives for the current position.
 */
using System;
using UnityEngine;

public class SortingLayerExposer : MonoBehaviour
{

    public String SortingLayerName = "Default";
	public int SortingOrder;
    public bool orderIsOffsetOfTileLayer = false;

    // Use this for initialization
    void Awake()
    {

        gameObject.GetComponent<Renderer>().sortingLayerName = SortingLayerName;

        if (orderIsOffsetOfTileLayer)
        {
            gameObject.GetComponent<Renderer>().sortingOrder = SortingLayersHelper.GetSortOrder(gameObject.transform.position) + SortingOrder;
        }
        else
        {
            gameObject.GetComponent<Renderer>().sortingOrder = SortingOrder;
        }
    }
}

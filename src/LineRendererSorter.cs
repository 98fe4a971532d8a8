/*
 * Applies the inspector's sorting layer name to this object's LineRenderer on Start, editor
 * included.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRendererSorter : MonoBehaviour
{
    public string sortingLayer;

    // Use this for initialization
    void Start()
    {
        GetComponent<LineRenderer>().sortingLayerName = sortingLayer;
    }
}

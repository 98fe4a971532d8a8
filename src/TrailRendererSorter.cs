/*
 * Copies the configured sorting layer onto the TrailRenderer, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrailRendererSorter : MonoBehaviour {

    public string sortingLayer;

	void Start () {
        GetComponent<TrailRenderer>().sortingLayerName = sortingLayer;		
	}
}

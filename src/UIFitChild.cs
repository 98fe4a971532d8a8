using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIFitChild : MonoBehaviour {
    private RectTransform chieldTransform;
    private bool adaptedToText = false;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}

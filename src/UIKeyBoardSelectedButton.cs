using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Marker shown over the keyboard-selected element; its image is toggled to hide or show the
/// highlight.
/// </summary>
public class UIKeyBoardSelectedButton : MonoBehaviour {
    public Image image;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}

/*
 * On Start, multiplies the Text's integer font size by 10 and divides its scale by 10, keeping the
 * same on-screen size. For example, size 14 at scale 1 becomes 140 at 0.1. Overflow is enabled so
 * the larger font is not wrapped or clipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSharperer : MonoBehaviour {

    private const int ScaleValue = 10;
    private Text _text;

	// Use this for initialization
	void Start ()
    {
        _text = this.gameObject.GetComponent<Text>();
        _text.fontSize = _text.fontSize * ScaleValue;
        _text.transform.localScale = _text.transform.localScale / ScaleValue;

        _text.horizontalOverflow = HorizontalWrapMode.Overflow;
        _text.verticalOverflow = VerticalWrapMode.Overflow;

    }
}

/*
 * Pins a scrollbar's handle size to a configured value, setting it at start and again every frame
 * so changes made elsewhere are overwritten.
 */
using UnityEngine;
using UnityEngine.UI;

public class FixedScrollBar : MonoBehaviour
{
    public Scrollbar scrollBar;
    public float scrollBarSize;

    private void Start()
    {
        scrollBar.size = scrollBarSize;
    }

    private void Update()
    {
        scrollBar.size = scrollBarSize;
    }
}

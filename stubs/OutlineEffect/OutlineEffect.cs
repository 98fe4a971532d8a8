// Stand-in for the outline asset's OutlineEffect: the camera image effect that draws the Outlines; the drawing itself is not rebuilt.
using UnityEngine;

public class OutlineEffect : MonoBehaviour
{
}

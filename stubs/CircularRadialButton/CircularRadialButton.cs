// Stand-in for the CircularRadialButton asset: Toggle opens or closes a round menu, laying its options out on a circle and showing or hiding them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CircularRadialButton : MonoBehaviour
{
    public List<RectTransform> Options = new List<RectTransform>();
    public float MaxAngleDistanceBetweenOptions = 45f;
    public float Radius = 100f;

    private bool open;

    /// <summary>
    /// Options go clockwise from the top, MaxAngleDistanceBetweenOptions degrees apart.
    /// </summary>
    public void Toggle()
    {
        open = !open;
        for (int i = 0; i < Options.Count; i++)
        {
            if (open)
            {
                float angle = (90f - i * MaxAngleDistanceBetweenOptions) * MathF.PI / 180f;
                Options[i].localPosition = new Vector3(MathF.Cos(angle) * Radius, MathF.Sin(angle) * Radius, 0f);
            }
            Options[i].gameObject.SetActive(open);
        }
    }
}

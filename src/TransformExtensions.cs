using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// The transform of a UI object is a RectTransform.
    /// </summary>
    public static RectTransform AsRecTransform(this Transform transform)
    {
        return transform as RectTransform;
    }
}

/*
 * Draggable craftable object that also provides an icon sprite.
 */
using UnityEngine;

public interface ICraftable : IDraggable
{
    Sprite GetIcon();
}

/*
 * Selectable UI element that handles cancel events. It adds a sprite, a color and a trigger for
 * the disabled highlighted state, per-direction auto-navigation flags, and a cancel event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper
{
    public interface ICustomSelectable : ICancelHandler, IEventSystemHandler
    {
        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }
        /// <summary>
        /// One flag per direction, up, down, left and right, for automatic navigation.
        /// </summary>
        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        event UnityAction CancelEvent;
    }
}

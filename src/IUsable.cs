/*
 * Usable, draggable action with a tooltip. It provides an icon, runs its action with a UI
 * callback, has targeting and cancel hooks, and keeps a cooldown, a mapped id and a flag for
 * worldmap use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IUsable : IDraggable, IHasTooltip
{
    Sprite GetIcon();

    bool DoActionWithUICallback(Action UIActionButtonCallBack);

    void TargetingCallBack();
    void ActionCanceled();

    int GetCurrentCooldown();
    void SetCurrentCooldown(int cooldown);

    /// <summary>
    /// Records which action bar slot indices hold this usable; the getter returns them as a set.
    /// </summary>
    void AddActionBarSlotUsed(int i);
    void RemoveActionBarSlotUsed(int i);
    HashSet<int> GetActionBarSlotsUsed();

    bool IsUsableInWorldmap();

    int GetUsableMappedId();
    void SetUsableMappedId(int mappedId);
}

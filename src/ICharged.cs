/*
 * Exposes charge state for display: a color, a fill amount, whether any charges remain, and a
 * translated message.
 */
using UnityEngine;

public interface ICharged
{
    Color GetChargeColor();
    float GetFillAmount();
    bool HasChargesLeft();
    string GetNoMoreLeftI18N();
}

/*
 * Plays a special effect, either with a sound flag alone or also with a callback on destroy, and
 * exposes its id and duration.
 */
using System;
using UnityEngine;

public interface ISpecialEffect
{
    void PlayEffect(bool ignoreSound);

    void PlayEffect(Action<GameObject> onDestroyAction, bool ignoreSound);

    BaseSpecialEffect.Id GetId();

    float FXDuration();
}

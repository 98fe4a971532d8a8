/*
 * Defines a leap attack variant with cooldown 8 and talent level 100 that reaches up to two tiles
 * away.
 */
using UnityEngine;

public class InsectoidLeapAttackI : AbstractLeapAttack {
    private static readonly int TALENT_LVL = 100;
    private static readonly int COOLDOWN = 8;

    public InsectoidLeapAttackI(ActionType actionType) : base("LeapAttackI", "UI/Talents/leap_attack_I", actionType, TALENT_LVL, COOLDOWN) {
        targetMaxDistance = 2;
    }

}

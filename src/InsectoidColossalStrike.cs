/*
 * Defines two colossal strike variants, at talent levels 100 and 101, that differ only in damage
 * multiplier: 1.3 or 1.6.
 */
using UnityEngine;

public class InsectoidColossalStrikeI : AbstractColossalStrike {

    private static readonly int TALENT_LVL = 100;

    public InsectoidColossalStrikeI(ActionType actionType) : base(null, null, actionType, TALENT_LVL) {
        DAMAGE_MULT = 1.3f;
    }

}

public class InsectoidColossalStrikeII : AbstractColossalStrike {
    private static readonly int TALENT_LVL = 101;

    public InsectoidColossalStrikeII(ActionType actionType) : base(null, null, actionType, TALENT_LVL) {
        DAMAGE_MULT = 1.6f;
    }

}

/*
 * Decides how the active challenge dungeon changes the damage a target takes.
 * IsIncreasedDamageTypeActive compares activeDungeon's type with a given type.
 * GetDamageRecievedModifier recomputes a hit's damage for the "No…Damage" variants using the
 * player builder's resistance modifiers, and returns 0 in every other case.
 */
using System.Collections.Generic;

public class GameChallengeModifier {
	public const string PREFIX_DUNGEON_CHALLENGE_REWARD_ITEM_ID = "dungeon_challenge_reward_";
	public List<LevelChallengeModifier> dungeonVariations;
	public Dictionary<ChallengeModifierType, int> typeToDamageAmount;

	public List<CharacterCharacteristic> buffs;
	public LevelChallengeModifier activeDungeon;

	public bool IsIncreasedDamageTypeActive(ChallengeModifierType type) {
		return activeDungeon != null && activeDungeon.type == type;
	}

	/// <summary>
	/// Player variants apply only when target is a Player, and AgainstNonPlayer variants only when
	/// it is not. The selected damage part is scaled by the builder's resistance and rounded up,
	/// and the other part is added unchanged. Example: magicDmgTotal 10, modMagicResistance 0.25
	/// and physDmg 4 give ceil(2.5) + 4 = 7.
	/// </summary>
	public int GetDamageRecievedModifier(BaseHitPointManager target, DamageInfo damageInfo) {
		int damage = 0;

		if (GameManager.instance.challengeModifier.activeDungeon != null) {
			if (((ChallengeModifierType.NoMagicDamage == activeDungeon.type
				|| ChallengeModifierType.NoPhysicalDamage == activeDungeon.type)
				&& target is Player)
				|| (
					(ChallengeModifierType.NoMagicDamageAgainstNonPlayer == activeDungeon.type
					 || ChallengeModifierType.NoPhysicalDamageAgainstNonPlayer == activeDungeon.type)
					&& !(target is Player))) {
				var builder = GameManager.instance.playerBuilder;
				switch (activeDungeon.type) {
					case ChallengeModifierType.NoMagicDamage:
					case ChallengeModifierType.NoMagicDamageAgainstNonPlayer:
						return (int)UnityEngine.Mathf.Ceil(damageInfo.magicDmgTotal * builder.modMagicResistance) + damageInfo.physDmg;
					case ChallengeModifierType.NoPhysicalDamage:
					case ChallengeModifierType.NoPhysicalDamageAgainstNonPlayer:
						return damageInfo.magicDmgTotal + (int)UnityEngine.Mathf.Ceil(damageInfo.physDmg * builder.modPhysResistance);
				}
			}
		}

		return damage;
	}
}

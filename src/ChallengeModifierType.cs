/// <summary>
/// Lists four modifiers: no magic or no physical damage, overall or against non-players.
/// </summary>
public enum ChallengeModifierType {
	NoMagicDamage, NoPhysicalDamage, NoMagicDamageAgainstNonPlayer, NoPhysicalDamageAgainstNonPlayer
}

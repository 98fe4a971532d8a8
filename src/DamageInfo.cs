/// <summary>
/// Holds two integer damage totals, magic and physical, both starting at zero.
/// </summary>
public class DamageInfo {
	public int magicDmgTotal;
	public int physDmg;
}

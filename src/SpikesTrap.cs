/// <summary>
/// Spike trap that passes its level and damaging weapon straight to the base class.
/// </summary>
public class SpikesTrap : AbstractDoDamageAsWeapon {
  static readonly string I18N = "traps.spikes";

  public SpikesTrap(int talentLvl, Weapon damagingWeapon) : base(talentLvl, I18N, damagingWeapon) {
  }
}

using UnityEngine;

/// <summary>
/// Trap left by the black hole spell: each game tick it takes a share of the current hit points of
/// whoever stands on it, until its time to live runs out and it removes itself.
/// </summary>
public class BlackHole : Trap, ICallOnGameTick {
	public int ttl;
	public float hpRemovedOnTick;

	public void SetUpBlackHole(int ttl, float hpRemovedOnTick) {
		this.ttl = ttl;
		this.hpRemovedOnTick = hpRemovedOnTick;
		GameManager.instance.AddCallOnTick(this);
	}
	public void CallOnTick() {
		// Entities in the known set, such as the caster, are not drained.
		Entity e = location.entity;
		if (e != null && !WasDiscoveredBy(e)) {
			e.ReduceHitPoints(null, DamageType.Arcane, Mathf.CeilToInt(e.GetHitPoints() * hpRemovedOnTick), 0, false, true, WeaponType.DamageType.NOT_PHYSICAL);
		}
		ttl--;
		if (ttl <= 0) {
			GameManager.instance.RemoveCallOnTick(this);
			location.RemoveTrap();
		}
	}
	public override bool IsDiscoverable() {
		return false;
	}
	public override bool HasAdditionalPersistanceInformation() {
		return true;
	}
	public override void SetUpFromAdditionalPersistanceInformation(object additionalInfo) {
		JsonPesistanceInforamation persistance = additionalInfo as JsonPesistanceInforamation;
		SetUpBlackHole(persistance.ttl, persistance.hpRemovedOnTick);
	}
	public override object GetAdditionalPersistanceInformation() {
		return new JsonPesistanceInforamation { ttl = ttl, hpRemovedOnTick = hpRemovedOnTick };
	}
	public class JsonPesistanceInforamation {
		public int ttl;
		public float hpRemovedOnTick;
	}
}

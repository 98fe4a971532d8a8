/*
 * A delayed shadow-damage trap driven by game ticks rather than by being stepped on. SetUp
 * registers it with the GameManager's tick list. Each tick counts down the setup time, and then
 * for duration ticks the trap plays an effect and damages an unaware entity standing on the tile.
 * After that it unregisters and removes itself from the tile. Its four tuning fields are saved and
 * restored through the nested persistence class.
 */
using System.Collections;
using UnityEngine;

public class ShadowPillar : Trap, ICallOnGameTick {
	public static readonly string I18N_DESCRIBE = "describe.shadow.pilar";

	public int baseDame;
	public Dice[] diceDamage;
	public int shadowPillarSetupTime;
	public int duration;

	public ShadowPillar(){
	}

	public ShadowPillar SetSpecifics(int shadowPillarSetupTime, int duration, int baseDame, Dice[] diceDamge) {
		this.shadowPillarSetupTime = shadowPillarSetupTime;
		this.duration = duration;
		this.baseDame = baseDame;
		this.diceDamage = diceDamge;
		return this;
	}
	public override void SetUp(Tile location, bool isActive, System.Collections.Generic.HashSet<int> entityIdsThatKnowAboutTrap, Entity actor) {
		base.SetUp(location, isActive, entityIdsThatKnowAboutTrap, actor);
		GameManager.instance.AddCallOnTick(this);
	}
	public void CallOnTick() {
		// With setup 2 and duration 3, ticks 2, 3 and 4 hit and tick 4 removes the trap. A
		// starting duration of 0 removes it on the first eligible tick with no hit.
		shadowPillarSetupTime--;
		if (shadowPillarSetupTime <= 0) {
			if (duration > 0) {
				GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.SHADOW_PILLAR_HIT, location.transform.position);
				if (location.entity != null && !WasDiscoveredBy(location.entity)) {
					GameManager.instance.StartCoroutine(ProcessEntityInShadowPillar(location.entity));
				}
			}
			duration--;
			if (duration <= 0) {
				GameManager.instance.RemoveCallOnTick(this);
				location.RemoveTrap();
			}
		}
	}
	void OnTriggerEnter2D(Collider2D entityCollider) {
	}
	IEnumerator ProcessEntityInShadowPillar(Entity e) {
		// The entity's scheduling is locked while the 0.25 second delay runs and is only unlocked
		// after the damage has been applied.
		GameManager.instance.entityScheduler.LockShedulling(e.GetUniqueId());
		yield return new WaitForSeconds(0.25f);
		int damageDone = baseDame + Dice.RollSeveral(diceDamage);
		e.ReduceHitPoints(null, DamageType.Shadow, damageDone, 0, false, true, WeaponType.DamageType.NOT_PHYSICAL);
		GameManager.instance.entityScheduler.UnlockShedulling(e.GetUniqueId());
	}
	/// <summary>
	/// Because this returns false, AddEntityThatKnows never adds anyone, so only ids already in the
	/// set passed to SetUp count as aware.
	/// </summary>
	public override bool IsDiscoverable() {
		return false;
	}
	public override bool HasAdditionalPersistanceInformation() {
		return true;
	}
	public override void SetUpFromAdditionalPersistanceInformation(object additionalInfo) {
		JsonPesistanceInforamation persistance = additionalInfo as JsonPesistanceInforamation;
		SetSpecifics(persistance.shadowPillarSetupTime, persistance.duration, persistance.baseDame, persistance.diceDamage);
	}
	public override object GetAdditionalPersistanceInformation() {
		JsonPesistanceInforamation additionalInfoObject = new JsonPesistanceInforamation(this);
		return additionalInfoObject;
	}
	public override bool HasDescriptionWhenNotDiscovered () {
		return true;
	}
	protected override string GetNotDiscoveredDescription () {
		return SmartLocalization.LanguageManager.Instance.GetTextValue (I18N_DESCRIBE);
	}
	public class JsonPesistanceInforamation{
		public int baseDame;
		public Dice[] diceDamage;
		public int shadowPillarSetupTime;
		public int duration;
		public JsonPesistanceInforamation(ShadowPillar shadowPillar) {
			if (shadowPillar != null) {
				baseDame = shadowPillar.baseDame;
				// The dice array reference is shared with the pillar, not copied. A null pillar
				// leaves the default values.
				diceDamage = shadowPillar.diceDamage;
				shadowPillarSetupTime = shadowPillar.shadowPillarSetupTime;
				duration = shadowPillar.duration;
			}
		}
	}
}

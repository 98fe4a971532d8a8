/*
 * When OnDestroyEffect is called, it starts a coroutine that locks the actor's scheduling and
 * attaches the destruction effect to the actor's tile. A callback on that effect adds the ending
 * decoration when the effect finishes. The unlock comes after effectDuration and does not wait for
 * that callback, so the decoration may appear before or after the actor is released.
 */
using UnityEngine;
using System.Collections;

public class DoDestructionEffect : PassiveTalent {
	private static readonly int TALENT_LVL = 1;
	private static readonly ModifierType[] modTypes = { FixedModifierType.SpecialDestructionEffect };

	protected BaseSpecialEffect.Id destructionSpecialFX;
	protected DecorationManager.SpecialDecorationId endingDecoration;
	protected float effectDuration;

	public DoDestructionEffect(TalentRepository.TalentId talentId, string i18nKey, BaseSpecialEffect.Id destructionSpecialFX, DecorationManager.SpecialDecorationId endingDecoration, float effectDuration) : 
		base(talentId, i18nKey, null, TALENT_LVL) {
		this.destructionSpecialFX = destructionSpecialFX;
		this.endingDecoration = endingDecoration;
		this.effectDuration = effectDuration;
	}

    public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}

	public override ModifierId GetModifierId() {
		return ModifierId.SpecialDestructionEffect;
	}

	public void OnDestroyEffect(Entity actor) {
		GameManager.instance.StartCoroutine (OnDestroyCoroutine (actor));
	}

	private IEnumerator OnDestroyCoroutine(Entity actor) {
		// The id is read once, so the lock and the unlock use the same key.
		int uniqueActorId = actor.GetUniqueId ();
		GameManager.instance.entityScheduler.LockShedulling (uniqueActorId);

		GameManager.instance.fxManager.CreateFXAndAttach (destructionSpecialFX, actor.tile.gameObject, delegate(GameObject fxGameObject) { //Show a special effect
			ShowSpecialDecoration(actor.tile); //Called when the fx ends
		});

		yield return new WaitForSeconds (effectDuration);
		GameManager.instance.entityScheduler.UnlockShedulling (uniqueActorId);
	}

	public void ShowSpecialDecoration(Tile location) {
		location.AddSpecialDecoration(endingDecoration);
	}
}

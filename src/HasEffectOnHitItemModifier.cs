using UnityEngine;
using System.Collections;

public abstract class HasEffectOnHitItemModifier : ItemModifier {

	protected BaseModifier effect;
	/// <summary>
	/// Defaults to 1.0. The effect applies when Random.value falls below this value, so 1.0 always
	/// applies and 0 never does.
	/// </summary>
	protected float chanceToDoEffectOnHit;
	protected BaseSpecialEffect.Id fxOnHit;
	protected bool doFxOnlyIfEffectNotAlreadyOnTarget;
	protected float fxLength;
	// If true, then this modifier will do its effect if the target is an object
	protected bool worksOnObjects;

	/// <summary>
	/// The constructor throws ArgumentException unless effect is an ITemporalModifier. The check
	/// runs after the fields are assigned, but the object is never returned.
	/// </summary>
	public HasEffectOnHitItemModifier(int id, ItemModifierTemplate.ModifierType modifierTemplate, BaseModifier effect,int modLevel) : base( id, modifierTemplate, modLevel ) {
		this.effect = effect;
		this.chanceToDoEffectOnHit = 1.0f;
		this.fxOnHit = BaseSpecialEffect.Id.NONE;
		this.doFxOnlyIfEffectNotAlreadyOnTarget = false;
		this.fxLength = 0;
		if( !( effect is ITemporalModifier ) ) { 
			throw new System.ArgumentException( "The modifier " + effect + " must be of type ITemporalModifier" );
		}
		// Defaults to true. Subclasses such as StunOnHitItemModifier turn it off in their
		// constructor.
		this.worksOnObjects = true;
	}

	public HasEffectOnHitItemModifier WithChance (float chanceToDoEffectOnHit){
		this.chanceToDoEffectOnHit = chanceToDoEffectOnHit;
		return this;
	}

	public HasEffectOnHitItemModifier WithFXOnHit(BaseSpecialEffect.Id fxOnHit, float fxLength, bool doFxOnlyIfEffectNotAlreadyOnTarget){
		this.fxOnHit = fxOnHit;
		this.fxLength = fxLength;
		this.doFxOnlyIfEffectNotAlreadyOnTarget = doFxOnlyIfEffectNotAlreadyOnTarget;
		return this;
	}
	
	public override void OnHit(Entity itemOwner, Entity targetEntity){
		// The roll happens before the null check, so a random value is used up even when there is
		// no target.
		if(Random.value < chanceToDoEffectOnHit  && targetEntity != null){
			// The effect runs as a coroutine on GameManager so it can wait for the hit FX before
			// changing game state.
			GameManager.instance.StartCoroutine( ApplyOnHit(itemOwner, targetEntity) );
		}
	}

	private IEnumerator ApplyOnHit( Entity itemOwner, Entity targetEntity ){
		if( targetEntity.entityTier.id!=EntityTier.Id.Object || worksOnObjects ) {
			// Animations influence gameplay impacts such as dealing extra damage. Hence, for accurate game play, we won't start the game logic until the animations are done.
			// Visual animation is only displayed along side game logic if the player can see it
			if( fxOnHit != BaseSpecialEffect.Id.NONE && GraphicsManager.ShouldDisplayAnimationAndWait( itemOwner.tile, targetEntity.tile ) ) {
				// This looks up whether the target already carries this effect, so the FX can be
				// skipped when doFxOnlyIfEffectNotAlreadyOnTarget is set.
				ITemporalModifier modifier = targetEntity.GetTemporalModifier( effect.GetModifierId() );
				if( doFxOnlyIfEffectNotAlreadyOnTarget == false || modifier == null ) {
					GameManager.instance.fxManager.CreateFXAndAttach( fxOnHit, targetEntity.gameObject );
					// A length of zero or less shows the FX without delaying the effect.
					if( fxLength > 0 ) {
						yield return new WaitForSeconds( fxLength );
					}
				}
			}
			// Each hit adds a fresh instance, so targets never share one modifier object.
			targetEntity.AddTemporalModifier( (effect as ITemporalModifier).Instantiate() );
		}
	}

	public float GetChanceOfEffect(){
		return chanceToDoEffectOnHit;
	}
}

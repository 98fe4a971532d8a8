/*
 * Base for talents that act as fixed modifiers. ApplyTo registers the talent itself on an entity,
 * and UnApplyFrom removes that same instance. Subclasses supply the modifier types and id.
 * Serialization covers only the shared talent fields.
 */
using UnityEngine;

public abstract class PassiveTalent : Talent, IJsonSerializable<JsonPassiveTalent>, IModifier
{
	public abstract ModifierType[] GetModifierTypes();
	public abstract ModifierId GetModifierId();

	public PassiveTalent(TalentRepository.TalentId id, string i18nKey, string iconResource, int lvl)
	 : base(id, lvl, i18nKey, iconResource) {
	}

	#region 

	public virtual void ApplyTo(Entity entity)
	{
		entity.AddFixedModifier(this);
	}

	public void UnApplyFrom(Entity entity)
	{
		entity.RemoveFixedModifier(this);
	}

	#endregion
	#region Serialization

	public void FillFromJson(JsonPassiveTalent json)
	{
		base.FillFromJson(json);
	}

	public JsonPassiveTalent GetJson()
	{
		JsonPassiveTalent json = new JsonPassiveTalent();
		Talent.FillJson(this, json);
		return json;
	}
	#endregion

	#region IModifier

	/// <summary>
	/// Every passive talent reports 1 here, since this method is not virtual.
	/// </summary>
	public int GetTimeToLive()
	{
		return 1;
	}

    public virtual StatusEffect.Id GetStatusEffect()
    {
        return StatusEffect.Id.None;
    }
    #endregion
}

/*
 * Grants a random amount of experience within configured bounds, informs the UI, and keeps the
 * amount so GetImpactDescriptions can build its text next to the book icon.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplorableXPIncrease : BaseExplorable
{

	private static readonly string I18N_IMPACT_DESCRIPTION_PREFIX = "event.ExplorableXPIncrease.impact.prefix";
	private static readonly string I18N_IMPACT_DESCRIPTION_SUFIX = "event.ExplorableXPIncrease.impact.sufix";

	private static readonly string ICON_LOCATION = "Rewards/BookOfKnowledge";

	private int minXP;
	private int maxXP;
	private Sprite icon;

	private int lastXPAmountAssigned;

	public ExplorableXPIncrease(int id, float averageWeightInAnyGivenTile): base(id, averageWeightInAnyGivenTile)
	{
		this.minXP = 100;
		this.maxXP = 200;
		this.icon = Resources.Load<Sprite>(ICON_LOCATION);
	}

	public ExplorableXPIncrease SetAmounts(int minXP, int maxXP)
	{
		this.minXP = minXP;
		this.maxXP = maxXP;
		return this;
	}

	public override void ApplyAndInformUI(Tile wmTile, Player actor)
	{
		// The +1 makes maxXP reachable because Unity's integer Range excludes its upper bound; the
		// defaults give 100 to 200 inclusive.
		lastXPAmountAssigned = UnityEngine.Random.Range(minXP, maxXP + 1);
		actor.IncreaseXP(lastXPAmountAssigned);
        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);
    }

    public override List<ImpactDescription> GetImpactDescriptions()
	{
		List<ImpactDescription> impactDescriptions = new List<ImpactDescription>();

		// knowledge increase
		string txt = LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_PREFIX) + lastXPAmountAssigned + LanguageManager.Instance.GetTextValue(I18N_IMPACT_DESCRIPTION_SUFIX);
		ImpactDescription knowledgeIncrease = new ImpactDescription(icon, txt);
		impactDescriptions.Add(knowledgeIncrease);

		return impactDescriptions;
	}
}

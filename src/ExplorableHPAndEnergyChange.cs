/*
 * Applies a random hit-point and energy change to the actor when the event is found, then keeps
 * the applied amounts so GetImpactDescriptions can show them. The HP change is a random fraction
 * of the actor's hit points and the energy change a random whole number. Each is scaled up when
 * positive and down when negative by the actor's fate influence. Only nonzero results are applied
 * and listed.
 */
using SmartLocalization;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplorableHPAndEnergyChange : BaseExplorable
{
    private static readonly string I18N_IMPACT_HP_DESCRIPTION_SUFIX = "hp";
    private static readonly string I18N_IMPACT_ENERGY_DESCRIPTION_SUFIX = "energy";
    private static readonly string HP_ICON_LOCATION = "Rewards/HPChange";
    private static readonly string ENERGY_ICON_LOCATION = "Rewards/EnergyChange";

    /// <summary>
    /// HP bounds are fractions of actor.GetHitPoints() and energy bounds are absolute points; the
    /// constructor defaults allow up to 100% HP either way and no energy change.
    /// </summary>
    private float minHPChange;
    private float maxHPChange;
    private int minEnergyChange;
    private int maxEnergyChange;
    private Sprite hpIcon;
    private Sprite energyIcon;

    /// <summary>
    /// Both are reset to 0 at the start of every ApplyAndInformUI, so the impact list reflects only
    /// the latest application.
    /// </summary>
    private int lastHPChange;
    private int lastEnergyChange;


    public ExplorableHPAndEnergyChange(int id, float averageWeightInAnyGivenTile): base(id, averageWeightInAnyGivenTile)
    {
        this.minHPChange = -1;
        this.maxHPChange = 1;
        this.minEnergyChange = 0;
        this.maxEnergyChange = 0;
        this.hpIcon = Resources.Load<Sprite>(HP_ICON_LOCATION);
        this.energyIcon = Resources.Load<Sprite>(ENERGY_ICON_LOCATION);
    }

    public ExplorableHPAndEnergyChange SetPercentage(float minHPChange, float maxHPChange, int minEnergyChange, int maxEnergyChange)
    {
        this.minHPChange = minHPChange;
        this.maxHPChange = maxHPChange;
        this.minEnergyChange = minEnergyChange;
        this.maxEnergyChange = maxEnergyChange;
        return this;
    }

    public override void ApplyAndInformUI(Tile wmTile, Player actor)
    {
        lastHPChange = 0;
        lastEnergyChange = 0;

        float hpAmount = UnityEngine.Random.Range(minHPChange, maxHPChange) * actor.GetHitPoints();
        if (hpAmount < 0)
        {
            // Losses shrink and gains grow with fate: with an influence of 0.2, a roll of -50
            // becomes -40 and is passed to ReduceHitPoints as 40, while +50 becomes +60 through
            // RecoverHitPoints.
            hpAmount = (1 - Formulas.GetFateInfluence(actor)) * hpAmount;
            lastHPChange = Mathf.RoundToInt(hpAmount);
            actor.ReduceHitPoints(null, DamageType.NoneResistable, -lastHPChange);
        } else if (hpAmount > 0)
        {
            hpAmount = (1 + Formulas.GetFateInfluence(actor)) * hpAmount;
            lastHPChange = Mathf.RoundToInt(hpAmount);
            actor.RecoverHitPoints(lastHPChange);
        }

        // Unity's integer Range excludes its upper bound, so the +1 makes maxEnergyChange
        // reachable.
        int energyAmount = UnityEngine.Random.Range(minEnergyChange, maxEnergyChange + 1);
        if (energyAmount < 0)
        {
            energyAmount = Mathf.RoundToInt((1 - Formulas.GetFateInfluence(actor)) * energyAmount);
            lastEnergyChange = energyAmount;
            actor.ChangeEnergyBy(energyAmount);
        } else if (energyAmount > 0)
        {
            energyAmount = Mathf.RoundToInt((1 + Formulas.GetFateInfluence(actor)) * energyAmount);
            lastEnergyChange = energyAmount;
            actor.ChangeEnergyBy(energyAmount);
        }

        GameManager.instance.uiHandler.InformWorldMapEvent(this, actor);

    }

    public override List<ImpactDescription> GetImpactDescriptions()
    {
        List<ImpactDescription> impactDescriptions = new List<ImpactDescription>();

		// hp
        if (lastHPChange != 0)
        {
            // Negative values already print their minus sign, so only positive ones get a '+',
            // giving for example "+60 " followed by the localized hp word.
            string txt = (lastHPChange < 0 ? string.Empty : "+") + lastHPChange + " " + LanguageManager.Instance.GetTextValue(I18N_IMPACT_HP_DESCRIPTION_SUFIX);
            ImpactDescription healthChange = new ImpactDescription(hpIcon, txt);
            impactDescriptions.Add(healthChange);
        }

		// energy
        if (lastEnergyChange != 0)
        {
            string txt = (lastEnergyChange < 0 ? string.Empty : "+") + lastEnergyChange + " " + LanguageManager.Instance.GetTextValue(I18N_IMPACT_ENERGY_DESCRIPTION_SUFIX);
            ImpactDescription energyChange = new ImpactDescription(energyIcon, txt);
            impactDescriptions.Add(energyChange);
        }

        return impactDescriptions;
    }
}

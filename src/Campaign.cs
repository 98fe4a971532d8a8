/*
 * Defines a fixed set of campaigns. Each one registers itself by its Id in a shared static
 * dictionary when it is constructed, so GetById and GetAll see exactly the instances created
 * below. Each campaign also carries a month-name list, which is used for localization and for
 * rolling random dates.
 */
using System;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

public class Campaign
{
    private static readonly string I18N_NAME_PREFIX = "campaign.";
    /// <summary>
    /// This is created lazily by the first constructor call, because the static instances below
    /// register themselves while the class is still being initialized.
    /// </summary>
    private static Dictionary<Id, Campaign> campaignsById;

    private static readonly string[] ETHISTOS_I18N_MONTHS = {"Earth", "Seed", "Light",
        "Water", "Life", "Growth", "Harvest", "Stone", "Wind", "Storm", "Snow", "Forest"};
    /// <summary>
    /// This is indexed by month number, so it needs one entry per name in the month list; both
    /// arrays have 12 entries.
    /// </summary>
    private static readonly int[] ETHISTOS_I18N_DAYS_IN_MONTH = { 30, 30, 30, 30,
        30, 30, 30, 30, 30, 30, 30, 30 };

    public static readonly Campaign Prelude = new Campaign(
        Id.Prelude,
        ETHISTOS_I18N_MONTHS
    );

    public static readonly Campaign Main = new MainCampaign(
        Id.Main,
        ETHISTOS_I18N_MONTHS
    );

    public static readonly Campaign ChallengeDungeon = new Campaign(
        Id.ChallengeDungeon,
        ETHISTOS_I18N_MONTHS
    );

    public Campaign(Id id, string[] i18nMonths)
    {
        this.id = id;
        if (campaignsById == null)
        {
            campaignsById = new Dictionary<Id, Campaign>();
        }
        this.i18nMonths = i18nMonths;
        // Dictionary.Add throws on a duplicate Id, so each Id can back only one instance.
        campaignsById.Add(this.id, this);
    }

    private Id id;
    public string[] i18nMonths;


    public Id GetId()
    {
        return id;
    }
    public static Campaign GetById(Id id)
    {
        // Throws KeyNotFoundException for an Id that has no constructed campaign.
        return campaignsById[id];
    }

    public static List<Campaign> GetAll()
    {
        // Returns a new list each call, so callers can change it without touching the registry.
        return new List<Campaign>(campaignsById.Values);
    }

    public override string ToString()
    {
        return LanguageManager.Instance.GetTextValue(I18N_NAME_PREFIX + id.ToString());
    }

    public int RandomizeMonth()
    {
        return UnityEngine.Random.Range(0, i18nMonths.Length);
    }

    public int RandomizeDay(int month)
    {
        // Integer Range excludes its upper bound, so a 30-day month yields 0 to 29, plus 1, giving
        // 1 to 30.
        return UnityEngine.Random.Range(0, ETHISTOS_I18N_DAYS_IN_MONTH[month]) + 1;
    }

    public enum Id
    {
        Prelude,
        Main,
        ChallengeDungeon
    }
}

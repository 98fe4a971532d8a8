using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Json talent.
/// It contains the id and level of a talen.
/// </summary>
public class JsonTalent 
{
    public TalentRepository.TalentId id;
    public int lvl;
}
/// <summary>
/// Json talent.
/// It contains all the data to serialize the current activable talents.
/// </summary>
public class JsonActiveTalent : JsonTalent
{
    public int cooldown;
    /// <summary>
    /// An active talent can sit in several action bar slots at once.
    /// </summary>
    public HashSet<int> actionBarSlotsUsed;
    /// <summary>
    /// usableMappedId is the id that JsonActionBarSlot.usableMappedId refers to.
    /// </summary>
    public int usableMappedId;
    public TalentRepository.TalentId[] linkedTalents;
}
/// <summary>
/// Json talent.
/// It contains all the data to serialize the current passive talents.
/// </summary>
public class JsonPassiveTalent : JsonTalent
{
}

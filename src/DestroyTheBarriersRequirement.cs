/// <summary>
/// Quest requirement met once the entity holds at least one counter under COUNTER_KEY, which
/// CheckAsCompletedForEntity adds. Its first Check also extends the owning quest with three further
/// requirements. Its map location is fixed at (62, 13). The JSON form carries only the base
/// requirement data.
/// </summary>
public class DestroyTheBarriersRequirement : BaseQuestRequirement
{
    private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.DestroyTheBarriers.meet.the.mayor.description";

    public static string COUNTER_KEY = "DestroyTheBarriersMeetTheMayorRequirement";

    public DestroyTheBarriersRequirement() : base(new Coordinates(62, 13))
    {
    }

    protected DestroyTheBarriersRequirement(JsonDestroyTheBarriersRequirement jsonDestroyTheBarriersRequirement) : base(jsonDestroyTheBarriersRequirement)
    {
    }

    public override string GetDescription()
    {
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_REQUIREMENT_DESCRIPTION);
    }

    public override bool Check(Entity e)
    {
        // A quest holding only this requirement has a count of 1, so the first Check grows it to
        // 4. Later calls see 4 and add nothing, which keeps the three requirements from being
        // added twice.
        if(quest != null && quest.questRequirements.Count <= 1)
        {
            quest.questRequirements.Add(new DestroyTheBarriersExploreFendorQuestRequirement());
            quest.questRequirements.Add(new DestroyTheBarriersExploreTheTowerOfSagesRequirement());
            quest.questRequirements.Add(new DestroyTheBarriersFindTheSourceOfTheFirstShadowRequirement());
        }
        // Puts back the same (62, 13) location the public constructor uses whenever it is null.
        if(requirementWorldMapLocation == null)
        {
            requirementWorldMapLocation = new Coordinates(62,13);
        }
        return CheckIfCompleted(e);
    }

    public static void CheckAsCompletedForEntity(Entity e)
    {
        e.AddCounter(new Counter(COUNTER_KEY));
    }

    public static bool CheckIfCompleted(Entity e)
    {
        // Any count above zero means done, so further CheckAsCompletedForEntity calls leave the
        // result true.
        return e.GetCounterCount(COUNTER_KEY) > 0;
    }

    public override ISmartJson<BaseQuestRequirement> GetJson()
    {
        return new JsonDestroyTheBarriersRequirement(this);
    }

    public class JsonDestroyTheBarriersRequirement : JsonBaseQuestRequirement
    {
        public JsonDestroyTheBarriersRequirement(DestroyTheBarriersRequirement requirement) : base(requirement)
        {
        }

        public override BaseQuestRequirement BuildOriginal()
        {
            DestroyTheBarriersRequirement req = new DestroyTheBarriersRequirement(this);
            return req;
        }
    }
}

/*
 * Quest requirement met once an entity carries at least one counter under COUNTER_KEY.
 * CheckAsCompletedForEntity adds such a counter and Check reads the count through
 * CheckIfCompleted, so marking it again changes nothing. Its description is three localized
 * strings joined in order, with the sage-alive or sage-dead wording chosen from the owning quest.
 * The nested Json class saves it through the base requirement data, and BuildOriginal rebuilds it
 * through the protected constructor.
 */
using SmartLocalization;
using UnityEngine;
public class AttuningTheSealingGemElvenCitiesRequirement : BaseQuestRequirement
{
    public static string COUNTER_KEY = "AttuningTheSealingGemElvenCitiesRequirement";

    public AttuningTheSealingGemElvenCitiesRequirement() : base(new Coordinates(76, 55))
    {

    }

    protected AttuningTheSealingGemElvenCitiesRequirement(JsonAttuningTheSealingGemElvenCitiesRequirement jsonAttuningTheSealingGemElvenCitiesRequirement) : base(jsonAttuningTheSealingGemElvenCitiesRequirement)
    {
    }

    public override string GetDescription()
    {
        // quest must be an AttuningTheSealQuest here; any other type makes the cast throw.
        if (((AttuningTheSealQuest)quest).sageAlive)
        {
            return LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_PREFIX)
                + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_ELF_FREE_CITIES)
                + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_ALIVE_SUFIX);
        }
        return LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_PREFIX)
               + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_ELF_FREE_CITIES)
               + LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_REQUIREMENT_DESCRIPTION_SAGE_DEAD_SUFIX);
    }

    public override bool Check(Entity e)
    {
        return CheckIfCompleted(e);
    }
    public static void CheckAsCompletedForEntity(Entity e)
    {
        e.AddCounter(new Counter(COUNTER_KEY));
    }
    public static bool CheckIfCompleted(Entity e)
    {
        return e.GetCounterCount(COUNTER_KEY) > 0;
    }
    public override ISmartJson<BaseQuestRequirement> GetJson()
    {
        return new JsonAttuningTheSealingGemElvenCitiesRequirement(this);
    }

    public class JsonAttuningTheSealingGemElvenCitiesRequirement : BaseQuestRequirement.JsonBaseQuestRequirement
    {

        public JsonAttuningTheSealingGemElvenCitiesRequirement(AttuningTheSealingGemElvenCitiesRequirement requirement) : base(requirement)
        {
        }

        public override BaseQuestRequirement BuildOriginal()
        {
            // Goes through the protected constructor, which takes its state from this JSON object
            // via the base class.
            AttuningTheSealingGemElvenCitiesRequirement mainQuest = new AttuningTheSealingGemElvenCitiesRequirement(this);
            return mainQuest;
        }
    }
}

/*
 * Defines a quest requirement that is met only when the current level's id matches
 * LevelMetaInfo.LEVEL_20 and the entity stands on a tile whose interactable is the Orb of Fate.
 * GetJson wraps the requirement in the nested Json class, and that class's BuildOriginal calls the
 * protected constructor to rebuild it.
 */
using UnityEngine;
using SmartLocalization;

public class AdquireTheOrbOfFateRequirement : BaseQuestRequirement {

    private static readonly string I18N_REQUIREMENT_DESCRIPTION = "quest.requirement.AdquireTheOrbOfFate.description";

    public class JsonGetOrbOfFateQuestRequirement : JsonBaseQuestRequirement {

        public JsonGetOrbOfFateQuestRequirement(AdquireTheOrbOfFateRequirement requirement) : base(requirement) {

        }

        public override BaseQuestRequirement BuildOriginal() {
            AdquireTheOrbOfFateRequirement bfr = new AdquireTheOrbOfFateRequirement(this);
            return bfr;
        }
    }

    public AdquireTheOrbOfFateRequirement() {

    }

    protected AdquireTheOrbOfFateRequirement(JsonGetOrbOfFateQuestRequirement jsonGetOrbOfFateQuestRequirement) : base(jsonGetOrbOfFateQuestRequirement) {

    }

    public override string GetDescription() {
        return LanguageManager.Instance.GetTextValue(AdquireTheOrbOfFateRequirement.I18N_REQUIREMENT_DESCRIPTION);
    }

    public override bool Check(Entity e) {
        // The level test runs first, so on any other level the entity's tile is never inspected.
        if(!GameManager.instance.GetCurrentLevel().levelId.Equals(LevelMetaInfo.LEVEL_20.id)) {
            return false;
        }
        // HasInteractable is checked before reading interactable, so a tile with nothing on it
        // returns false instead of reaching GetInteractableId.
        if(e.tile.HasInteractable() && e.tile.interactable.GetInteractableId() == TileInteractable.Id.OrbOfFate) {
            return true;
        }
        return false;
    }

    public override ISmartJson<BaseQuestRequirement> GetJson() {
        return new JsonGetOrbOfFateQuestRequirement(this);
    }
}

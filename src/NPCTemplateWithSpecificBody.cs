#pragma warning disable CS1591


/**
 * NPCTemplate which specified the body, NOT every other body follows.
 */
public class NPCTemplateWithSpecificBody : NPCTemplate
{
    /// <summary>
    /// Convenience overload with no intrinsic talents, passing null through to the full
    /// constructor.
    /// </summary>
    public NPCTemplateWithSpecificBody(Id baseEntityId, EntityType entityType, EntityTier entityTier, string entityFamilyResourceLocation,
        string entitySpecificResourceLocation, DungeonDepthNPCAppearance dungeonLevelsAppearance,
        CharacterCreationData ccd, CurrentlyEquiped currentlyEquiped) : this(baseEntityId, entityType, entityTier, entityFamilyResourceLocation,
            entitySpecificResourceLocation, dungeonLevelsAppearance, ccd, currentlyEquiped, null)
    {
    }

    public NPCTemplateWithSpecificBody(NPCTemplate.Id baseEntityId, EntityType entityType, EntityTier entityTier,
        string entityFamilyResourceLocation, string entitySpecificResourceLocation, DungeonDepthNPCAppearance dungeonLevelsAppearance,
        CharacterCreationData ccd, CurrentlyEquiped currentlyEquiped, Talent[] intrinsicTalents) :
        base(baseEntityId, entityType, entityTier, entityFamilyResourceLocation, entitySpecificResourceLocation, dungeonLevelsAppearance,
            ccd, currentlyEquiped, intrinsicTalents)
    {

    }

    public override bool HasSpecificBody()
    {
        return true;
    }
}

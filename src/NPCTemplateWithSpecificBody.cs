/*
 * Defines an NPC template variant that marks itself as having a specific body by returning true
 * from HasSpecificBody, with both constructors passing every argument through to NPCTemplate.
 */
#pragma warning disable CS1591


/**
 * NPCTemplate which specified the body, NOT every other body follows.
 */
public class NPCTemplateWithSpecificBody : NPCTemplate
{
    /// <summary>
    /// Passes null for the talents; how NPCTemplate treats a null talent list is decided there.
    /// </summary>
    public NPCTemplateWithSpecificBody(Id npcTemplateId, EntityType entityType, EntityTier entityTier, string spriteSheetId,
        string spriteId, DungeonDepthNPCAppearance depthNPCAppearance,
        CharacterCreationData characterCreationData, CurrentlyEquiped equipmentSetup) : this(npcTemplateId, entityType, entityTier, spriteSheetId,
            spriteId, depthNPCAppearance, characterCreationData, equipmentSetup, null)
    {
    }

    public NPCTemplateWithSpecificBody(NPCTemplate.Id npcTemplateId, EntityType entityType, EntityTier entityTier,
        string spriteSheetId, string spriteId, DungeonDepthNPCAppearance depthNPCAppearance,
        CharacterCreationData characterCreationData, CurrentlyEquiped equipmentSetup, Talent[] talentIds) :
        base(npcTemplateId, entityType, entityTier, spriteSheetId, spriteId, depthNPCAppearance,
            characterCreationData, equipmentSetup, talentIds)
    {

    }

    /// <summary>
    /// Always true for this variant, whatever the constructor received.
    /// </summary>
    public override bool HasSpecificBody()
    {
        return true;
    }
}

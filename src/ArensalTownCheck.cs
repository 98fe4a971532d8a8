/*
 * Checks the current level's NPC list on each tick. GHOST_TOWN unlocks when every NPC is Object
 * tier, and BE_MY_GUEST only when the list is empty. An empty list meets both conditions, so both
 * unlock together. The loop exits as soon as a non-object NPC has cleared both flags.
 */
using System.Collections.Generic;
using static AchievementManager;

public class ArensalTownCheck : ICallOnGameTick
{
    public void CallOnTick()
    {
        List<NPC> npcsInLevel = GameManager.instance.GetCurrentLevel().GetNPCs();
        bool onlyObjects = true;
        bool nothing = true;
        foreach (NPC npcInLevel in npcsInLevel) {
            if (npcInLevel.entityTier.id != EntityTier.Id.Object) {
                onlyObjects = false;
                nothing = false;
            }
            else
            {
                nothing = false;
            }
            if (!onlyObjects && !nothing) {
                break;
            }
        }

        if (onlyObjects)
        {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementId.GHOST_TOWN);
        }

        if (nothing)
        {
            AchievementManager.Instance().ShowAchievementIfNeeded(AchievementId.BE_MY_GUEST);
        }
    }
}

/*
 * Places an on-screen marker and title for the next unmet requirement of the quest the player
 * tracks, but only on the world map and only while tracking is enabled. Each frame, Update looks
 * the tracked id up among the player's unfinished quests and takes the first requirement whose
 * Check fails. It then asks that requirement for a world-map tile. GetClosestPositionToTracked
 * linecasts from that tile toward the screen-centre point and puts the marker at the hit point, or
 * on the tile when nothing is hit. The arrow icon turns toward the tile unless the marker is
 * already within 0.2 units of it, and marker and title are hidden whenever any step finds nothing.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class QuestTracker : MonoBehaviour
{
    public SpriteRenderer trackerImage;
    public Text questTitle;
    public ColliderScreenSizedBox colliderScreenSizedBox;
    public LayerMask maskToHitWhenFindingTrackedTarget;
    public GameObject iconForRotation;

    private void Start()
    {

    }

    private void Update()
    {
        // Starts false so that a missing quest, requirement or tile below leaves the marker and
        // title hidden by the block at the end.
        bool anyQuestTracked = false;

        // Returning here skips the visibility block, so the marker keeps whatever enabled state it
        // had in the previous frame.
        if (GameManager.instance.currentGameInfo == null || GameManager.instance.GetCurrentLevel() == null)
        {
            return;
        }

        // A negative tracked id means no quest is tracked.
        if (GameManager.instance.currentGameInfo.questTrackingEnabled && GameManager.instance.currentGameInfo.currentTrackedQuestId >= 0 &&
            GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo() == LevelMetaInfo.WORLD_MAP)
        {

            BaseQuest trackedQuest = FindUnfinishedQuest(GameManager.instance.currentGameInfo.currentTrackedQuestId);
            if (trackedQuest != null)
            {
                BaseQuestRequirement questRequirementTracked = FindNextQuestRequirement(trackedQuest);
                if (questRequirementTracked != null)
                {
                    Tile t = questRequirementTracked.GetNextObjectiveWorldMapLocation();
                    if (t != null)
                    {
                        anyQuestTracked = true;
                        Vector3 trackedQuestPosition = t.gameObject.transform.position;
                        float angle = 0;
                        transform.gameObject.transform.position = GetClosestPositionToTracked(trackedQuestPosition, out angle);
                        // Within 0.2 units the marker is on or next to the tile, for instance when
                        // the linecast found no hit, so the arrow keeps its unrotated orientation.
                        if ((transform.gameObject.transform.position - trackedQuestPosition).magnitude < 0.2f)
                        {
                            iconForRotation.transform.rotation = Quaternion.identity;
                        }
                        else
                        {
                            // angle is the signed direction, in degrees from +x, of the vector
                            // from the tile back to the screen centre; 90 is subtracted before
                            // rotating about z. Example: a tile straight to the right gives 180,
                            // so the icon turns by 90.
                            iconForRotation.transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
                        }

                        questTitle.text = trackedQuest.GetTitle();
                    }
                }
            }
        }

        if (anyQuestTracked)
        {
            trackerImage.enabled = true;
            questTitle.enabled = true;
        }
        else
        {
            trackerImage.enabled = false;
            questTitle.enabled = false;
        }
    }

    /// <summary>
    /// Returns where to put the marker and, through angle, the direction from the tile to the
    /// screen centre. Example: centre (0,0) and tile (0,5) give the vector (0,-5), an unsigned
    /// angle of 90, negated to -90 because the centre is lower.
    /// </summary>
    private Vector3 GetClosestPositionToTracked(Vector3 tilePositionTracked, out float angle)
    {
        Vector2 originInWorldView = colliderScreenSizedBox.GetCenterScreenPointInWorldView();
        Vector2 positionToReach = new Vector2(tilePositionTracked.x, tilePositionTracked.y);

        angle = Vector2.Angle(originInWorldView - positionToReach, new Vector2(1, 0));
        // Vector2.Angle is unsigned (0 to 180), so it is negated when the tile is above the centre
        // to make the angle signed.
        if (originInWorldView.y < positionToReach.y) { angle = -angle; }

        // The line starts at the tile, so the hit is the first collider on the mask met going from
        // the tile toward the centre.
        RaycastHit2D hit = Physics2D.Linecast(positionToReach, originInWorldView, maskToHitWhenFindingTrackedTarget);

        // Editor-only debug line, kept for 0.1 s.
        Debug.DrawLine(originInWorldView, positionToReach, Color.magenta, 0.1f, false);

        if (hit)
        {
            // Hits are lowered 0.8 units when the tile lies above the centre; otherwise the hit
            // point is used as is.
            if (originInWorldView.y < positionToReach.y)
            {
                return new Vector3(hit.point.x, hit.point.y - 0.8f, 0);
            }
            else
            {
                return new Vector3(hit.point.x, hit.point.y, 0);
            }
        }
        else
        {
            // With no hit the marker sits on the tile itself, which makes the distance check in
            // Update pass.
            return tilePositionTracked;
        }
    }

    /// <summary>
    /// TryGetValue leaves quest null when the id is not among the unfinished quests, for example
    /// once the tracked quest is finished.
    /// </summary>
    private BaseQuest FindUnfinishedQuest(int questId)
    {
        BaseQuest quest = null;
        GameManager.instance.player.unfinishedQuests.TryGetValue(questId, out quest);
        return quest;
    }

    /// <summary>
    /// Returns the first requirement, in list order, whose Check fails for the player, or null when
    /// all pass. Example: for [met, unmet, unmet] it returns the second.
    /// </summary>
    private BaseQuestRequirement FindNextQuestRequirement(BaseQuest quest)
    {
        foreach (BaseQuestRequirement questRequirement in quest.questRequirements)
        {
            if (!questRequirement.Check(GameManager.instance.player))
            {
                return questRequirement;
            }
        }
        return null;
    }
}

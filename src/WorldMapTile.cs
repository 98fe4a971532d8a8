/*
 * A world-map tile that tracks how much of it has been explored, as a fraction from 0 to 1, and
 * triggers explorables as exploration passes their trigger amounts. Explore drives the flow: it
 * generates explorables on first visit, adds the actor's explore amount, applies each feature it
 * crosses, then handles shadow-space damage and the encounter check. Explorables are kept in a
 * list sorted by trigger amount; it is built by generation, SetUpExplorables or saved JSON, and
 * written back by GetJson. The river and road ids choose which child prefabs are instantiated, and
 * they also feed the obstruction check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WorldMapTile : Tile
{
    [Range(0f, 1f)]
    public float amountExplored = 0f;

    public GameObject explorationAmountGO;
    public QuestIcon questIcon;

    public GameObject lightBlocker;

    private static readonly string I18N_EXPLORE_AMOUNT_PREFIX = "inform.explore.prefix";
    private static readonly string I18N_EXPLORE_TIME_SPENT = "explore.time.spent.prefix";
    private static readonly string I18N_SHADOW_SPACE_DESCRIBE = "describe.ShadowSpace";

    public WorldMapRiver.Id riverId;
    private GameObject riverGO = null;

    public WorldMapRoad.Id roadId;
    private GameObject roadGO = null;

    /// <summary>
    /// Maps trigger amount to feature, kept in ascending key order; keys must be unique, because
    /// SortedList.Add throws on duplicates.
    /// </summary>
    public SortedList<float, BaseExplorable> explorablesByExplorationAmount;

    public GameObject shadowForming;

    public Encounter Explore(Player actor, int energyUsed)
    {
        // Explorables are generated only on the first exploration of an untouched tile.
        if (amountExplored <= 0f) {
            ExplorationManager.GenerateExplarablesForTile(this);
        }
        bool interrupted = false;
        if (amountExplored < 1f) {
            float exploreAmount = Formulas.GetExploreAmount(actor);
            if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.WorldExploringBonusII))
            {
                exploreAmount *= (SoulEnhancement.GetById(SoulEnhancement.Id.WorldExploringBonusII) as WorldExploringEnhancement).exploringBonusMultiplier;
            } else if (GameManager.instance.soulEssenceManager.IsActive(SoulEnhancement.Id.WorldExploringBonusI))
            {
                exploreAmount *= (SoulEnhancement.GetById(SoulEnhancement.Id.WorldExploringBonusI) as WorldExploringEnhancement).exploringBonusMultiplier;
            }
            float lastExploreValue = amountExplored;
            // The value is clamped at 1. For example, 0.2 plus 0.3 gives 0.5, and features with
            // triggers in (0.2, 0.5] fire; 0.9 plus 0.3 stops at 1.
            amountExplored = Mathf.Min(amountExplored + exploreAmount, 1f);
            List<BaseExplorable> exploredList = GetExploredFeatures(lastExploreValue, amountExplored);
            ShowExplorationText();

            foreach (BaseExplorable explorable in exploredList) {
                explorable.ApplyAndInformUI(this, actor);
            }

            // Finding any feature stops queued movement and skips the encounter check, so Explore
            // returns null.
            if (exploredList != null && exploredList.Count > 0) {
                interrupted = true;
                actor.ClearMovementQueue(actor.GetUniqueId());
            }
        }
        // This runs on every Explore call, even once the tile is fully explored.
        if (HasShadowSpace()) {
            DoShadowSpaceReaction(actor);
            GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects.InformInsideShadowLand();
        }
        else
        {
            GameManager.instance.uiHandler.uiTopGameGUI.currentStatusEffects.InformOutsideShadowLand();
        }

        if (!interrupted)
        {
            return EncountersManager.EncounterCheck(actor, this);
        }
        return null;
    }

    private void DoShadowSpaceReaction(Entity actor)
    {
        // Deals shadow damage equal to about a sixth of the actor's maximum hit points.
        actor.ReduceHitPoints(
            null,
            DamageType.Shadow,
            Mathf.RoundToInt(actor._maxHitPoints / 6),
            0,
            true,
            true,
            true,
            WeaponType.DamageType.NOT_PHYSICAL);
    }

    public bool HasRoad()
    {
        return !roadId.Equals(WorldMapRoad.Id.NoRoad);   
    }

    public bool HasShadowSpace()
    {
        return shadowForming.activeSelf;
    }

    public void SetShadowForming()
    {
        // Activating an already-forming tile only logs an error; ActivateShadowsForming below sets
        // the state without this check, which loading from JSON relies on.
        if (HasShadowSpace())
        {
            Debug.LogError("Tile " + ToString() + " is already shadowForming!");
        }
        else
        {
            shadowForming.SetActive(true);
        }
    }

    public void ActivateShadowsForming()
    {
        shadowForming.SetActive(true);
    }

    /// <summary>
    /// The interval is half-open, (previous, current], so a trigger exactly at the old amount is
    /// not fired again. Keys are read in ascending order, so the result comes back in that order
    /// too.
    /// </summary>
    public List<BaseExplorable> GetExploredFeatures(float previuslyExplored, float currentlyExplored)
    {
        List<BaseExplorable> exploredList = new List<BaseExplorable>();
        for (int i = 0; i < explorablesByExplorationAmount.Count; i++) {
            float exploreValue = explorablesByExplorationAmount.Keys[i];
            if (previuslyExplored < exploreValue && currentlyExplored >= exploreValue) {
                exploredList.Add(explorablesByExplorationAmount[exploreValue]);
            }
        }
        return exploredList;
    }

    public void SetUpExplorables(List<BaseExplorable> explorables, List<float> explorablesTriggerAmount)
    {
        // The two lists are parallel: element i of one pairs with element i of the other.
        if (explorables.Count != explorablesTriggerAmount.Count)
        {
            throw new ArgumentException("explorables has to have the same amount of elements as explorablesTriggerAmount");
        }
        // Any earlier explorables are replaced, not merged.
        explorablesByExplorationAmount = new SortedList<float, BaseExplorable>();
        for (int i = 0; i < explorables.Count; i++)
        {
            explorablesByExplorationAmount.Add(explorablesTriggerAmount[i], explorables[i]);
        }
    }

    public void ActivateQuestSign()
    {
        questIcon.gameObject.SetActive(true);
    }

    public ToolTip GetQuestSignToolTip()
    {
        return questIcon.toolTip;
    }

    public void DeactivateQuestSign()
    {
        questIcon.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator InformExploreAmountCoroutine(Entity actor, float exploreAmount, int energyUsed)
    {
        // Waits briefly before showing the message.
        yield return new WaitForSeconds(0.05f);
        // Time is energy divided by speed, times minutes per turn. For example, energy 100, speed
        // 50 and 10 minutes per turn give 20 minutes, which prints as 0.3 hours.
        float timeSpent = ((float)energyUsed / actor.GetSpeed()) * GameManager.instance.GetCurrentLevel().GetTimePerTurnInMinutes(); //In minutes 
        string informProgress = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_EXPLORE_AMOUNT_PREFIX) + TranslateUtils.FormatAsPercentage(exploreAmount) + "\n" +
                                SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_EXPLORE_TIME_SPENT) + (timeSpent / 60f).ToString("0.0") + " " + TranslateUtils.Hours() + "!" ;
        actor.uiDynamicWorldTextGroup.GenericInformValue(informProgress, Color.white, 0.65f);
    }

    public void HideExplorationText()
    {
        explorationAmountGO.SetActive(false);
    }

    public void ShowExplorationText()
    {
        explorationAmountGO.SetActive(true);
        explorationAmountGO.GetComponentInChildren<Text>().text = TranslateUtils.FormatAsPercentage(amountExplored);
    }

    protected override void RenderVisibleStateProperly()
    {
        base.RenderVisibleStateProperly();
        switch (visibleState)
        {
            case TileVisibilityState.VISIBLE:
                // The percentage shows only on visible, partly explored tiles, and only when the
                // level allows it or the player stands on this tile.
                if (amountExplored > 0f && ( GameManager.instance.GetCurrentLevel().ShouldShowExplorationNumbers() || this == GameManager.instance.player.tile ))
                {
                    ShowExplorationText();
                } else
                {
                    HideExplorationText();
                }
                break;

            case TileVisibilityState.EXPLORED:
                HideExplorationText();
                break;
            case TileVisibilityState.UNEXPLORED:
                HideExplorationText();
                break;
        }
    }

    public override void FillFromJson(JsonTile jsonTile)
    {
        base.FillFromJson(jsonTile);
        // The cast expects a JsonWMTile; any other type yields null, and the next line would then
        // throw.
        JsonWMTile jsonWMTile = jsonTile as JsonWMTile;
        this.amountExplored = jsonWMTile.amountExplored;
        this.riverId = jsonWMTile.riverId;
        this.roadId = jsonWMTile.roadId;
        if (jsonWMTile.hasShadowSpace) {
            ActivateShadowsForming();
        }
        // Saved explorables are stored as parallel lists of ids and trigger amounts; each id is
        // resolved back to an explorable here.
        if (jsonWMTile.explorables != null) {
            this.explorablesByExplorationAmount = new SortedList<float, BaseExplorable>();
            for (int i = 0; i < jsonWMTile.explorables.Count; i++) {
                this.explorablesByExplorationAmount.Add(jsonWMTile.explorablesTriggerAmounts[i], ExplorationRepository.GetById(jsonWMTile.explorables[i]));
            }
        }
        // The river and road objects are rebuilt because their ids may have just changed.
        SetUpRiver();
        SetUpRoad();
    }

    protected override JsonTile NewJsonTile()
    {
        return new JsonWMTile();
    }

    public override JsonTile GetJson()
    {
        // Relies on base.GetJson returning the JsonWMTile that NewJsonTile supplies.
        JsonWMTile jsonTile = base.GetJson() as JsonWMTile;
        jsonTile.amountExplored = amountExplored;
        jsonTile.riverId = riverId;
        jsonTile.roadId = roadId;
        // The flag is only ever set to true here, never cleared.
        if (HasShadowSpace())
        {
            jsonTile.hasShadowSpace = true;
        }
        // A null explorable map means explorables were never generated, so no lists are written
        // and loading leaves the map null.
        if (HasExplorablesAsigned()) {
            jsonTile.explorables = new List<int>();
            jsonTile.explorablesTriggerAmounts = new List<float>();
            for (int i = 0; i < explorablesByExplorationAmount.Count; i++) {
                jsonTile.explorablesTriggerAmounts.Add(explorablesByExplorationAmount.Keys[i]);
                // Entries are written in ascending trigger order, keeping the two lists aligned.
                jsonTile.explorables.Add(explorablesByExplorationAmount[explorablesByExplorationAmount.Keys[i]].GetId());
            }
        }
        return jsonTile;
    }

    public bool HasExplorablesAsigned()
    {
        return explorablesByExplorationAmount != null;
    }

    public override void SetUpTileFloor(int floorGraphicalId, GameObject tileGO)
    {
        base.SetUpTileFloor(floorGraphicalId, tileGO);
        FloorConfiguration floorConfig = this.tileFloor.GetFloorConfiguration();
        // The light blocker is switched on here but never switched off.
        if (floorConfig.BlocksLight())
        {
            lightBlocker.SetActive(true);
        }
        SetUpRiver();
        SetUpRoad();
    }

    public void SetUpRiver()
    {
        if (riverId != WorldMapRiver.Id.NoRiver)
        {
            GameObject riverPrefab = GameManager.instance.dungeonThemeManager.GetWorldMapRiverPrefabById(riverId);
            // Any previous river object is destroyed first, so repeated setup calls from
            // SetUpTileFloor and FillFromJson leave at most one instance.
            if (riverGO != null)
            {
                Destroy(riverGO);
            }
            riverGO = Instantiate(riverPrefab, gameObject.transform);
        } else if (riverGO != null)
        {
            Destroy(riverGO);
        }
    }

    public void SetUpRoad()
    {
        // This works the same way as SetUpRiver, but for the road prefab.
        if (roadId != WorldMapRoad.Id.NoRoad)
        {
            GameObject roadPrefab = GameManager.instance.dungeonThemeManager.GetWorldMapRoadPrefabById(roadId);
            if (roadGO != null)
            {
                Destroy(roadGO);
            }
            roadGO = Instantiate(roadPrefab, gameObject.transform);
        } else if (roadGO != null)
        {
            Destroy(roadGO);
        }
    }

    public override void DisableOwnColliders()
    {
        base.DisableOwnColliders();
        // The light blocker's collider follows the tile's own colliders.
        this.lightBlocker.GetComponent<BoxCollider2D>().enabled = false;
    }

    public override void EnableOwnColliders()
    {
        base.EnableOwnColliders();
        this.lightBlocker.GetComponent<BoxCollider2D>().enabled = true;
    }

    public override void AddItem(Item item)
    {
        // Items cannot be placed on world-map tiles; the call does nothing.
        return;
    }

    public override bool HasObstruction() {
        if (tileFloor != null)
        {
            // A river always obstructs the tile; mountain and water floors count only when a floor
            // is set.
            return base.HasObstruction() || 
                     riverId != WorldMapRiver.Id.NoRiver ||
                     tileFloor.floorConfigId == FloorConfiguration.Id.Mountains ||
                     tileFloor.floorConfigId == FloorConfiguration.Id.WMMountains ||
                     tileFloor.floorConfigId == FloorConfiguration.Id.Water
                     ;
        }
        return base.HasObstruction() ||
                     riverId != WorldMapRiver.Id.NoRiver;
    }

    public override bool BlocksLight()
    {
        if (tileFloor == null)
        {
            // A tile with no floor blocks light.
            return true;
        }
        return this.tileFloor.GetFloorConfiguration().BlocksLight();
    }

    public override bool HasAnotherDescription()
    {
        return HasShadowSpace();
    }
    public override string GetSpecificDescription(Entity entity)
    {
        // The only extra description is the shadow-space one, matching HasAnotherDescription.
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHADOW_SPACE_DESCRIBE);
    }
}

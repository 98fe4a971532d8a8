/*
 * Indexes the NPC-type templates by dungeon danger level when Awake runs, and tracks the lowest
 * and highest levels it indexes. CreateNewEnemy picks a random template from a level's own NPC
 * list or from that index, drops templates barred on eventful levels, and hands the choice to
 * CreateEntity. CreateEntity instantiates the prefab, builds the NPC from the template and scales
 * its HP and MP by difficulty. Awake must run before any enemy is created.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class NPCGenerator : MonoBehaviour
{
    /// <summary>
    /// Only an initial capacity for the dictionary; it does not limit which danger levels can be
    /// stored.
    /// </summary>
    private static readonly int NUM_MAX_LEVEL_DEPTH = 300;

    private int maxLevelDanger = 0;
    /// <summary>
    /// The bounds start at 0 and 50, so the minimum stays 50 unless some template lists a lower
    /// level; for example, templates only at 60 and 80 leave min 50 and max 80.
    /// </summary>
    private int minLevelDanger = 50;

    public GameObject entityPrefab;

    public Dictionary<int, List<NPCTemplate>> enemiesByDungeonLevelDanger = null;

    void Awake()
    {
        enemiesByDungeonLevelDanger = new Dictionary<int, List<NPCTemplate>>(NUM_MAX_LEVEL_DEPTH);
        List<NPCTemplate> templates = NPCRepository.GetAllEntitiesAvailable();
        foreach (NPCTemplate enemy in templates)
        {
            if (enemy.entityType.Equals(EntityType.NPC))
            {
                // Templates with no danger-level list are never indexed, so they can only spawn
                // through a level's own NPC list.
                if(enemy.dungeonLevelsAppearance.dungeonDangerLevels == null) continue;
                // Its allowed to be more than one
                foreach (int dungeonDangerLevel in enemy.dungeonLevelsAppearance.dungeonDangerLevels)
                {
                    List<NPCTemplate> templatesForThatLevel = null;
                    if (!enemiesByDungeonLevelDanger.TryGetValue(dungeonDangerLevel, out templatesForThatLevel))
                    {
                        templatesForThatLevel = new List<NPCTemplate>();
                        enemiesByDungeonLevelDanger.Add(dungeonDangerLevel, templatesForThatLevel);
                    }
                    templatesForThatLevel.Add(enemy);
                    maxLevelDanger = Mathf.Max(maxLevelDanger, dungeonDangerLevel); // Please, see WARNING note for .dungeonLevelsAppearance class NPCTemplate.
                    minLevelDanger = Mathf.Min(minLevelDanger, dungeonDangerLevel); // Please, see WARNING note for .dungeonLevelsAppearance class NPCTemplate.
                }
            }
        }
    }

    /// <summary>
    /// Create and returns a new enemy, or returns NULL if couldnt create.
    /// </summary>
    public NPC CreateNewEnemy(LevelMetaInfo levelInfo, int deviation, bool isEventfullLevel)
    {
        // Random in the entire Dungeon scale.
        if (levelInfo.enemiesLvlRange == null)
        {
            return null;
        }

        // The integer Random.Range excludes its upper bound, so adding 1 makes `to` reachable:
        // from 2 to 4 gives 2, 3 or 4.
        int levelForEntity = UnityEngine.Random.Range(levelInfo.enemiesLvlRange.from, (levelInfo.enemiesLvlRange.to + 1)); // Note, if from and to are the same, the system will return that value deterministically as Number classes are inclusive of their value ranges.

        // A negative danger level counts by its magnitude before clamping; for example, -7 becomes
        // 7.
        int dangerLevel = Mathf.Clamp(Mathf.Abs(levelInfo.dungeonDangerLevel), minLevelDanger, maxLevelDanger);
        // Falls back to the nearest lower indexed level: with levels 3 and 8 indexed, a request
        // for 6 steps through 5 and 4 to 3. This search runs even when the level supplies its own
        // NPC list.
        while (!enemiesByDungeonLevelDanger.ContainsKey(dangerLevel))
        {
            if (dangerLevel <= 0)
            {
                return null;
            }
            dangerLevel--;
        }

        // Secundary list
        List<NPCTemplate> entitiesForThisFloor = null;


        // Specific List?
        {
            if (levelInfo.GetNpcsThisDungeonCanHave() != null)
            {
                // Copies the list so the RemoveAll below cannot alter the level's list or the
                // shared index.
                entitiesForThisFloor = new List<NPCTemplate>(levelInfo.GetNpcsThisDungeonCanHave());
            }
            else
            {
                entitiesForThisFloor = new List<NPCTemplate>(enemiesByDungeonLevelDanger[dangerLevel]);
            }
        }

        // Halt
        if (isEventfullLevel)
        {
            entitiesForThisFloor.RemoveAll((template) => { return template.CanNotSpawnWhenEventfull(); });
        }

        if (entitiesForThisFloor.Count == 0)
        {
            return null;
        }

        // -- RANDOM ----

        NPCTemplate template_chosen =  entitiesForThisFloor[UnityEngine.Random.Range(0, entitiesForThisFloor.Count)];

        // CreateEntity returns an Entity, so the cast yields null if the component is not an NPC.
        return CreateEntity(template_chosen, levelForEntity) as NPC;
    }

    public Entity CreateEntity(NPCTemplate template, int NPCLevel)
    {
        if (template != null)
        {
            GameObject newEntityGameObj = Instantiate<GameObject>(entityPrefab);
            NPC npc = newEntityGameObj.GetComponent<NPC>();

            npc.BuildFromBaseEntity(template, NPCLevel);

            if (GameManager.instance.inEditorMode)
            {
                npc.SetIsEditorTemplate();
            }

            Difficulty currentDif;

            if (!GameManager.instance.inEditorMode)
            {
                currentDif = GameManager.instance.player.GetDifficulty();
            }
            else
            {
                // Editor mode has no player to query, so Medium difficulty is used.
                currentDif = Difficulty.Medium;
            }

            currentDif.AdjustEntityHPAndMP(npc);

            return npc;
        }

        return null;
    }
}

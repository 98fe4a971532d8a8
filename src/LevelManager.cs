/*
 * Owns the current level in cl and replaces it whenever a level is loaded, generated or emptied.
 * Each replacement unloads and destroys the previous level first. A saved copy for the running
 * game wins unless regeneration is forced; otherwise the campaign's metadata chooses between the
 * generator and a template file. It also places the player, runs per-tick NPC spawning and
 * merchant logic, and holds one-shot string triggers. Its two callback lists run on every
 * InformLevelLoadFinished and once in SetUpAfterPlayerLoaded respectively. Awake must run before
 * any subscription or trigger call, since it creates these collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static readonly string FROM_YAGXOR_THE_DEVOURER_INSIDE = "FROM_YAGXOR_THE_DEVOURER_INSIDE";

    public GameObject levelPrefab;

    public LevelGenerator levelGenerator;

    /// <summary>
    /// Nothing removes these callbacks, so subscribing the same action twice runs it twice per
    /// call.
    /// </summary>
    private List<Action> actionsOnLevelLoadFinish;

    private List<Action> oneTimeActionsOnPLayerAndLevelLoadFinish;

    private HashSet<String> triggers;

    public GameLog gameLog;

    [HideInInspector]
    public Level cl;

    private void Awake()
    {
        actionsOnLevelLoadFinish = new List<Action>();
        oneTimeActionsOnPLayerAndLevelLoadFinish = new List<Action>();
        triggers = new HashSet<string>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TriggerToggle(String key)
    {
        triggers.Add(key);
    }

    /// <summary>
    /// Consumes the key: the first check after TriggerToggle returns true and removes it, and later
    /// checks return false. Toggling a key repeatedly before a check still yields one true, because
    /// the set holds it once.
    /// </summary>
    public bool ContainsTriggerAndReset(String key)
    {
        if (triggers.Contains(key))
        {
            triggers.Remove(key);
            return true;
        }

        return false;
    }

    public void TickTime()
    {
        LevelMetaInfo mi = LevelMetaInfo.GetById(cl.levelId);

        // Relative shortfall of living NPCs against the level's average. With an average of 10 and
        // 5 alive it is 0.5, so the spawn chance becomes 1.5 times the base rate. With 20 alive it
        // is -1 and the chance drops to zero.
        float curEnAmDiff = (float)(mi.avgEnemyCount - cl.CurrentAmountOfLivingNPC()) / mi.avgEnemyCount;

        if (UnityEngine.Random.value < (1 + curEnAmDiff) * mi.npcGegenerationChancePerTimeTick)
        {
            levelGenerator.SpawnNewNPC(cl, mi, false, true);
        }

        if (cl.hasMagicianMerchant)
        {
            if (UnityEngine.Random.value <= mi.GetMagicianMerchantDisappearChance())
            {
                cl.DoMagicianMerchantDisappear();
            }

        } else if (!cl.IsWorldMap() && !GameManager.instance.inEditorMode && UnityEngine.Random.value <= mi.GetMagicianMerchantAppearChance())
        {
            Tile freeTile = this.TryToGetFreeTileInsideAnyRoom();
            if (freeTile != null)
            {
                SpawnMagicianMerchant(freeTile);
            }
        }

        if (cl.IsEventfullLevel())
        {
            mi.GetEventfullLevelConfigByType(cl.GetEventFullLevelType()).TickTime(cl);
        }
    }

    public void SpawnMagicianMerchant(Tile t)
    {
        levelGenerator.SpawnNewNPC(cl, 70, NPCRepository.MagicianMerchant, t);
    }

    public Tile TryToGetFreeTileInsideAnyRoom()
    {
        // Makes up to 10 random picks, so the same room can be tried repeatedly and a free tile
        // can be missed. Returns null after ten failures. An empty room list makes the first pick
        // throw.
        int count = 10;
        List<DungeonRoom> rooms = cl.GetRooms();

        while (count-- > 0)
        {
            DungeonRoom rand = rooms[UnityEngine.Random.Range(0, rooms.Count)];
            Tile freeRoomTile = rand.TryToGetEntityFreeTile();
            if (freeRoomTile != null) 
            {
                return freeRoomTile;
            }
        }

        return null;
    }

    public void InstantiateLevel(String levelId, LevelChange fromLevelChange)
    {
        InstantiateLevel(levelId, fromLevelChange, false);
    }

    public void InstantiateLevel(String levelId, LevelChange fromLevelChange, bool forceLevelRegeneration)
    {
        // A level already saved under the current game name is reloaded unless regeneration is
        // forced. Otherwise its metadata is looked up through the current campaign and the level
        // is generated.
        if (!forceLevelRegeneration && GameManager.instance.gameSaver.ContainsLevel(GameManager.instance.gameName, levelId))
        {
            TryToLoadLevel(levelId, fromLevelChange, GameManager.instance.gameName);
        } else
        {
            LevelMetaInfo levelInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(levelId);
            this.GenerateLevel(levelInfo, fromLevelChange, forceLevelRegeneration);
        }

        // The log location and difficulty UI are updated only during play, after cl has been
        // replaced.
        if (!GameManager.instance.inEditorMode)
        {
            this.gameLog.UpdateLocation(GetLevelTranslatedName());
        }

        if (!GameManager.instance.inEditorMode)
        {
            GameManager.instance.uiHandler.uiDungeonDifficulty.SetUp();
        }
    }

    public string GetLevelTranslatedName()
    {
        return this.cl.GetCorrespondingLevelMetaInfo().ToString();
    }

    public bool HasLevelRewardToGive()
    {
        // True only for an eventful level whose reward is not yet given and whose every exit has
        // been visited.
        return this.cl.IsEventfullLevel() && !cl.eventfullLevelRewardGiven && AllLevelChangesVisitedByPlayer();
    }

    public void RewardIfNeeded(Player e)
    {
        if (HasLevelRewardToGive())
        {
            LevelMetaInfo levelInfo = LevelMetaInfo.GetById(cl.levelId);
            BaseQuestReward simpleReward = levelInfo.GetEventfullLevelConfigByType(this.cl.GetEventFullLevelType()).GetQuestReward();
            if (simpleReward != null)
            {
                List<BaseQuestReward> rewards = new List<BaseQuestReward>();
                rewards.Add(simpleReward);

                GameManager.instance.uiHandler.uiQuestReward.SetUp(rewards, simpleReward.GetRewardTitle(e), simpleReward.GetRewardMessage(e), e);
            } else
            {
                cl.eventfullLevelRewardGiven = true;
            }
        }
    }

    public bool AllLevelChangesVisitedByPlayer()
    {
        // A level with no exits counts as fully visited. Once res is false, && skips reading the
        // remaining tiles' level changes.
        List<Tile> tilesWithExit = cl.GetTilesWithExit();

        bool res = true;
        foreach (Tile t in tilesWithExit)
        {
            res = res && t.levelChange.wasVisetedByPlayer;
        }

        return res;
    }

    private void TryToLoadLevel(String levelId, LevelChange fromLevelChange, String gameName)
    {
        if (cl != null)
        {
            cl.UnLoad();

            Destroy(cl.gameObject);
        }
        

        cl = InstatantiateNewLevel();
        GameManager.instance.gameSaver.LoadLevelFromFile(gameName, levelId, cl);

        if (fromLevelChange != null && !GameManager.instance.inEditorMode)
        {
            // Spawn tile, in order of preference: the exit leading back to the level just left,
            // then the level change's explicit target coordinates, then a random free room tile.
            Tile spawnLocation = cl.GetLevelChangeLocationByTargetLevel(fromLevelChange.thisLevelId);

            if (spawnLocation == null)
            {
                if (fromLevelChange.targetLocation != null)
                {
                    spawnLocation = GameManager.instance.GetCurrentLevel().tiles[fromLevelChange.targetLocation.x][fromLevelChange.targetLocation.y];
                }
                else
                {
                    spawnLocation = TryToGetFreeTileInsideAnyRoom();
                }
            }
            
            if (spawnLocation != null)
            {
                try
                {
                    // Another entity on the spawn tile is moved to the first walkable neighbour,
                    // or removed if no neighbour is walkable. The player itself is left in place.
                    // Errors here are only logged, so the player still gets moved afterwards.
                    if (spawnLocation.HasEntity() && spawnLocation.entity != GameManager.instance.player)
                    {
                        bool foundFreeTile = false;
                        foreach (Tile t in spawnLocation.GetNeighbors())
                        {
                            if (t.EntityCanWalkTo())
                            {
                                foundFreeTile = true;
                                spawnLocation.entity.ChangePositionTo(t, true, 0.0f);
                                break;
                            }
                        }

                        if (!foundFreeTile)
                        {
                            spawnLocation.RemoveEntity();
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }

            }
            else
            {
                Debug.LogError("No tile could be assigned to player... wtf");
            }

            GameManager.instance.player.ChangePositionTo(spawnLocation);
        }

        if (!GameManager.instance.inEditorMode)
        {
            // Here OnLoadFinish runs only during play, whereas GenerateLevel calls it in editor
            // mode too.
            cl.OnLoadFinish(LevelMetaInfo.GetById(levelId));
        }
    }

    private void TryToLoadLevelFromTemplate(LevelMetaInfo levelInfo, LevelChange fromLevelChange)
    {
        if (cl != null)
        {
            cl.UnLoad();

            Destroy(cl.gameObject);
        }

        cl = InstatantiateNewLevel();
        // A null game name is passed instead of the current game's name. The generator is then
        // given the new level before it scatters items over it.
        GameManager.instance.gameSaver.LoadLevelFromFile(null, levelInfo.id, cl);
        levelGenerator.SetCurrentLevel(cl);
        levelGenerator.LayoutItemsAtRandom(levelInfo);

        if (!GameManager.instance.inEditorMode)
        {
            Coordinates cor = cl.GetCorrespondingLevelMetaInfo().GetSpawnLocation();
            // The metadata's spawn coordinates are used only when the player is not arriving
            // through a level change.
            if (cor != null && fromLevelChange == null)
            {
                Tile spawnLocation = GameManager.instance.GetCurrentLevel().tiles[cor.x][cor.y];

                SetPlayer(spawnLocation);
            }
        }

        if (levelInfo.spawnAdditionalMonstersOnFirstLoad)
        {
            int enemyAmount = levelInfo.avgEnemyCount;
            // Passes the average minus 2 and plus 2 as bounds, for example 4 and 8 for an average
            // of 6.
            levelGenerator.LayoutEnemiesAtRandom(levelInfo, enemyAmount - 2, enemyAmount + 2, true);
        }
    }

    /**
     * Will be executed after the next call to SetUpAfterPlayerLoaded
     */
    public void SubscribeOneTimeEventOnPlayerLoaded(Action onLevelLoadFinish)
    {
        // Adding an action from inside one of these callbacks while SetUpAfterPlayerLoaded runs
        // them modifies the list during enumeration and throws.
        oneTimeActionsOnPLayerAndLevelLoadFinish.Add(onLevelLoadFinish);
    }

    /**
     * Will be executed on every call to InformLevelLoadFinished
     */
    public void SubscribeEventOnLevelLoadFinish(Action onLevelLoadFinish)
    {
        actionsOnLevelLoadFinish.Add(onLevelLoadFinish);
    }

    public void InformLevelLoadFinished()
    {
        foreach (Action a in actionsOnLevelLoadFinish)
        {
            a();
        }
    }

    public Level InstatantiateNewLevel()
    {
        GameObject levelGo = Instantiate(levelPrefab);
        Level l = levelGo.GetComponent<Level>();

        return l;
    }

    public void GenerateLevel(LevelMetaInfo levelInfo, LevelChange fromLevelChange)
    {
        GenerateLevel(levelInfo, fromLevelChange, false);
    }

    public void GenerateLevel(LevelMetaInfo levelInfo, LevelChange fromLevelChange, bool forceLevelRegeneration)
    {
        if (cl != null)
        {
            cl.UnLoad();

            Destroy(cl.gameObject);
        }

        cl = InstatantiateNewLevel();

        if (levelInfo.isGenerated)
        {
            // The generator builds and returns its own level, which replaces the instance created
            // just above.
            cl = levelGenerator.SetupScene(levelInfo, fromLevelChange, forceLevelRegeneration);
        }
        else
        {
            TryToLoadLevelFromTemplate(levelInfo, fromLevelChange);
        }

        cl.OnLoadFinish(levelInfo);
    }

    public void SetPlayer(Tile spawnLocation)
    {
        GameManager.instance.playerGO.transform.position = new Vector3(spawnLocation.transform.position.x, spawnLocation.transform.position.y, 0.0f);
        Player p = GameManager.instance.player;
        p.transform.position = GameManager.instance.playerGO.transform.position;
        p.tile = spawnLocation;

        // Cleared before the level is informed and line of sight recomputed, so nothing seen on
        // the previous level carries over.
        p.canView.Clear();

        cl.InformOfPlayer(spawnLocation, p);

        p.UpdateLoS();
    }

    public void InstantiateEmptyLevel()
    {
        if (cl != null)
        {
            cl.UnLoad();

            Destroy(cl.gameObject);
        }

        GameObject levelGo = Instantiate(levelPrefab);
        cl = levelGo.GetComponent<Level>();

        // The level returned by SetupEmptyScene replaces the instance just created from the
        // prefab.
        cl = levelGenerator.SetupEmptyScene();
    }

    public Level GetCurrentLevel()
    {
        return cl;
    }

    public void SetUpAfterPlayerLoaded(Player p)
    {
        if (!GameManager.instance.inEditorMode)
        {
            HashSet<Trap> traps = cl.GetTraps();
            foreach (Trap t in traps)
            {
                // Only traps this player had already discovered get their visual effect restored.
                if (t.WasDiscoveredBy(p))
                {
                    t.SetDiscoveredFX();
                }
            }

            if (cl.IsWorldMap())
            {
                p.transform.localScale = WorldMetaInfo.WM_SCALE;
            } else
            {
                p.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            foreach (BaseQuest quest in p.unfinishedQuests.Values)
            {
                foreach (BaseQuestRequirement qr in quest.questRequirements)
                {
                    qr.OnLevelLoaded(quest);
                }
            }

            // One-shot actions run after quest requirements react to the load, then are cleared,
            // so each runs for a single load. In editor mode they stay queued.
            foreach (Action a in oneTimeActionsOnPLayerAndLevelLoadFinish)
            {
                a();
            }

            oneTimeActionsOnPLayerAndLevelLoadFinish.Clear();
        }

        // Runs in editor mode as well. A level without metadata, or whose metadata has no
        // OnLoadAction, is skipped.
        LevelMetaInfo levelMeta = GetCurrentLevel().GetCorrespondingLevelMetaInfo();

        if (levelMeta != null) {
            if (levelMeta.OnLoadAction != null)
            {
                levelMeta.OnLoadAction();
            }
            
        }
    }

    public int GetTimePerTurnInMinutes()
    {
        return cl.GetTimePerTurnInMinutes();
    }
}

/*
 * Builds a playable level into the current Level object, either generating a fresh dungeon or
 * keeping a saved one, and then dressing it. SetupScene drives the whole pass. BoardSetup creates
 * the tile grid and runs a layout builder. Exits are then placed and carved so they can be
 * reached, and layered dungeons are pasted in. After that the player, items, enemies and holes are
 * placed, and last come rooms, corridors, fences and altars. Most methods read and write the
 * shared field cl, so SetupScene, SetupEmptyScene or SetCurrentLevel must set it before they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// MonoBehaviour whose inspector fields supply the prefabs and the room feature generator used
/// while building levels.
/// </summary>
public class LevelGenerator : MonoBehaviour {

	/// <summary>
	/// Handed to BaseDungeonBuilder.Setup in Awake.
	/// </summary>
	[SerializeField] public GameObject roomPrefab;
	/// <summary>
	/// Tile prefab for every theme except WORLD_MAP, which uses worldMapTilePrefab instead (see
	/// GetTilePrefab).
	/// </summary>
	[SerializeField] public GameObject tilePrefab;
	[SerializeField] public GameObject worldMapTilePrefab;
	/// <summary>
	/// Turns chosen rooms into special rooms in SetupSpecialRooms; its return value decides whether
	/// the room is flagged special.
	/// </summary>
	[SerializeField] public RoomFeatureGenerator roomFeatureGenerator;
	/// <summary>
	/// Copied into doorPrefabByType in Awake; each door type may appear only once, since
	/// Dictionary.Add throws on a duplicate key.
	/// </summary>
	[SerializeField] public DoorPrefab[] doorTypes;
	/// <summary>
	/// Copied into lvlChangePrefabByType in Awake under the same one-entry-per-type rule.
	/// </summary>
	[SerializeField] public LevelChangePrefab[] levelChanges;

	/// <summary>
	/// CreateAltar picks one of these uniformly at random for each altar.
	/// </summary>
	private static readonly TileInteractable.Id[] altarOptions = new TileInteractable.Id[] {
		TileInteractable.Id.AncientAltarOfTheArcane,
		TileInteractable.Id.AncientAltarOfTheWarrior,
		TileInteractable.Id.AncientAltarOfTheNimble
	};

	/// <summary>
	/// PutPylonObject picks one of these pylon templates uniformly at random.
	/// </summary>
	private static readonly NPCTemplate.Id[] PYLON_OPTIONS = new NPCTemplate.Id[] {
		NPCTemplate.Id.PylonOfBeaming,
		NPCTemplate.Id.PylonOfHealthRegeneration,
		NPCTemplate.Id.PylonOfManaRegeneration,
		NPCTemplate.Id.PylonOfResistance
	};

	/// <summary>
	/// Static, so every instance shares these lookups, and each Awake replaces them; they stay null
	/// until the first Awake runs.
	/// </summary>
	private static Dictionary<Door.DoorGraphics, GameObject> doorPrefabByType;
	private static Dictionary<LevelChange.LvlChangeType, GameObject> lvlChangePrefabByType;

	/// <summary>
	/// Serializable pair of integer bounds; the constructor takes the minimum first although it
	/// assigns the maximum first.
	/// </summary>
	[Serializable]
	public class Count {

		public int minimum;
		public int maximum;

		public Count(int min, int max) {
			maximum = max;
			minimum = min;
		}

	}

	/// <summary>
	/// One inspector row pairing door graphics with the prefab to instantiate for it.
	/// </summary>
	[Serializable]
	public struct DoorPrefab {

		public Door.DoorGraphics type;
		public GameObject doorGO;
	}
	
	/// <summary>
	/// One inspector row pairing a level change type with its prefab.
	/// </summary>
	[Serializable]
	public struct LevelChangePrefab {

		public LevelChange.LvlChangeType lvlChangeType;
		public GameObject levelChangeGO;
	}

	/// <summary>
	/// The level under construction, which most methods here read and mutate; SetupScene,
	/// SetupEmptyScene and SetCurrentLevel set it.
	/// </summary>
	private Level cl;
	/// <summary>
	/// Parent object for the collider boxes SplitPainter makes; it is created on first use when
	/// unset.
	/// </summary>
	public GameObject frame;

	/// <summary>
	/// Builds both prefab lookups from the inspector arrays; a repeated type in either array makes
	/// Add throw and stops Awake.
	/// </summary>
	void Awake(){
		// Passes the room prefab and Wooden as the door graphics to the shared builder setup
		// before any level is generated.
		BaseDungeonBuilder.Setup(this.roomPrefab, Door.DoorGraphics.Wooden);
        doorPrefabByType = new Dictionary<Door.DoorGraphics, GameObject>();
        for (int i = 0; i < doorTypes.Length; i++) {
            doorPrefabByType.Add(doorTypes[i].type, doorTypes[i].doorGO);
        }
        lvlChangePrefabByType = new Dictionary<LevelChange.LvlChangeType, GameObject>();
        for (int i = 0; i < levelChanges.Length; i++) {
	        lvlChangePrefabByType.Add(levelChanges[i].lvlChangeType, levelChanges[i].levelChangeGO);
        }

        
	}

	/// <summary>
	/// Despite its name, this overload returns the door prefab for a door graphics type; a missing
	/// entry logs an error and returns null, so callers must handle null.
	/// </summary>
	public GameObject GetlevelChangePrefab(Door.DoorGraphics doorType) {
        GameObject doorPrefab = null;
        doorPrefabByType.TryGetValue(doorType, out doorPrefab);
        if(doorPrefab == null) {
            Debug.LogError("Door type " + doorType + " has no prefab asigned!");
        }
        return doorPrefab;
	}
	
	/// <summary>
	/// Returns the prefab for a level change type, or logs an error and returns null when none was
	/// assigned in levelChanges.
	/// </summary>
	public GameObject GetlevelChangePrefab(LevelChange.LvlChangeType lvlChangeType) {
		GameObject lvlChangePrefab = null;
		lvlChangePrefabByType.TryGetValue(lvlChangeType, out lvlChangePrefab);
		if(lvlChangePrefab == null) {
			Debug.LogError("Level Change type " + lvlChangeType + " has no prefab asigned!");
		}
		return lvlChangePrefab;
	}

	/// <summary>
	/// Instantiates the level change prefab at the tile's position and parents it to the tile, so
	/// it follows the tile's transform and is destroyed along with it.
	/// </summary>
	public LevelChange CreateLevelChange(LevelMetaInfo currentLevelMetaInfo, LevelMetaInfo targetLevelMetaInfo, Tile tile, LevelChange.LvlChangeType lvlChangeType, Coordinates endCoordinates, bool drawOnTopOfPlayer) {
		GameObject levelChangePrefab = GetlevelChangePrefab(lvlChangeType);
		GameObject levelChangeGO = Instantiate(levelChangePrefab,
			tile.gameObject.transform.position,
			Quaternion.identity);
		levelChangeGO.gameObject.transform.SetParent(tile.transform);
		LevelChange levelChange = GetScript(lvlChangeType, levelChangeGO);
		
		// An auto-created level's exit with no end coordinates and no known target gets the next
		// level's meta info created for it here.
		if(endCoordinates == null && targetLevelMetaInfo == null && currentLevelMetaInfo.autoCreated) {
			targetLevelMetaInfo = DungeonMetaInfoCreator.CreateNextLevelMetaInfo(currentLevelMetaInfo);
		}

		// Runs after the auto-created target may have been filled in, so SetUp receives the final
		// target meta info.
		levelChange.SetUp(currentLevelMetaInfo, targetLevelMetaInfo, tile, lvlChangeType, endCoordinates, drawOnTopOfPlayer);
		return levelChange;
	}

	/// <summary>
	/// FinalPortal prefabs carry an ActivableLevelChange component, which is returned as a
	/// LevelChange; every other type uses its plain LevelChange component.
	/// </summary>
	public LevelChange GetScript(LevelChange.LvlChangeType lvlChangeType, GameObject levelChangeGO) {
		if (lvlChangeType == LevelChange.LvlChangeType.FinalPortal) {
			return levelChangeGO.GetComponent<ActivableLevelChange>();
		}
		return levelChangeGO.GetComponent<LevelChange>();
	}

	/// <summary>
	/// Forwards with forceLevelRegeneration false, so a level already in the save is kept rather
	/// than regenerated.
	/// </summary>
	public Level SetupScene(LevelMetaInfo levelInfo, LevelChange fromLevelChange) {
		return SetupScene(levelInfo, fromLevelChange, false);
	}
	
	/// <summary>
	/// Prepares cl for levelInfo. The tile matrix is sized before any tile exists. When
	/// regeneration is forced, or the save has no level with this game name and level id, the whole
	/// generation block runs. Otherwise it is skipped, and only the one-way exit hook, the
	/// first-load action and the decoration steps below run on cl as it stands.
	/// </summary>
	public Level SetupScene(LevelMetaInfo levelInfo, LevelChange fromLevelChange, bool forceLevelRegeneration) {
        GameSaver gameSaver = GameManager.instance.gameSaver;
		cl = GameManager.instance.GetCurrentLevel();
		cl.SetUpTileMatrix(levelInfo.width, levelInfo.height);
		cl.SetTheme(levelInfo.dungeonTheme);
		cl.levelId = levelInfo.id;
		if(forceLevelRegeneration || !gameSaver.ContainsLevel(GameManager.instance.gameName, cl.levelId)) {
			BoardSetup(true, levelInfo);
			List<Tile> tilesWithExits = GenerateDungeonExists(levelInfo, fromLevelChange);

			// For the exit that leads back to the level the player came from, each side's
			// targetLocation is pointed at the other side's tile unless the origin ignores target
			// locations; every exit is also offered extra rewards.
			if (fromLevelChange != null && tilesWithExits != null) {
				foreach (Tile t in tilesWithExits) {
					if (t.levelChange.targetLevelId.Equals(fromLevelChange.thisLevelId)) {
						if (!fromLevelChange.IgnoresLevelChangeTargetLocation()) {
							t.levelChange.targetLocation = new Coordinates(fromLevelChange.tile.x, fromLevelChange.tile.y);
							fromLevelChange.targetLocation = new Coordinates(t.levelChange.tile.x, t.levelChange.tile.y);
						}
					}

					CheckOutExtraRewards(levelInfo, t);
				}
			}
			// Layered dungeons are pasted before the player is placed, so placement and carving
			// see the final tiles.
			SetupLayeredDungeons(levelInfo);
				
			Tile playerPlacementTile = null;
			// Outside the editor the player starts on the exit that leads back to the origin
			// level. If there is none, or the origin ignores target locations, the player starts
			// on a random free tile, and the origin's targetLocation then records where the player
			// landed.
			if(!GameManager.instance.inEditorMode) {
				if(fromLevelChange != null && !fromLevelChange.IgnoresLevelChangeTargetLocation()) {
					string fromLvlChangeTarget = fromLevelChange.thisLevelId;
					playerPlacementTile = cl.GetLevelChangeLocationByTargetLevel(fromLvlChangeTarget);
				}
				if(playerPlacementTile == null) {
					playerPlacementTile = cl.GetRandomFreeTileForEntityPlacement();
				}
				GameManager.instance.levelManager.SetPlayer(playerPlacementTile);
				if(playerPlacementTile != null && fromLevelChange != null) {
					fromLevelChange.targetLocation = new Coordinates(playerPlacementTile.x, playerPlacementTile.y);
				}
			}
			
			// Items are laid out before enemies and before room decoration, so later steps treat
			// their tiles as occupied.
			LayoutItemsAtRandom(levelInfo);
			// Random.value is rolled against the level's eventful chance; on success one
			// configuration is picked uniformly and its event type is stored, otherwise the type
			// is None.
			if(levelInfo.CanBeEventfullLevel() && Random.value < levelInfo.GetEventfullLevelChance()) {
				BaseEventfullLevelConfiguration[] eventfullConfs = levelInfo.GetEventfullLevelConfigurations();
				BaseEventfullLevelConfiguration eventSetup = eventfullConfs[Random.Range(0, eventfullConfs.Length)];
				cl.SetEventfullLevelType(eventSetup.GetEventType());
			} else {
				cl.SetEventfullLevelType(BaseEventfullLevelConfiguration.Type.None);
			}
			
			// Enemy count spans avgEnemyCount ±2 inclusive; for example an average of 6 gives 4 to
			// 8 enemies, spawned away from the player.
			int avgEnemyCount = levelInfo.avgEnemyCount;
			LayoutEnemiesAtRandom(levelInfo, avgEnemyCount - 2, avgEnemyCount + 2, true);

			if (!GameManager.instance.inEditorMode) {
			    // Holes only lead to target levels with a greater dungeonDepth. Stages are drawn
			    // with replacement, so one stage can receive several holes. When any stage
			    // qualifies, the loop runs exactly numberOfHoles times; for example a drawn count
			    // of 2 with two deeper stages makes two AddRandomHole calls, possibly with the
			    // same id.
			    if (levelInfo.CanHaveHoles()) {
			        if (levelInfo.GetGoesToLevelsAndLocations() != null && levelInfo.GetGoesToLevelsAndLocations().Count > 0) {
			            float[] probs = levelInfo.GetHoleAmountDistributionArray();
			            int numberOfHoles = RandomFromDistribution.RandomChoiceFollowingDistribution(new List<float>(probs));
			            if (numberOfHoles > 0) {
			                List<LevelMetaInfo> worldStages = new List<LevelMetaInfo>();
			                foreach (string lvlInfoId in levelInfo.GetGoesToLevelsAndLocations().Keys) {
			                    LevelMetaInfo worldInfo = LevelMetaInfo.GetById(lvlInfoId);
			                    if (levelInfo.dungeonDepth < worldInfo.dungeonDepth) {
			                        worldStages.Add(worldInfo);
			                    }
			                }
			                while (worldStages.Count > 0 && numberOfHoles-- > 0) {
			                    int index = Random.Range(0, worldStages.Count);
			                    LevelMetaInfo stage = worldStages[index];
			                    AddRandomHole(levelInfo, stage.id);
			                }
			            }
			        }
			    }
			}

			// Carving chains reachability: the first exit is joined to the player's tile, then
			// each exit to the next. With three exits this carves 0→player, 0→1 and 1→2.
			if (tilesWithExits != null && tilesWithExits.Count > 0) {
				if(playerPlacementTile != null) {
					Tile.CarveTowardTileUntilRechable(levelInfo, tilesWithExits[0], playerPlacementTile);
				}
                for (int i = 0; i < tilesWithExits.Count - 1; i++) {
					Tile.CarveTowardTileUntilRechable(levelInfo, tilesWithExits[i], tilesWithExits[i + 1]);
				}
			}
		}

		// Attached only when no first-load action exists yet. The action adds an InfiniteDungeon
		// one-way exit anywhere, aimed at a new generated id one relative depth deeper, and then
		// re-chains carving between all exits. Carving errors are logged instead of aborting the
		// load.
		if (levelInfo.autoCreatedOneWayOnly && levelInfo.OnFirstLoadAction == null) {
			levelInfo.WithOnFirstLoadAction(() => {
                GameManager.instance.levelManager.levelGenerator.AddOneWayExitToLocation(levelInfo, DungeonMetaInfoCreator.GetGeneratedLevelId(GameManager.instance.currentGameInfo.GetNewRandomDungeonId(), levelInfo.autoCreatedRelativeDepth + 1), DungeonLocation.ANYWHERE, LevelChange.LvlChangeType.InfiniteDungeon, true, null);
                try {
					Level level = GameManager.instance.GetCurrentLevel();
					List<Tile> tilesWithExits = level.GetTilesWithExit();
					if (tilesWithExits != null && tilesWithExits.Count > 0) {
						for (int i = 0; i < tilesWithExits.Count - 1; i++) {
							Tile.CarveTowardTileUntilRechable(levelInfo, tilesWithExits[i], tilesWithExits[i + 1]);
						}
					}
				}catch(Exception e) {
					Debug.LogError(e);
				}
			});
		}

		// Runs on every SetupScene call that reaches here with an action set, whether the level
		// was generated or kept.
		if (levelInfo.OnFirstLoadAction != null) {
			levelInfo.OnFirstLoadAction.Invoke();
		}
		
		GameManager.instance.twitchManager.OnLevelFirstLoadChangeCheck();

		// Rooms are decorated before corridors. Fences apply only to RegularDungeonType, and
		// altars come last so they see the special flags set during room setup.
		SetUpRooms(levelInfo, cl);
		SetUpCorridors(levelInfo, cl);
		if (levelInfo.GetDungeonType() is RegularDungeonType) {
			SetUpFences(levelInfo, cl);
		}
		CreateAltars(levelInfo, cl, cl.GetRooms());
		
		return cl;
	}

	/// <summary>
	/// Converts wall runs into light-passing fences with the level's replace chance. One roll
	/// covers a whole border side of a regular, non-special room, or a whole corridor, so each side
	/// or corridor changes as a unit. For example, with a chance of 0.3 each of a room's sides has
	/// its own 30% roll.
	/// </summary>
	private void SetUpFences(LevelMetaInfo metaLevelInfo, Level cl) {
		float chanceOfFenceReplace = metaLevelInfo.GetChanceOfFenceSectionReplace();
		if(chanceOfFenceReplace > 0) {
			List<DungeonRoom> rooms = cl.GetRooms();
			if (rooms != null) {
				for (int i = 0; i < rooms.Count; i++) {
					DungeonRoom r = rooms[i];
					if (!r.isIrregular && !r.isSpecial) {
						Dictionary<DungeonRoom.Border, List<Tile>> tilesByBorder = r.GetBorderTilesByBorder();
						foreach (List<Tile> tiles in tilesByBorder.Values) {
							if(Random.value < chanceOfFenceReplace) {
								for (int j = 0; j < tiles.Count; j++) {
									if (RegularDungeonBuilder.CanPutFence(tiles[j])) {
										tiles[j].RemoveObstruction();
										tiles[j].AddNoneLightBlockingObstructionAndRerender();
									}
								}
							}
						}
					}
				}
			}

			List<List<Tile>> corridors = cl.GetCorridors();
			if (corridors != null) {
				for (int i = 0; i < corridors.Count; i++) {
					List<Tile> c = corridors[i];
					// Only corridors longer than two tiles qualify. When the first two tiles share
					// x the corridor runs vertically, so fences go on the left and right
					// neighbours; otherwise they go on the top and bottom neighbours.
					if (c.Count > 2) {
						if (Random.value < chanceOfFenceReplace) {
							if (c[0].x == c[1].x) {
								for (int j = 0; j < c.Count; j++) {
									// Each neighbour loses its wall and gets a light-passing
									// obstruction. Its neighbours' masks are then updated and it
									// is re-rendered, so adjacent walls draw joined correctly.
									if (RegularDungeonBuilder.CanPutFence(c[j].rightNeighbour)) {
										 c[j].rightNeighbour.RemoveObstruction();
										 c[j].rightNeighbour.CreatePassingLightObstruction(true);
										 c[j].rightNeighbour.UpdateNeighboursObstructionMask();
										 c[j].rightNeighbour.RenderWallAndNeighboursProperly();
									}
									if (RegularDungeonBuilder.CanPutFence(c[j].leftNeighbour)) {
										c[j].leftNeighbour.RemoveObstruction();
										c[j].leftNeighbour.CreatePassingLightObstruction(true);
										c[j].leftNeighbour.UpdateNeighboursObstructionMask();
										c[j].leftNeighbour.RenderWallAndNeighboursProperly();
									}
								}
							} else {
								for (int j = 0; j < c.Count; j++) {
									if (RegularDungeonBuilder.CanPutFence(c[j].topNeighbour)) {
										c[j].topNeighbour.RemoveObstruction();
										c[j].topNeighbour.CreatePassingLightObstruction(true);
										c[j].topNeighbour.UpdateNeighboursObstructionMask();
										c[j].topNeighbour.RenderWallAndNeighboursProperly();
									}
									if (RegularDungeonBuilder.CanPutFence(c[j].bottomNeighbour)) {
										c[j].bottomNeighbour.RemoveObstruction();
										c[j].bottomNeighbour.CreatePassingLightObstruction(true);
										c[j].bottomNeighbour.UpdateNeighboursObstructionMask();
										c[j].bottomNeighbour.RenderWallAndNeighboursProperly();
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Places bonus rewards only around the exit whose target equals exitLevelToAsignExtraRewards.
	/// Candidate tiles come from GetAround with radius 4 and must be free of walls, doors, items,
	/// level changes and interactables. They are shuffled so the rewards scatter.
	/// </summary>
	private void CheckOutExtraRewards(LevelMetaInfo levelInfo, Tile t) {
		if (levelInfo.exitLevelToAsignExtraRewards != null && t.levelChange.targetLevelId.Equals(levelInfo.exitLevelToAsignExtraRewards)) {
			HashSet<Tile> nearTiles = Tile.GetAround(t, 4, true);
			List<Tile> nearClearTiles = new List<Tile>();
			foreach (Tile tile in nearTiles) {
				if (tile != null && !tile.HasObstruction() && !tile.HasDoor() && !tile.HasAnyItem() &&
				    !tile.HasLevelChange() && !tile.HasInteractable()) {
					nearClearTiles.Add(tile);
				}
			}
			nearClearTiles.Shuffle();
			// Greater chests are placed first, then lesser chests, then coins, each using up one
			// tile; rewards beyond the tile supply are dropped. For example, 5 clear tiles with 2
			// greater, 2 lesser and 3 coin rewards yield 2, 2 and 1.
			for (int i = 0; i < levelInfo.numGreaterTreasuresRewards; i++) {
				if (nearClearTiles.Count > 0) {
					Chest chest = CreateGreaterChest(nearClearTiles[0]);
					chest.SetUpChest(1);
					nearClearTiles[0].AddInteractable(chest);
					nearClearTiles.RemoveAt(0);
				}
			}
			for (int i = 0; i < levelInfo.numLesserTreasuresRewards; i++) {
				if (nearClearTiles.Count > 0) {
					Chest chest = CreateLesserChest(nearClearTiles[0]);
					chest.SetUpChest(1);
					nearClearTiles[0].AddInteractable(chest);
					nearClearTiles.RemoveAt(0);
				}
			}
			for (int i = 0; i < levelInfo.numCoinsRewards; i++) {
				if (nearClearTiles.Count > 0) {
					// Each coin reward is a GoldCoins item created at the level's danger level.
					nearClearTiles[0].AddItem(GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.GoldCoins, levelInfo.dungeonDangerLevel));
					nearClearTiles.RemoveAt(0);
				}
			}
		}
	}

	/// <summary>
	/// A hole is a one-way Hole exit on a random room tile. When endLocationCoordinates is null the
	/// resulting level change ignores target locations.
	/// </summary>
	public void AddRandomHole(LevelMetaInfo levelInfo, string targetLocation, Coordinates endLocationCoordinates) {
		AddOneWayExitToLocation(levelInfo, targetLocation, DungeonLocation.ANYWHERE, LevelChange.LvlChangeType.Hole, false, endLocationCoordinates);
	}

	public void AddRandomHole(LevelMetaInfo levelInfo, string targetLocation) {
		AddRandomHole(levelInfo, targetLocation, null);
	}

	/// <summary>
	/// Chooses how many rooms become special and hands them to the feature generator. The draw is
	/// normal around the level's average with deviation 1, and is capped at rooms − exits − 1.
	/// Rooms with exits, rooms that are not well formed, and the player's room outside the editor
	/// are excluded. For example, 8 rooms and 2 exits cap the count at 5, so a draw of 7 becomes 5.
	/// </summary>
	private void SetupSpecialRooms(LevelMetaInfo levelInfo, Level cl) {
		if(cl.GetRooms() != null && cl.GetRooms().Count > 1 && levelInfo.CanHaveSpecialRooms()) {
			float avgNumSpecialRooms = levelInfo.GetAvgNumSpecialRooms();
			int numSpecialRooms = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgNumSpecialRooms, 1));
			List<Tile> tilesWithExits = cl.GetTilesWithExit();
			if (cl.GetRooms().Count - tilesWithExits.Count - 1 < numSpecialRooms) {
				numSpecialRooms = Mathf.Max(0, cl.GetRooms().Count - tilesWithExits.Count - 1);
			}
			if (numSpecialRooms > 0) {

				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(cl.GetRooms());
				foreach (Tile t in tilesWithExits) {
					roomsLeft.Remove(t.room);
				}
				
				roomsLeft.RemoveAll(r => !r.IsWellFormed());

				if (!GameManager.instance.inEditorMode) {
					roomsLeft.RemoveAll(r => r.IncludesTile(GameManager.instance.player.tile));
				}

				roomsLeft.Shuffle();

				if (roomsLeft.Count > 0) {
					for (int i = 0; i < numSpecialRooms && i < roomsLeft.Count; i++) {
						DungeonRoom r = roomsLeft[i];
						// A room becomes special only when the generator reports success;
						// otherwise it stays regular.
						r.isSpecial = roomFeatureGenerator.GenerateRandomFeature(r, cl, levelInfo);
					}
				}
			}
		}
	}

	/// <summary>
	/// Breaks up the borders of randomly chosen non-special rooms. The count is drawn normally with
	/// deviation 1 and limited to the rooms available.
	/// </summary>
	private static void SetupIrregularRooms(LevelMetaInfo levelInfo, Level cl) {
		if(cl.GetRooms() != null && cl.GetRooms().Count > 1 && levelInfo.CanHaveIrregularRooms()) {
			float avgNumSpecialRooms = levelInfo.GetAvgNumIrregularRooms();
			int numIrregularRooms = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgNumSpecialRooms, 1));
			if (numIrregularRooms > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(cl.GetRooms());
				roomsLeft.RemoveAll(t => t.isSpecial);
				roomsLeft.Shuffle();
				if (roomsLeft.Count > 0) {
					numIrregularRooms = Mathf.Min(roomsLeft.Count, numIrregularRooms);
					for (int i = 0; i < numIrregularRooms; i++) {
						DungeonRoom r = roomsLeft[i];
						if (!r.isSpecial) {
							foreach (Tile t in r.GetBorderTiles()) {
								// Each border tile has a 60% chance of change. If chosen, its
								// non-outer wall and any doors on it or its neighbours are
								// removed, and each neighbour's non-outer wall falls with 35%
								// chance. Outer walls are never removed, so the level stays
								// enclosed.
								if(Random.value < 0.6f) {
									if (t.HasObstruction() && !t.obstruction.isOuter) {
										t.RemoveObstruction();
										foreach (Tile n in t.GetNeighbors()) {
											if (n.HasDoor()) {
												n.RemoveDoor();
											}
										}
									}
									if(t.HasDoor()) {
										t.RemoveDoor();
									}
									foreach (Tile n in t.GetNeighbors()) {
										if (n != null) {
											if (n.HasObstruction() && !n.obstruction.isOuter && Random.value < 0.35f) {
												n.RemoveObstruction();
											}
											if(n.HasDoor()) {
												n.RemoveDoor();
											}
										}
									}
								}
							}

							// Flagging the room irregular makes SetUpFences skip it.
							r.isIrregular = true;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// The altar id is drawn even when the tile is unusable. An altar is added only when the tile
	/// has no door, item, level change or interactable, and only when the created interactable
	/// casts to AncientAltarOfPower.
	/// </summary>
	public void CreateAltar(Tile tileForAltar) {
		AncientAltarOfPower ancientAltar = null;
		TileInteractable.Id altarId = altarOptions[Random.Range(0, altarOptions.Length)];
		if (tileForAltar != null && !tileForAltar.HasDoor() && !tileForAltar.HasAnyItem() && !tileForAltar.HasLevelChange() && !tileForAltar.HasInteractable()) {
			ancientAltar = GameManager.instance.tileInteractableManager.CreateNewInteractable(tileForAltar, altarId) as AncientAltarOfPower;
		}
		if (ancientAltar != null) {
			ancientAltar.SetUp(tileForAltar, altarId);
			tileForAltar.AddInteractable(ancientAltar);
		}
	}

	/// <summary>
	/// A roll under 0.05 gives a golden chest, so about 1 in 20; otherwise a wooden chest is made.
	/// An ineligible or null tile yields no chest and nothing is added. The unlock chance comes
	/// from the level's danger level.
	/// </summary>
	private void CreateChest(LevelMetaInfo levelInfo, Level cl, Tile tileForChest) {
		float r = Random.value;
		Chest chest = null;
		if (r < 0.05f) {
			chest = CreateGreaterChest(tileForChest);
		} else {
			chest = CreateLesserChest(tileForChest);
		}

		if (chest != null) {
			chest.SetUpChest(Formulas.GetChestUnlockChance(levelInfo.dungeonDangerLevel));
			tileForChest.AddInteractable(chest);
		}
	}

	/// <summary>
	/// Returns a new golden chest for an empty tile, or null when the tile is null or holds a door,
	/// item, level change or interactable; the caller adds it to the tile.
	/// </summary>
	public Chest CreateGreaterChest(Tile tileForChest) {
		if (tileForChest != null && !tileForChest.HasDoor() && !tileForChest.HasAnyItem() && !tileForChest.HasLevelChange() &&
		    !tileForChest.HasInteractable()) {
			return GameManager.instance.tileInteractableManager.CreateNewInteractable(tileForChest, TileInteractable.Id.GoldenChest) as Chest;
		}
		return null;
	}
	
	/// <summary>
	/// Same eligibility rules as CreateGreaterChest, but the chest is wooden.
	/// </summary>
	public Chest CreateLesserChest(Tile tileForChest) {
		if (tileForChest != null && !tileForChest.HasDoor() && !tileForChest.HasAnyItem() && !tileForChest.HasLevelChange() &&
		    !tileForChest.HasInteractable()) {
			return GameManager.instance.tileInteractableManager.CreateNewInteractable(tileForChest, TileInteractable.Id.WoodenChest) as Chest;
		}
		return null;
	}
	
	/// <summary>
	/// Spawns a randomly chosen pylon NPC, only on a tile that IsTotalyFree reports as free.
	/// </summary>
	private void PutPylonObject(Level cl, Tile tileForObject, int objLevel) {
		if(tileForObject.IsTotalyFree()) {
			SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(PYLON_OPTIONS[UnityEngine.Random.Range(0, PYLON_OPTIONS.Length)]), tileForObject);
		}
	}
	
	
	/// <summary>
	/// Dungeon-like themes get a Barricade NPC and any other theme a VineWall, only on a tile that
	/// IsTotalyFree reports as free.
	/// </summary>
	private void PutObstructionObject(Level cl, Tile tileForObject, int objLevel, LevelMetaInfo levelInfo) {
		if(tileForObject.IsTotalyFree()) {
			if (levelInfo.dungeonTheme.IsSomeKindOfDungeonType()) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.Barricade), tileForObject);
			} else {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.VineWall), tileForObject);
			}
		}
	}

	/// <summary>
	/// Picks a destroyable NPC from one roll: crate 20%, barrel 65%, rat barrel 6%, rat crate 4%,
	/// exploding barrel 3% and exploding crate 2%. Tiles with a trap, item or door are skipped.
	/// </summary>
	private void PutDestroyableObjetc(Level cl, Tile tileForObject, int objLevel) {
		if (tileForObject != null && !tileForObject.HasTrap() && !tileForObject.HasAnyItem() && !tileForObject.HasDoor()) {
			float r = Random.value;
			if (r < 0.2f) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.WoodenCrate), tileForObject);
			} else if (r < 0.85f) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.Barrel), tileForObject);
			} else if (r < 0.91f) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.RatFilledBarrel), tileForObject);
			} else if (r < 0.95f) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.RatFilledWoodenCrate), tileForObject);
			} else if (r < 0.98f) {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.ExplodingBarrel), tileForObject);
			} else {
				SpawnNewNPC(cl, objLevel, NPCTemplate.GetNPCTemplateById(NPCTemplate.Id.ExplodingWoodenCrate), tileForObject);
			}
		}
	}

	/// <summary>
	/// Runs three independent passes: barrels and boxes, path obstructions, and pylons. Each count
	/// is a rounded normal draw with deviation 1. Each object's level is drawn from enemiesLvlRange
	/// inclusive. Each placement tries one free tile in a random non-special room, or a level-wide
	/// free tile when no such room exists. A tile that is null or holds a level change is skipped
	/// without a retry.
	/// </summary>
	private void CreateObjects(LevelMetaInfo levelInfo, Level cl, List<DungeonRoom> rooms) {
		if (rooms != null && levelInfo.CanHaveBarrilsAndBoxes()) {
			float avgAmountOfBarrelsAndBoxes = levelInfo.GetAvgAmountOfBarrelsAndBoxes();
			int numBarrelsAndBoxes = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgAmountOfBarrelsAndBoxes, 1));

			if (numBarrelsAndBoxes > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(rooms);
				if (roomsLeft.Count > 0) {
					roomsLeft = roomsLeft.FindAll(r => !r.isSpecial);
				}
				for (int i = 0; i < numBarrelsAndBoxes; i++) {
					int objLevel = UnityEngine.Random.Range(levelInfo.enemiesLvlRange.from, levelInfo.enemiesLvlRange.to + 1);

					Tile t = null;
					if (roomsLeft.Count > 0) {
						DungeonRoom r = roomsLeft[Random.Range(0, roomsLeft.Count)];
						t = r.TryToGetEntityFreeTile();
					} else {
						t = cl.GetRandomFreeTileForEntityPlacement();
					}
					if (t != null && !t.HasLevelChange()) {
						PutDestroyableObjetc(cl, t, objLevel);
					}
				}
			}
		}
		
		if (rooms != null && levelInfo.CanHavePathObstructionObjectsInRooms()) {
			float avgAmountOfPathObstructionInRooms = levelInfo.GetAvgAmountOfPathObstructionObjectsInRooms();
			int numPathObstructionObjects = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgAmountOfPathObstructionInRooms, 1));

			if (numPathObstructionObjects > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(rooms);
				if (roomsLeft.Count > 0) {
					roomsLeft = roomsLeft.FindAll(r => !r.isSpecial);
				}
				for (int i = 0; i < numPathObstructionObjects; i++) {
					int objLevel = UnityEngine.Random.Range(levelInfo.enemiesLvlRange.from, levelInfo.enemiesLvlRange.to + 1);

					Tile t = null;
					if (roomsLeft.Count > 0) {
						DungeonRoom r = roomsLeft[Random.Range(0, roomsLeft.Count)];
						t = r.TryToGetEntityFreeTile();
					} else {
						t = cl.GetRandomFreeTileForEntityPlacement();
					}
					if (t != null && !t.HasLevelChange()) {
						PutObstructionObject(cl, t, objLevel, levelInfo);
					}
				}
			}
		}

		if (rooms != null && levelInfo.CanHavePylons()) {
			float avgAmountOfPylons = levelInfo.GetAvgAmountOfPylons();
			int numPylons = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgAmountOfPylons, 1));

			if (numPylons > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(rooms);
				if (roomsLeft.Count > 0) {
					// Pylons only go into non-special rooms with an enemy within radius 4 of the
					// centre, and there is no level-wide fallback. Enemies are laid out in
					// SetupScene before SetUpRooms, which this filter depends on.
					roomsLeft = roomsLeft.FindAll(r => !r.isSpecial && new List<Tile>(Tile.GetAround(r.GetCenterTile(), 4, true)).Find(t => t.HasEntity() && t.entity.factions.Contains(EntityFaction.Enemy)) != null);
				}
				if (roomsLeft.Count > 0) {
					for (int i = 0; i < numPylons; i++) {
						int objLevel = UnityEngine.Random.Range(levelInfo.enemiesLvlRange.from, levelInfo.enemiesLvlRange.to + 1);

						Tile t = null;
						if (roomsLeft.Count > 0) {
							DungeonRoom r = roomsLeft[Random.Range(0, roomsLeft.Count)];
							t = r.TryToGetEntityFreeTile();
						}
						if (t != null && !t.HasLevelChange()) {
							PutPylonObject(cl, t, objLevel);
						}
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Altar count uses deviation 0.8. Room tiles must not block paths, and the level-wide fallback
	/// passes true to GetRandomFreeTileForEntityPlacement.
	/// </summary>
	private void CreateAltars(LevelMetaInfo levelInfo, Level cl, List<DungeonRoom> rooms) {
		if(rooms != null && levelInfo.CanHaveAncientAltars()) {
			float avgAmountOfAltars = levelInfo.GetAvgAmountOfAltars();
			int numAltars = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgAmountOfAltars, 0.8f));

			if (numAltars > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(rooms);
				if (roomsLeft.Count > 0) {
					roomsLeft = roomsLeft.FindAll(r => !r.isSpecial);
				}
				for (int i = 0; i < numAltars; i++) {
					Tile t = null;
					if (roomsLeft.Count > 0) {
						DungeonRoom r = roomsLeft[Random.Range(0, roomsLeft.Count)];
						t = r.TryToGetNonePathBlockingEntityFreeTile();
					} else {
						t = cl.GetRandomFreeTileForEntityPlacement(true);
					}
					if (t != null && !t.HasLevelChange()) {
						CreateAltar(t);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Chest count uses deviation 0.8, and a draw of zero or less places none. A null tile from
	/// either source simply produces no chest in CreateChest.
	/// </summary>
	private void CreateChests(LevelMetaInfo levelInfo, Level cl, List<DungeonRoom> rooms) {
		if(rooms != null && levelInfo.CanHaveChests()) {
			float avgAmountOfChests = levelInfo.GetAvgAmountOfChests();
			int numChests = Mathf.RoundToInt(RandomFromDistribution.RandomNormalDistribution(avgAmountOfChests, 0.8f));

			if (numChests > 0) {
				List<DungeonRoom> roomsLeft = new List<DungeonRoom>(rooms);
				if (roomsLeft.Count > 0) {
					roomsLeft = roomsLeft.FindAll(r => !r.isSpecial);
				}
				for (int i = 0; i < numChests; i++) {
					if (roomsLeft.Count > 0) {
						DungeonRoom r = roomsLeft[Random.Range(0, roomsLeft.Count)];
						Tile t = r.TryToGetEntityFreeTile();
						CreateChest(levelInfo, cl, t);
					} else {
						Tile t = cl.GetRandomFreeTileForEntityPlacement();
						CreateChest(levelInfo, cl, t);
					}
				}
			}
		}
	}

	/// <summary>
	/// Doors are placed before vine walls, so vines see corridor tiles that already hold doors.
	/// </summary>
	private void SetUpCorridors(LevelMetaInfo levelInfo, Level cl) {
		List<List<Tile>> corridors = cl.GetCorridors();
		CreateDoors(levelInfo, corridors);
		CreateVineWalls(levelInfo, cl, corridors);
	}
	
	/// <summary>
	/// Collects up to two door candidates per corridor: the first path-blocking tile from the
	/// start, and the last one from the end that lies after it. For example, in a 5-tile corridor a
	/// hit at index 1 starts the backward search at 4 and stops above 1. With no hit, i equals
	/// Count and the backward search is skipped.
	/// </summary>
	private void CreateDoors(LevelMetaInfo levelInfo, List<List<Tile>> corridors) {
		List<Tile> passingPointCandidates = new List<Tile>();
		if (corridors != null) {
			foreach (List<Tile> tiles in corridors) {
				if (tiles != null && tiles.Count > 0) {
					int i = 0;
					for (; i < tiles.Count; i++) {
						if (Tile.IsPathBlockingIfBlocked(tiles[i])) {
							passingPointCandidates.Add(tiles[i]);
							break;
						}
					}
					if (i + 1 < tiles.Count) {
						for (int j = tiles.Count - 1; j > i; j--) {
							if (Tile.IsPathBlockingIfBlocked(tiles[j])) {
								passingPointCandidates.Add(tiles[j]);
								break;
							}
						}
					}
				}
			}

			// Each candidate gets its own roll against the dungeon type's door chance. It must
			// still be a passage opening when its turn comes, since an earlier door may have
			// changed it. A second roll decides whether the door is locked.
			float probCreateDoor = levelInfo.GetDungeonType().doorCreationChanceOnPassageOpening;

			for (int i = 0; i < passingPointCandidates.Count; i++) {
				if (UnityEngine.Random.Range(0f, 1f) < probCreateDoor) {
					if (passingPointCandidates[i].IsPassageOpening()) {
						bool lockedDoor = Random.value < levelInfo.GetLockedDoorChance();
						CreateDoor(passingPointCandidates[i], lockedDoor);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the number of vine groups as an integer in [0, round(avg × 1.8)), exclusive of the
	/// top. For example, an average of 2 gives 0 to 3 groups. Each group makes 3 attempts on a
	/// random corridor tile that must be free and path-blocking.
	/// </summary>
	private void CreateVineWalls(LevelMetaInfo levelInfo, Level cl, List<List<Tile>> corridors) {
		if (levelInfo.CanHaveVinesInCorridors() && corridors != null && corridors.Count > 0) {
			int numVineWallGroups = Random.Range(0, Mathf.RoundToInt(levelInfo.GetAvgAmountOfVinesInCorridors() * 1.8f));
			int intentionRemainder = 0;
			while (numVineWallGroups-- > 0) {
				intentionRemainder = 3;
				while (intentionRemainder-- > 0) {
					List<Tile> corridor = corridors[Random.Range(0, corridors.Count)];
					if (corridor != null && corridor.Count > 0) {
						Tile t = corridor[Random.Range(0, corridor.Count)];
						if (t.IsTotalyFree() && Tile.IsPathBlockingIfBlocked(t)) {
							PutObstructionObject(cl, t, Random.Range(levelInfo.enemiesLvlRange.from, levelInfo.enemiesLvlRange.to + 1), levelInfo);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Special rooms are chosen first, so irregular rooms, objects and chests can exclude them.
	/// </summary>
	private void SetUpRooms(LevelMetaInfo levelInfo, Level cl) {

		SetupSpecialRooms(levelInfo, cl);
		SetupIrregularRooms(levelInfo, cl);

		List<DungeonRoom> rooms = cl.GetRooms();
		CreateObjects(levelInfo, cl, rooms);
		CreateChests(levelInfo, cl, rooms);
	}

	/// <summary>
	/// Pastes each saved layered dungeon into cl at its posX/posY offset. The level is loaded into
	/// a temporary Level, and its tiles minus the outer ring replace cl's tiles, landing at their
	/// own x/y plus the offset. Neighbour links, level change renderers, masks and wall sprites are
	/// then rebuilt around the pasted rectangle, and the temporary level is destroyed.
	/// </summary>
	private void SetupLayeredDungeons(LevelMetaInfo levelInfo) {
		HashSet<Tile> tilesToClearAfterPlayerPlacement = new HashSet<Tile>();
		if (levelInfo.layeredDungeons.Length > 0) {

			foreach (LevelMetaInfo.LayeredDungeon layeredDungeon in levelInfo.layeredDungeons) {

				Level newDungeonLevel = GameManager.instance.levelManager.InstatantiateNewLevel();
				GameManager.instance.gameSaver.LoadLevelFromFile(null, layeredDungeon.id, newDungeonLevel);

				for (int newDungeonX = 1; newDungeonX < newDungeonLevel.tiles.Length - 1; newDungeonX++) {
					Tile[] col = newDungeonLevel.tiles[newDungeonX];
					for (int newDungeonY = 1; newDungeonY < col.Length - 1; newDungeonY++) {
						Tile newTileForCurrentLevel = col[newDungeonY];

						int oldTileX = newTileForCurrentLevel.x + layeredDungeon.posX;
						int oldTileY = newTileForCurrentLevel.y + layeredDungeon.posY;

						newTileForCurrentLevel.gameObject.transform.position = cl.tiles[oldTileX][oldTileY].gameObject.transform.position;

						Tile oldTileForCurrentLevel = cl.tiles[oldTileX][oldTileY];
						// A player standing on a replaced tile is moved onto the new tile after
						// the old tile's wall, entity and door are cleared.
						if (oldTileForCurrentLevel.entity != null && oldTileForCurrentLevel.entity == GameManager.instance.player) {
							oldTileForCurrentLevel.RemoveObstruction();
							oldTileForCurrentLevel.entity = null;
							oldTileForCurrentLevel.RemoveDoor();
							GameManager.instance.player.ChangePositionTo(newTileForCurrentLevel);
						}

						tilesToClearAfterPlayerPlacement.Add(oldTileForCurrentLevel);
						cl.RemoveTile(cl.tiles[oldTileX][oldTileY]);

						newTileForCurrentLevel.SetUpInLevel(cl, oldTileX, oldTileY);
						newTileForCurrentLevel.isOuter = false;

						newTileForCurrentLevel.gameObject.transform.SetParent(cl.boardHolder);

						if (newTileForCurrentLevel.HasLevelChange()) {
							cl.InformNewLevelChange(newTileForCurrentLevel.levelChange, newTileForCurrentLevel);
						}
						// The player is never registered here as a new entity, nor is its tile
						// marked empty; every other tile reports its entity, or the lack of one,
						// and its wall state to cl.
						if (newTileForCurrentLevel.HasEntity() && !(newTileForCurrentLevel.entity is Player)) {
							cl.InformNewEntity(newTileForCurrentLevel, newTileForCurrentLevel.entity);
						} else if (!(newTileForCurrentLevel.entity is Player)) {
							cl.InformTileHasNoEntity(newTileForCurrentLevel);
						}
						if (!newTileForCurrentLevel.HasObstruction()) {
							cl.InformTileHasNoWall(newTileForCurrentLevel);
						}
					}
				}

				// Neighbour links and level change renderers are refreshed over the pasted
				// rectangle. An auto-created level whose exit target is unknown gets next-level
				// meta info for rendering.
				for (int oldDungeonX = layeredDungeon.posX; oldDungeonX < layeredDungeon.posX + newDungeonLevel.tiles.Length; oldDungeonX++) {
					Tile[] col = cl.tiles[oldDungeonX];
					for (int oldDungeonY = layeredDungeon.posY; oldDungeonY < layeredDungeon.posY + newDungeonLevel.tiles[0].Length; oldDungeonY++) {
						col[oldDungeonY].SetUpNeighbours();
						if (col[oldDungeonY].HasLevelChange()) {
							LevelChange change = col[oldDungeonY].levelChange;
							LevelMetaInfo originLevelInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(change.thisLevelId);
							LevelMetaInfo destinationLevelInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(change.targetLevelId);
							if (destinationLevelInfo == null && levelInfo.autoCreated) {
								destinationLevelInfo = DungeonMetaInfoCreator.CreateNextLevelMetaInfo(levelInfo);
							}
							col[oldDungeonY].levelChange.CalculateRenderer(originLevelInfo, destinationLevelInfo);
						}
					}
				}
				
				// Masks are reset over the rectangle grown by one tile and kept strictly inside
				// the grid. Rendering runs in a second full pass, so each wall is drawn against
				// final neighbour masks rather than half-updated ones.
				for (int oldDungeonX = layeredDungeon.posX - 1; oldDungeonX < layeredDungeon.posX + newDungeonLevel.tiles.Length + 1; oldDungeonX++) {
					if (oldDungeonX > 0 && oldDungeonX < cl.tiles.Length) {
						Tile[] col = cl.tiles[oldDungeonX];
						for (int oldDungeonY = layeredDungeon.posY - 1; oldDungeonY < layeredDungeon.posY + newDungeonLevel.tiles[0].Length + 1; oldDungeonY++) {
							if (oldDungeonY > 0 && oldDungeonY < cl.tiles[0].Length) {
								col[oldDungeonY].obstructionMask = 0;
								col[oldDungeonY].UpdateObstructionMaskWithoutNeighbourMask();
							}
						}
					}
				}

				for (int oldDungeonX = layeredDungeon.posX - 1; oldDungeonX < layeredDungeon.posX +  newDungeonLevel.tiles.Length + 1; oldDungeonX++) {
					if (oldDungeonX > 0 && oldDungeonX < cl.tiles.Length) {
						Tile[] col = cl.tiles[oldDungeonX];
						
						for (int oldDungeonY = layeredDungeon.posY - 1; oldDungeonY < layeredDungeon.posY + newDungeonLevel.tiles[0].Length + 1; oldDungeonY++) {
							if (oldDungeonY > 0 && oldDungeonY < cl.tiles[0].Length) {
								col[oldDungeonY].RenderWallAndNeighboursProperly();
							}
						}
					}
				}

				// The pasted tiles were already reparented under cl.boardHolder, so destroying the
				// temporary level's object leaves them in place.
				Destroy(newDungeonLevel.gameObject);
				
			}

			// Old tiles of every layer are dropped from cl's wall-free set once, after all layers
			// are pasted.
			cl.RemoveFromFreeOfWallTiles(tilesToClearAfterPlayerPlacement);
			
		}
	}

	/// <summary>
	/// Builds an editor level with LEVEL_1's size. Since BoardSetup gets false, the interior stays
	/// solid wall apart from traps and exits, and OnLoadFinish completes it.
	/// </summary>
	public Level SetupEmptyScene() {
		cl = EditorManager.editorInstance.GetCurrentLevel();
		cl.SetUpTileMatrix(LevelMetaInfo.LEVEL_1.width, LevelMetaInfo.LEVEL_1.height);
		BoardSetup(false, LevelMetaInfo.LEVEL_1);
		GenerateDungeonExists(LevelMetaInfo.LEVEL_1, null);
		cl.OnLoadFinish(LevelMetaInfo.LEVEL_1);
		return cl;
	}

	public GameObject GetTilePrefab(DungeonGenerationTheme theme) {
		if (theme == DungeonGenerationTheme.WORLD_MAP) {
			return worldMapTilePrefab;
		}
		return tilePrefab;
	}
	
	/// <summary>
	/// Creates one tile per grid cell. Border cells become outer walls under outerWallHolderHolder,
	/// and interior cells get a random floor for the theme. GenerateDungeon then runs, and finally
	/// top-row walls are adjusted.
	/// </summary>
	private void BoardSetup(bool generateDungeon, LevelMetaInfo metaLevelInfo) {
		DungeonGenerationTheme theme = metaLevelInfo.GetDungeonTheme();
		cl.SetTheme(theme);
		bool inEditor = GameManager.instance.inEditorMode;
		int columns = metaLevelInfo.width;
		int rows = metaLevelInfo.height;
		GameObject[] tileFloors = GameManager.instance.dungeonThemeManager.GetFloorTiles(theme);
		GameObject tilePrefabForTheme = GetTilePrefab(theme);

		List<Tile> lastRow = new List<Tile>(columns);
		for (int x = 0; x < columns; x++) {
			for (int y = 0; y < rows; y++) {
				Tile tile = Tile.Create(tilePrefabForTheme, cl, x, y);
				cl.InformNewTile(tile);
				
				// The x loop is outermost, so each column adds exactly one top-row tile (y == rows
				// − 1), and lastRow ends with one entry per column.
				if (x == 0 || x == columns - 1 || y == 0 || y == rows - 1){
					tile.isOuter = true;
					tile.gameObject.transform.SetParent(cl.outerWallHolderHolder);
					tile.CreateObstruction();
					tile.RenderWallProperlyIfNeeded();
					if(y == rows - 1) {
						lastRow.Add(tile);
					}
				}
				else{
					tile.isOuter = false;
					tile.gameObject.transform.SetParent(cl.boardHolder);
					// The floor index is stored with SetUpTileFloor alongside the instance; in the
					// editor both exploration renderers are switched off so the floor is visible.
					int randomIndex = Random.Range(0, tileFloors.Length);
					GameObject toInstantiate = tileFloors[randomIndex];
					GameObject instance = Instantiate(toInstantiate, new Vector3(x, y, 0f), Quaternion.identity);   
					instance.transform.SetParent(tile.gameObject.transform);
					tile.SetUpTileFloor(randomIndex, instance);
					if(inEditor) {
						tile.unexploredRender.enabled = false;
						tile.exploredRenderer.enabled = false;
					}
				}
			}
		}

		GenerateDungeon(generateDungeon, metaLevelInfo);

		// After generation, a top-row wall whose bottom neighbour is also a wall gets
		// ActivateBehind.
		for (int i = 0; i < columns; i++) {
			if(lastRow[i].bottomNeighbour != null && lastRow[i].bottomNeighbour.HasObstruction()) {
				lastRow[i].obstruction.ActivateBehind();
			}
		}

	}
	
	/// <summary>
	/// Fills every interior tile with a wall, using the simple obstruction prefab when the floor
	/// itself counts as an obstruction. Only when createRandom is set does a builder carve the
	/// layout: the regular builder for RegularDungeonType, the open builder for OpenDungeonType,
	/// and none for other types. Traps are placed in every case. Always returns null.
	/// </summary>
	private List<Tile> GenerateDungeon(bool createRandom, LevelMetaInfo metaLevelInfo) {
		DungeonGenerationType dungeonType = metaLevelInfo.GetDungeonType();
		for (int x = 1; x < metaLevelInfo.width - 1; x++) {
			for (int y = 1; y < metaLevelInfo.height - 1; y++) {
				Tile t = cl.tiles[x][y];
				if (t.tileFloor.floorIsAnObstruction) {
					t.CreateObstruction(cl.GetSimpleObstructionPrefab(), false);
				} else {
					t.CreateObstruction();
				}
			}
		}
		
		if (createRandom) {
			if (dungeonType is RegularDungeonType) {
				RegularDungeonBuilder.BuildNewRegularDungeon(cl, metaLevelInfo, dungeonType as RegularDungeonType);
			} else if (dungeonType is OpenDungeonType) {
				OpenDungeonBuilder.BuildNewDungeon(cl, metaLevelInfo);
			}
		}

		BaseDungeonBuilder.PutTraps(cl, metaLevelInfo);

		for (int x = 1; x < metaLevelInfo.width - 1; x++) {
			for (int y = 1; y < metaLevelInfo.height - 1; y++) {
				Tile t = cl.tiles[x][y];
				t.RenderWallProperlyIfNeeded();
			}
		}

		return null;
	}
	
	/// <summary>
	/// An NPC standing on the tile is removed before the door is built. Any exception is logged and
	/// null returned, so callers get null instead of a throw.
	/// </summary>
	public Door CreateDoor(Tile t, bool isLocked) {
		try {
			if(t.HasEntity() && t.entity is NPC) {
				t.RemoveEntity();
			}
			return BaseDungeonBuilder.CreateDoor(t, isLocked);
		} catch(Exception e) {
			Debug.LogError(e);
			return null;
		}
	}

	/// <summary>
	/// Returns the exit tiles, or null when the level has no goesToLevelsAndLocations. When the
	/// origin exit has a concrete location, and its mirror is allowed for the origin level, the
	/// return exit is placed at that mirrored location first and the location is reserved. Every
	/// other target gets a random allowed location that is not reserved.
	/// </summary>
	private List<Tile> GenerateDungeonExists(LevelMetaInfo levelInfo, LevelChange fromLevelChange) {
		if (levelInfo.goesToLevelsAndLocations != null) {
			Dictionary<string, DungeonLocation[]> goesToLevelsAndLocations = levelInfo.GetGoesToLevelsAndLocations();
			List<Tile> tilesWithExits = new List<Tile>();
			List<DungeonLocation> alreadyUsedEdgeLocations = new List<DungeonLocation>();
			string someLevelChangeAlreadyPlacedInChosenLocation = "none";
			if (fromLevelChange != null && goesToLevelsAndLocations != null && goesToLevelsAndLocations.ContainsKey(fromLevelChange.thisLevelId)) {
				List<DungeonLocation> levelChangesAllowedLocations = new List<DungeonLocation>(goesToLevelsAndLocations[fromLevelChange.thisLevelId]);
				if (fromLevelChange.GetDungeonLocation() != DungeonLocation.ANYWHERE && levelChangesAllowedLocations.Exists(dl => dl.GetMirrorIfPosible() == fromLevelChange.GetDungeonLocation())) {
					DungeonLocation currentLvlChangeLocationPolicy = fromLevelChange.GetDungeonLocation().GetMirrorIfPosible();
					tilesWithExits = AddExitToLocation(levelInfo, fromLevelChange.thisLevelId, currentLvlChangeLocationPolicy, tilesWithExits);
					alreadyUsedEdgeLocations.Add(currentLvlChangeLocationPolicy);
					someLevelChangeAlreadyPlacedInChosenLocation = fromLevelChange.thisLevelId;
				}
			}
			
			if (goesToLevelsAndLocations != null) {
				foreach (string levelId in goesToLevelsAndLocations.Keys) {
					// The "none" marker means no exit was placed early, so every target level gets
					// an exit in this loop.
					if (fromLevelChange == null || !levelId.Equals(someLevelChangeAlreadyPlacedInChosenLocation)) {
						List<DungeonLocation> dungeonLocations = new List<DungeonLocation>(goesToLevelsAndLocations[levelId]);
						dungeonLocations.RemoveAll(pl => alreadyUsedEdgeLocations.Contains(pl));
						DungeonLocation currentLvlChangeLocationPolicy = dungeonLocations[UnityEngine.Random.Range(0, dungeonLocations.Count)];
						tilesWithExits = AddExitToLocation(levelInfo, levelId, currentLvlChangeLocationPolicy, tilesWithExits);
					}
				}
			}
			return tilesWithExits;
		}

		return null;
	}

	/// <summary>
	/// Finds a tile for the new exit. From the second exit on, it carves toward the middle of the
	/// room nearest the location (when there is more than one room) and then toward a random
	/// earlier exit, so each new exit connects to those before it.
	/// </summary>
	private List<Tile> AddExitToLocation(LevelMetaInfo levelInfo, string levelChangeTarget, DungeonLocation currentLvlChangeLocationPolicy, List<Tile> tilesWithExits) {
		Tile dungeonLevelChangeTile = GetFreeTileForLocation(currentLvlChangeLocationPolicy);
		dungeonLevelChangeTile.RemoveDecoration();

		if (tilesWithExits.Count >= 1) {
			Tile t = null;
			if (cl.GetRooms().Count > 1) {
				DungeonRoom room = cl.GetRoomNearestTo(currentLvlChangeLocationPolicy);
				t = room.GetMiddleTile();
				Tile.CarveTowardTileUntilRechable(levelInfo, dungeonLevelChangeTile, t);
			}
			t = tilesWithExits[UnityEngine.Random.Range(0, tilesWithExits.Count)];
			Tile.CarveTowardTileUntilRechable(levelInfo, dungeonLevelChangeTile, t);
		}
 
		AddLevelChange(levelInfo, cl, dungeonLevelChangeTile, levelChangeTarget, false);
		tilesWithExits.Add(dungeonLevelChangeTile);
		return tilesWithExits;
	}

	/// <summary>
	/// Places a one-way exit at a tile for the location; the change ignores target locations
	/// exactly when no end coordinates are given.
	/// </summary>
	public void AddOneWayExitToLocation(LevelMetaInfo levelInfo, string levelChangeTarget, DungeonLocation currentLvlChangeLocationPolicy, LevelChange.LvlChangeType lvlChangeType, bool carveIfNotRechable, Coordinates endLocationCoordinates = null) {
		Tile dungeonLevelChangeTile = GetFreeTileForLocation(currentLvlChangeLocationPolicy);
		AddOneWayLevelChange(levelInfo, cl, dungeonLevelChangeTile, levelChangeTarget, endLocationCoordinates, lvlChangeType, false, endLocationCoordinates == null ? true : false);
	}

	/// <summary>
	/// ANYWHERE picks a random room and a free tile in it flagged as a feature. Any other location
	/// picks a random tile on that edge and clears its wall and entity.
	/// </summary>
	public Tile GetFreeTileForLocation(DungeonLocation dungeonLocation) {
		if (dungeonLocation == DungeonLocation.ANYWHERE) {
			DungeonRoom r = cl.GetRooms()[UnityEngine.Random.Range(0, cl.GetRooms().Count)];
			return r.GetRandomFreeTileAndFlagFeature();
		}
		List<Tile> levelChangeLocationCandidates = cl.GetTilesOnSpecificEdge(dungeonLocation);
		Tile tileForLevelChange = levelChangeLocationCandidates[UnityEngine.Random.Range(0, levelChangeLocationCandidates.Count)];
		if (tileForLevelChange.HasObstruction()) {
			tileForLevelChange.RemoveObstruction();
		}
		if(tileForLevelChange.HasEntity()) {
			tileForLevelChange.RemoveEntity();
		}
		return tileForLevelChange;
	}

	/// <summary>
	/// Resolves the target's meta info from the campaign. In a generated level an unknown target
	/// gets next-level meta info. The change is then registered with the level.
	/// </summary>
	public void AddLevelChange(LevelMetaInfo levelInfo, Level currentLevel, Tile levelChangeTile, string targetLevelId, LevelChange.LvlChangeType lvlChangeType, bool drawOnTopOfPlayer = false) {
		LevelMetaInfo lvlInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(targetLevelId);
		if(lvlInfo == null && levelInfo.isGenerated) {
			lvlInfo = DungeonMetaInfoCreator.CreateNextLevelMetaInfo(levelInfo);
		}
		LevelChange levelChange = levelChangeTile.AddLevelChange(levelInfo, lvlInfo, lvlChangeType, drawOnTopOfPlayer);
		currentLevel.InformNewLevelChange(levelChange, levelChangeTile);
	}

	/// <summary>
	/// Target meta info is looked up but never auto-created here, so an unknown target passes null
	/// to the tile.
	/// </summary>
	public void AddOneWayLevelChange(LevelMetaInfo levelInfo, Level currentLevel, Tile levelChangeTile, string targetLevelId, Coordinates endCoordinates, LevelChange.LvlChangeType lvlChangeType, bool drawOnTopOfPlayer = false, bool ignoreLevelChangeTargetLocation = false) {
		LevelMetaInfo lvlInfo = WorldMetaInfo.GetWorldInfo(GameManager.instance.campaign).GetLevelById(targetLevelId);
		LevelChange levelChange = levelChangeTile.AddOneWayLevelChange(levelInfo, lvlInfo, lvlChangeType, endCoordinates, drawOnTopOfPlayer);
		if (ignoreLevelChangeTargetLocation) {
			levelChange.SetIgnoreLevelChangeTargetLocation();
		}
		currentLevel.InformNewLevelChange(levelChange, levelChangeTile);
	}

	/// <summary>
	/// In an auto-created level at a non-zero relative depth, the exit back to
	/// returnToStartingLevel becomes a BluePortal and all others are Generic; the tile's room is
	/// then marked as holding a level change.
	/// </summary>
	public void AddLevelChange(LevelMetaInfo levelInfo, Level currentLevel, Tile levelChangeTile, string targetLevelId, bool drawOnTopOfPlayer = false) {
		if (levelInfo.autoCreated && 
		    levelInfo.autoCreatedRelativeDepth != 0 &&
		    targetLevelId != null &&
		    targetLevelId.Equals(levelInfo.returnToStartingLevel)) {
			AddLevelChange(levelInfo, currentLevel, levelChangeTile, targetLevelId, LevelChange.LvlChangeType.BluePortal, drawOnTopOfPlayer);
		} else {
			AddLevelChange(levelInfo, currentLevel, levelChangeTile, targetLevelId, LevelChange.LvlChangeType.Generic, drawOnTopOfPlayer);
		}

		if(levelChangeTile.room != null) {
			levelChangeTile.room.SetHasLevelChange(true);
		}
	}

	/// <summary>
	/// Shorthand that fixes the type to Generic.
	/// </summary>
	public void AddOneWayLevelChange(LevelMetaInfo levelInfo, Level currentLevel, Tile levelChangeTile, string targetLevelId, Coordinates endCoordinates, bool drawOnTopOfPlayer, bool ignoreLevelChangeTargetLocation) {
		AddOneWayLevelChange(levelInfo, currentLevel, levelChangeTile, targetLevelId, endCoordinates, LevelChange.LvlChangeType.Generic, drawOnTopOfPlayer, ignoreLevelChangeTargetLocation);
	}

	/// <summary>
	/// Adds two BoxCollider2D objects under frame, one each side of the split column or row. Each
	/// box is scaled in tiles and centred on its corner plus half its size, minus 0.5 to reach tile
	/// edges. For example, a horizontal split at 7 on a 20-column grid gives a right box 12 wide
	/// from column 8 and a left box 8 wide.
	/// </summary>
	private void SplitPainter(Tile[][] tiles, int splitVal, bool horizontal) {
		if(frame == null) {
			frame = new GameObject();
			frame.name = "frame";
		}
		GameObject tempObj;
		if(horizontal) {
			tempObj = new GameObject();
			tempObj.AddComponent<BoxCollider2D>();
			tempObj.transform.localScale = new Vector3(tiles.Length - splitVal - 1, tiles[0].Length, 1);
			tempObj.transform.position = new Vector3(tiles[splitVal + 1][0].x, tiles[0][0].y, 0) + tempObj.transform.localScale / 2 + new Vector3(-0.5f, -0.5f, 0);
			tempObj.transform.SetParent(frame.transform);

			tempObj = new GameObject();
			tempObj.AddComponent<BoxCollider2D>();
			tempObj.transform.localScale = new Vector3(splitVal + 1, tiles[0].Length, 1);
			tempObj.transform.position = new Vector3(tiles[0][0].x, tiles[0][0].y, 0) + tempObj.transform.localScale / 2 + new Vector3(-0.5f, -0.5f, 0);
			tempObj.transform.SetParent(frame.transform);
		} else {
			tempObj = new GameObject();
			tempObj.AddComponent<BoxCollider2D>();
			tempObj.transform.localScale = new Vector3(tiles.Length, tiles[0].Length - splitVal - 1, 1);
			tempObj.transform.position = new Vector3(tiles[0][0].x, tiles[0][splitVal + 1].y, 0) + tempObj.transform.localScale / 2 + new Vector3(-0.5f, -0.5f, 0);
			tempObj.transform.SetParent(frame.transform);

			tempObj = new GameObject();
			tempObj.AddComponent<BoxCollider2D>();
			tempObj.transform.localScale = new Vector3(tiles.Length, splitVal + 1, 1);
			tempObj.transform.position = new Vector3(tiles[0][0].x, tiles[0][0].y, 0) + tempObj.transform.localScale / 2 + new Vector3(-0.5f, -0.5f, 0);
			tempObj.transform.SetParent(frame.transform);
		}
	}

	/// <summary>
	/// Tries to spawn a count in [minAmount, maxAmount] inclusive, with a total budget of twice
	/// that count in attempts. A failed spawn repeats the same slot. For example, 5 enemies allow
	/// 10 attempts, so repeated failures can leave fewer than 5. The first successful spawns become
	/// champions up to the level's champion count.
	/// </summary>
	public void LayoutEnemiesAtRandom(LevelMetaInfo levelInfo, int minAmount, int maxAmount, bool avoidSpawningNearPlayer) {
		int numEnemies = Random.Range(minAmount, maxAmount + 1);
		int amountOfChampionAtCreation = levelInfo.GetAmountOfChampionsOnCreation();
		int globalIntentionRemainder = numEnemies * 2;
		for (int i = 0; i < numEnemies; i++) {
			globalIntentionRemainder--;
			NPC npc = SpawnNewNPC(cl, levelInfo, avoidSpawningNearPlayer, true);
			if (npc != null) {
				if (amountOfChampionAtCreation > 0) {
					npc.MakeChampion(levelInfo);
					amountOfChampionAtCreation--;
				}
			} else {
				// A failed spawn is tried again while the attempt budget lasts.
				i--;
			}
			if (globalIntentionRemainder <= 0) {
				break;
			}
		}
		
	}

	/// <summary>
	/// Creates the entity from the template at the given level; if the tile refuses it, the entity
	/// is destroyed and null returned.
	/// </summary>
	public Entity SpawnNewNPC(Level level, int npcLevel, NPCTemplate npcTemplate, Tile tile) {
		Entity e = GameManager.instance.eg.CreateEntity(npcTemplate, npcLevel);
		if(!tile.AddEntity(e)) {
			Destroy(e);
			return null;
		}
		return e;
	}
	
	/// <summary>
	/// Same as the tile overload but on a random free tile; that tile is passed on unchecked.
	/// </summary>
	public Entity SpawnNewNPC(Level level, int npcLevel, NPCTemplate npcTemplate) {
		Tile pt = level.GetRandomFreeTileForEntityPlacement();
		return SpawnNewNPC(level, npcLevel, npcTemplate, pt);
	}

	/// <summary>
	/// Makes up to 5 attempts for a walkable free tile. The tile must lie outside the radius-5 area
	/// around the player's tile and outside the player's view, where those options apply and
	/// outside the editor. The post-decrement leaves the counter at −1 only when all 5 attempts
	/// fail, while success on the fifth leaves 0, which is still accepted.
	/// </summary>
	public NPC SpawnNewNPC(Level level, LevelMetaInfo levelInfo, bool avoidSpawningNearPlayerStartingLocation, bool avoidSpawningNearPlayer) {
		int intentionRemainder = 5;
		Tile tile = null;
		Tile playerStartingTile = GameManager.instance.inEditorMode ? null : GameManager.instance.player.tile;
		while (intentionRemainder-- > 0) {
			tile = level.GetRandomFreeTileForEntityPlacement();
			if (tile != null && tile.EntityCanWalkTo() &&
			    (!avoidSpawningNearPlayerStartingLocation || GameManager.instance.inEditorMode || (playerStartingTile != null && !Tile.GetAround(tile, 5, true).Contains(playerStartingTile))) && 
			    (!avoidSpawningNearPlayer || GameManager.instance.inEditorMode || GameManager.instance.player == null || !GameManager.instance.player.canView.Contains(tile))) {
				break;
			}
			if (tile == null) {
				Debug.LogWarning("Tile not found for spawn");
			}
		}

		if (tile == null || intentionRemainder < 0) {
			return null;
		}
		NPC npc = GameManager.instance.eg.CreateNewEnemy(levelInfo, 1, level.IsEventfullLevel());
		if (!tile.AddEntity(npc)) {
			Destroy(npc.gameObject);
			return null;
		} else {
			return npc;
		}
	}

	/// <summary>
	/// Lets callers point the generator at a level without running SetupScene, such as before
	/// AddOneWayExitToLocation.
	/// </summary>
	public void SetCurrentLevel(Level lvl) {
		cl = lvl;
	}
	
	/// <summary>
	/// Places a count drawn from [min, max] inclusive, each on a random tile without a wall, door
	/// or obstruction. Unusable tiles and null items are skipped without a retry, so fewer items
	/// may appear.
	/// </summary>
	public void LayoutItemsAtRandom(LevelMetaInfo levelInfo) {
		int maxItems = levelInfo.maxItemsLayingAround;
		if(maxItems > 0) {
			int itemLvl = levelInfo.dungeonItemLvl;
			int minItems = levelInfo.minItemsLayingAround;
			int dangerLvl = levelInfo.dungeonDangerLevel;
			int	numItems = UnityEngine.Random.Range(minItems, maxItems + 1);
			for (int i = 0; i < numItems; i++) {
				Tile t = cl.GetRandomFreeTileWithoutWall();
				if (t != null && !t.HasDoor() && !t.HasObstruction()) {
					Item itemToSpawn = GameManager.instance.ig.CreateNewItem(itemLvl, dangerLvl, 0.5f, 1f);
					if(itemToSpawn != null) {
						t.AddItem(itemToSpawn);
					}
				}
			}
		}
	}
}

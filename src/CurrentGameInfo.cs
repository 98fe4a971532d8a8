/*
 * Serializable game-state record holding the campaign calendar settings, progress counters and
 * several id sequences. Each id getter returns its pointer and then advances it, so after the
 * matching Init method sets a pointer to 1, the first id handed out is 1. Kill counts are kept in
 * a private dictionary that is built lazily from the serialized enemyKillAmounts set on the first
 * query or kill. BeforeGameSave copies that dictionary back into the set and pulls the
 * shadow-forming state from the game manager, so it has to run before the object is written out.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class CurrentGameInfo
{

	public string gameName;

	public string levelId;
	public long turnsPassed;

	public int minutesInHour;
	public int hoursInDay;
	public int daysInMonth;
	public int monthsInYear;
	public int year;

	public long gameTimestamp;

	public int numShadowLieutenantsKilled;

	public bool timedGame;

	public int numBossesKilled;

	public bool isStoryMode;

	public float startingSoulEssenceGatheringBonus;

	public string gameVersion;


	public List<int> shadowFormingFlattenedWMTiles;
	public int shadowFormingWMTileIndex;

	public StoryManager.LOCKED_DWARF_CHOICE lockedDwarfChoice;

	public HashSet<StoryManager.StoryCardId> playedStories;

	public HashSet<int> templateIdsAlreadyGeneratedForUniqueItems;


	public List<AutoCreatedDungeon> autoCreatedDungeonConfigs;

	public int mappedUsableIdPointer;

	public HashSet<EnemyKillAmount> enemyKillAmounts;

	/// <summary>
	/// Index of enemyKillAmounts by enemy id; it stays null until CheckPLayerKillStructure builds
	/// it, and both collections hold the same EnemyKillAmount objects.
	/// </summary>
	private Dictionary<NPCTemplate.Id, EnemyKillAmount> killsByEnemyType;


	public int uniqueItemIdPointer;

	public int uniqueEntityIdPointer;
	public int uniqueQuestIdPointer;
	public int uniqueRandomDungeonIdPointer;

	public bool wmRandomDungeonsCreated;

	public bool challengeDungeonCreated;

	public int infiniteAutoCreatedDungeonId;

	public int currentTrackedQuestId;

	public bool questTrackingEnabled;

	public int GetNewMappedUsableId()
	{
		// Post-increment: with the pointer at 5 this returns 5 and leaves the pointer at 6.
		return mappedUsableIdPointer++;
	}

	/// <summary>
	/// Builds the index only once, when it is still null; Dictionary.Add throws if two entries in
	/// the set share an id.
	/// </summary>
	void CheckPLayerKillStructure()
	{
		if (killsByEnemyType == null)
		{
			killsByEnemyType = new Dictionary<NPCTemplate.Id, EnemyKillAmount>();
			if (enemyKillAmounts == null)
			{
				enemyKillAmounts = new HashSet<EnemyKillAmount>();
			}
			foreach (var pk in enemyKillAmounts)
			{
				killsByEnemyType.Add(pk.id, pk);
			}
		}
	}

	public int GetNumberOfKillsByEnemyType(NPCTemplate.Id npcID)
	{
		CheckPLayerKillStructure();
		if (killsByEnemyType.ContainsKey(npcID))
		{
			return killsByEnemyType[npcID].amount;
		}
		return 0;
	}

	public void AddPlayerKill(NPCTemplate.Id npcID)
	{
		CheckPLayerKillStructure();

		if (killsByEnemyType.ContainsKey(npcID))
		{
			// EnemyKillAmount is a class, so this increment also changes the object held in
			// enemyKillAmounts.
			killsByEnemyType[npcID].amount++;
		}
		else
		{
			// A first kill of a new type goes only into the dictionary until BeforeGameSave copies
			// it into the set.
			EnemyKillAmount amount = new EnemyKillAmount();
			amount.id = npcID;
			amount.amount = 1;
			killsByEnemyType.Add(npcID, amount);
		}
	}

	[Serializable]
	public struct AutoCreatedDungeon
	{
		public AutoCreatedDungeon(int autoCreatedDungeonId, string i18nPrefix){
			this.autoCreatedDungeonId = autoCreatedDungeonId;
			i18nNamePrefix = i18nPrefix;
		}

		public int autoCreatedDungeonId;
		public string i18nNamePrefix;
	}

	[Serializable]
	public class EnemyKillAmount
	{
		public NPCTemplate.Id id;
		public int amount;
	}

	public void InitAutoCreatedDungeon()
	{
		autoCreatedDungeonConfigs = new List<AutoCreatedDungeon>();
	}


	public void InitUniqueEntityIdPointer()
	{
		uniqueEntityIdPointer = 1;
	}

	public void InitUniqueItemIdPointer()
	{
		uniqueItemIdPointer = 1;
	}

	public void InitUniqueQuestIdPointer()
	{
		uniqueQuestIdPointer = 1;
	}

	public void InitInfiniteAutoCreatedDungeonId()
	{
		// Unlike the other pointers, this one starts at -1.
		infiniteAutoCreatedDungeonId = -1;
	}

	public void InitUniqueRandomDungeonIdPointer()
	{
		uniqueRandomDungeonIdPointer = 1;
	}

	public int GetNewUniqueId()
	{
		return uniqueEntityIdPointer++;
	}

	public int GetNewRandomDungeonId()
	{
		return uniqueRandomDungeonIdPointer++;
	}

	public int GetNewUniqueItemId()
	{
		return uniqueItemIdPointer++;
	}

	public int GetNewUniqueQuestId()
	{
		return uniqueQuestIdPointer++;
	}

	public int GetNumShadowLieutenantsKilled()
	{
		return numShadowLieutenantsKilled;
	}

	public void IncShadowLieutenantsKilled()
	{
		numShadowLieutenantsKilled++;
	}


	public HashSet<int> GetTemplateIdsAlreadyGeneratedForUniqueItems()
	{
		if (templateIdsAlreadyGeneratedForUniqueItems == null)
		{
			templateIdsAlreadyGeneratedForUniqueItems = new HashSet<int>();
		}
		return templateIdsAlreadyGeneratedForUniqueItems;
	}

	public void BeforeGameSave()
	{
		shadowFormingWMTileIndex = GameManager.instance.shadowFormingManager.GetShadowFormingWMTileIndex();
		shadowFormingFlattenedWMTiles = GameManager.instance.shadowFormingManager.GetShadowFormingFlattenedWMTiles();

		// If the index was never built or is empty, the loaded set is left untouched, so saving
		// without any kill activity keeps the old counts.
		if (killsByEnemyType != null && killsByEnemyType.Count > 0)
		{
			if (enemyKillAmounts == null)
			{
				enemyKillAmounts = new HashSet<EnemyKillAmount>();
			}
			else
			{
				// Clearing before refilling keeps objects that are already present from being
				// added twice.
				enemyKillAmounts.Clear();
			}
			foreach (KeyValuePair<NPCTemplate.Id, EnemyKillAmount> pair in killsByEnemyType)
			{
				enemyKillAmounts.Add(pair.Value);
			}
		}

	}

	public void SetQuestBeeingTracked(BaseQuest quest)
	{
		this.currentTrackedQuestId = quest.GetUniqueId();
	}

	public void InitQuestTracking()
	{
		questTrackingEnabled = true;
	}

}

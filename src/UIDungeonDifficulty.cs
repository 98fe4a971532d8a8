/*
 * Shows a difficulty icon and a localized label for the current level by comparing the player's
 * level with the level's enemy level range. Awake indexes the inspector-filled byDifficulty
 * entries by id, so every later lookup needs an entry for each id it asks for. SetUp picks
 * InWorldMap on the world map, Town when the level has no enemy range, and otherwise Hard, Easy or
 * Normal. GetSprite and GetText apply the same range rule to a range the caller passes in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SmartLocalization;

public class UIDungeonDifficulty : MonoBehaviour
{
	public enum DungeonDifficulty { InWorldMap, Easy, Normal, Hard, Town }

	/// <summary>
	/// Levels of slack on each side of the enemy range before a level counts as too hard or too
	/// easy.
	/// </summary>
	private static readonly int LEVEL_RANGE_SPREAD = 2;
	public Image icon;
	public Text description;
	public ByDungeonDifficulty[] byDifficulty;

	[System.Serializable]
	public struct ByDungeonDifficulty
	{
		public DungeonDifficulty id;
		public Sprite sprite;
		public string i18n;
	}

	private Dictionary<DungeonDifficulty, ByDungeonDifficulty> dungeonDifficultyById;

	void Awake()
	{
		// A duplicate id in byDifficulty makes Add throw, and an id with no entry makes the later
		// indexer lookups throw KeyNotFoundException.
		dungeonDifficultyById = new Dictionary<DungeonDifficulty, ByDungeonDifficulty> ();
		for (int i = 0; i < byDifficulty.Length; i++) 
		{
			dungeonDifficultyById.Add (byDifficulty [i].id, byDifficulty [i]);
		}
	}

	public void SetUp()
	{
		Level currentLevel = GameManager.instance.GetCurrentLevel();

		if (currentLevel.IsWorldMap ()) 
		{
			ByDungeonDifficulty bdd = dungeonDifficultyById [DungeonDifficulty.InWorldMap];
			icon.sprite = bdd.sprite;
			description.text = LanguageManager.Instance.GetTextValue (bdd.i18n);
		}
		else 
		{
			Range range = currentLevel.GetCorrespondingLevelMetaInfo ().enemiesLvlRange;
			if (range == null) 
			{
				ByDungeonDifficulty bdd = dungeonDifficultyById [DungeonDifficulty.Town];
				icon.sprite = bdd.sprite;
				description.text = LanguageManager.Instance.GetTextValue (bdd.i18n);
			}
			else 
			{
				int playerLevel = GameManager.instance.player.level;
				// With an enemy range of 5 to 8, player level 2 is below 5 - 2 = 3 and gets Hard,
				// level 11 is above 8 + 2 = 10 and gets Easy, and every level from 3 to 10 gets
				// Normal.
				if (playerLevel < (range.from - LEVEL_RANGE_SPREAD)) 
				{
					ByDungeonDifficulty bdd = dungeonDifficultyById [DungeonDifficulty.Hard];
					icon.sprite = bdd.sprite;
					description.text = LanguageManager.Instance.GetTextValue (bdd.i18n);
				} 
				else if (playerLevel > (range.to + LEVEL_RANGE_SPREAD)) 
				{
					ByDungeonDifficulty bdd = dungeonDifficultyById [DungeonDifficulty.Easy];
					icon.sprite = bdd.sprite;
					description.text = LanguageManager.Instance.GetTextValue (bdd.i18n);
				} 
				else 
				{
					ByDungeonDifficulty bdd = dungeonDifficultyById [DungeonDifficulty.Normal];
					icon.sprite = bdd.sprite;
					description.text = LanguageManager.Instance.GetTextValue (bdd.i18n);
				}
			}
		}
	}

	public Sprite GetSprite(Range enemyLevelRange)
	{
		int playerLevel = GameManager.instance.player.level;

		// A null range counts as a town, as in SetUp; no world-map check is made here.
		if (enemyLevelRange == null) 
		{
			return dungeonDifficultyById [DungeonDifficulty.Town].sprite;
		}

		if (playerLevel < (enemyLevelRange.from - LEVEL_RANGE_SPREAD)) 
		{
			return dungeonDifficultyById [DungeonDifficulty.Hard].sprite;
		} 
		else if (playerLevel > (enemyLevelRange.to + LEVEL_RANGE_SPREAD)) 
		{
			return dungeonDifficultyById [DungeonDifficulty.Easy].sprite;
		} 
		else 
		{
			return dungeonDifficultyById [DungeonDifficulty.Normal].sprite;
		}
	}

	public string GetText(Range enemyLevelRange)
	{
		int playerLevel = GameManager.instance.player.level;

		if (enemyLevelRange == null) 
		{
			return LanguageManager.Instance.GetTextValue (dungeonDifficultyById [DungeonDifficulty.Town].i18n);
		}

		if (playerLevel < (enemyLevelRange.from - LEVEL_RANGE_SPREAD)) 
		{
			return LanguageManager.Instance.GetTextValue (dungeonDifficultyById [DungeonDifficulty.Hard].i18n);
		} 
		else if (playerLevel > (enemyLevelRange.to + LEVEL_RANGE_SPREAD)) 
		{
			return LanguageManager.Instance.GetTextValue (dungeonDifficultyById [DungeonDifficulty.Easy].i18n);
		} 
		else 
		{
			return LanguageManager.Instance.GetTextValue (dungeonDifficultyById [DungeonDifficulty.Normal].i18n);
		}
	}

	private bool initialSetUpDone;

	void Update()
	{
		// The flag stays false while in editor mode, so SetUp runs once, on the first frame
		// outside it; it is called through the uiHandler reference rather than on this component.
		if (!initialSetUpDone) 
		{
			if (!GameManager.instance.inEditorMode)
			{
				GameManager.instance.uiHandler.uiDungeonDifficulty.SetUp ();
				initialSetUpDone = true;
			}
		}
	}
}

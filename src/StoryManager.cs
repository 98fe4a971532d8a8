/*
 * Shows each story card at most once per game and records which cards have been seen. Awake
 * indexes the inspector-assigned cards by id and fills a static table that maps level ids to the
 * card that entering that level should trigger. It also takes the played-story set from the
 * current game info. Callers look up a card with GetStoryCardForLevelChange and pass it to
 * ShowStoryIfNeeded, which opens the story window, marks the card played and writes the set back
 * to the game info. Both locked-dwarf methods store the player's choice in the game info and play
 * the same effect and camera shake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoryManager : MonoBehaviour
{
	public StoryManager()
	{
	}

	private void Awake()
	{
		// Dictionary.Add throws on a repeated id, so every card in stories needs a distinct id.
		// ShowStoryIfNeeded later indexes this map and throws for an id that has no card here.
		this.storyCardsById = new Dictionary<StoryManager.StoryCardId, StoryManager.StoryCard>();
		foreach (StoryManager.StoryCard storyCard in this.stories)
		{
			this.storyCardsById.Add(storyCard.id, storyCard);
		}
		// The table is static and rebuilt on every Awake, so all instances share it. Only the
		// eight levels added here trigger a card on entry.
		StoryManager.storyCardsForLevelChange = new Dictionary<string, StoryManager.StoryCardId>();
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.TOWER_OF_THE_SAGES_LEVEL_0.id, StoryManager.StoryCardId.MAIN_TOWER_OF_THE_SAGES);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.FIMTAR_SHADOW_TOWER_LEVEL_1.id, StoryManager.StoryCardId.FIMTAR_SHADOW_TOWER);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.TANDOR_SHADOW_TOWER_A_0.id, StoryManager.StoryCardId.TANDOR_SHADOW_TOWERS);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.PRUNSEN_SHADOW_CAVE_ENTRANCE.id, StoryManager.StoryCardId.PRUNSEN_SHADOW_CAVE);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.KRUZTUM_SHADOW_TOWER_0.id, StoryManager.StoryCardId.KRUZTUM_SHADOW_TOWER);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.ELVEN_SHADOW_TOWER_0.id, StoryManager.StoryCardId.ELVEN_SHADOW_TOWER);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.UNDERWORLD_TUNNELS_1.id, StoryManager.StoryCardId.SECRET_UNDERGROUND_ENTRANCE);
		StoryManager.storyCardsForLevelChange.Add(LevelMetaInfo.THE_SHADOW_FORTRESS_ENTRANCE.id, StoryManager.StoryCardId.SHADOW_FORTRESS);
		// Awake needs GameManager.instance and its current game info to exist already. The set
		// read here is the one ShowStoryIfNeeded adds to and writes back.
		this.playedStories = GameManager.instance.currentGameInfo.playedStories;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ForceCloseUI()
	{
		this.uiStoryWindow.Close(true);
	}

	/// <summary>
	/// An unknown level id gives NONE, which ShowStoryIfNeeded treats as nothing to show.
	/// </summary>
	public StoryManager.StoryCardId GetStoryCardForLevelChange(string levelIdChangingTo)
	{
		if (StoryManager.storyCardsForLevelChange.ContainsKey(levelIdChangingTo))
		{
			return StoryManager.storyCardsForLevelChange[levelIdChangingTo];
		}
		return StoryManager.StoryCardId.NONE;
	}

	public bool StoryPlayed(StoryManager.StoryCardId storyCardId)
	{
		return this.playedStories.Contains(storyCardId);
	}

	public bool ShowStoryIfNeeded(StoryManager.StoryCardId storyCardId)
	{
		return this.ShowStoryIfNeeded(storyCardId, null);
	}

	/// <summary>
	/// Returns true only when the window was opened, and false for NONE or for a card already in
	/// the played set. The card counts as played as soon as it opens, not when the window closes.
	/// </summary>
	public bool ShowStoryIfNeeded(StoryManager.StoryCardId storyCardId, Action CallAfterStoryClosed)
	{
		if (storyCardId != StoryManager.StoryCardId.NONE && !this.playedStories.Contains(storyCardId))
		{
			this.uiStoryWindow.SetUp(this.storyCardsById[storyCardId]);
			this.uiStoryWindow.Open();
			if (CallAfterStoryClosed != null)
			{
				this.uiStoryWindow.SetUpOnCloseAction(CallAfterStoryClosed);
			}
			this.playedStories.Add(storyCardId);
			GameManager.instance.currentGameInfo.playedStories = this.playedStories;
			// The prelude's orb card also sets a close action that opens the EGHOSS speed-run
			// high-score dialog. It grants the orb achievement on every difficulty except
			// PreludeEasy.
			if (storyCardId == StoryManager.StoryCardId.PRELUDE_ORB)
			{
				this.uiStoryWindow.SetUpOnCloseAction(delegate()
				{
					HighScoreManager.OpenHighScoreDialog(HighScoreManager.SpeedRunRecord.EGHOSS);
				});
				if (GameManager.instance.player.GetDifficulty() != Difficulty.PreludeEasy)
				{
					AchievementManager.Instance().ShowAchievementIfNeeded(AchievementManager.AchievementId.TO_THE_ORB);
				}
			}
			return true;
		}
		return false;
	}

	public void LockedDwarfGivesYouPower(Entity lockedDwarf)
	{
		// The two dwarf choices differ only in the stored choice value; the effect and the
		// 1-second, 0.1-strength shake are identical.
		GameManager.instance.currentGameInfo.lockedDwarfChoice = StoryManager.LOCKED_DWARF_CHOICE.EmpowerPlayer;
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.LOCKED_DWARF_DECISION, lockedDwarf.gameObject);
		SmartCamera.Shake(1f, 0.1f);
	}

	public void LockedDwarfRemovesShadowPower(Entity lockedDwarf)
	{
		GameManager.instance.currentGameInfo.lockedDwarfChoice = StoryManager.LOCKED_DWARF_CHOICE.RemovePowerField;
		GameManager.instance.fxManager.CreateFXAndAttach(BaseSpecialEffect.Id.LOCKED_DWARF_DECISION, lockedDwarf.gameObject);
		SmartCamera.Shake(1f, 0.1f);
	}

	public static readonly string I18N_LOCKED_DWARF_DECISION_TITLE = "locked.dwarf.choice.title";

	public static readonly string I18N_LOCKED_DWARF_DECISION_DESCRIPTIION = "locked.dwarf.choice.description";

	public static readonly string I18N_LOCKED_DWARF_DECISION_CHOICE_1 = "locked.dwarf.choice.self";

	public static readonly string I18N_LOCKED_DWARF_DECISION_CHOICE_2 = "locked.dwarf.choice.destroy";

	public UIStoryPoint uiStoryWindow;

	public List<StoryManager.StoryCard> stories;

	private Dictionary<StoryManager.StoryCardId, StoryManager.StoryCard> storyCardsById;

	private HashSet<StoryManager.StoryCardId> playedStories;

	private static Dictionary<string, StoryManager.StoryCardId> storyCardsForLevelChange;

	public enum LOCKED_DWARF_CHOICE
	{
		None,
		EmpowerPlayer,
		RemovePowerField
	}

	[Serializable]
	public struct StoryCard
	{
		public StoryManager.StoryCardId id;

		public Sprite BackgroundImage;

		public MusicMood.Id musicMood;
	}

	public enum StoryCardId
	{
		NONE,
		PRELUDE_INTRO,
		PRELUDE_MUST_GO_ON,
		PRELUDE_GETTING_CLOSER,
		PRELUDE_INTO_THE_CHAMBER,
		PRELUDE_ORB,
		MAIN_CAMPAING_INTRO_HUMAN,
		MAIN_CAMPAING_INTRO_NAGA,
		MAIN_CAMPAING_INTRO_DWARF,
		MAIN_CAMPAING_INTRO_VINSCIAN,
		MAIN_CAMPAING_INTRO_TROLL,
		MAIN_CAMPAING_INTRO_ELF,
		MAIN_CAMPAING_INTRO_OTWOK,
		MAIN_TOWER_OF_THE_SAGES,
		MAIN_BATTLE_OF_THE_SAGE,
		FIMTAR_SHADOW_TOWER,
		TANDOR_SHADOW_TOWERS,
		KRUZTUM_SHADOW_TOWER,
		PRUNSEN_SHADOW_CAVE,
		ELVEN_SHADOW_TOWER,
		SECRET_UNDERGROUND_ENTRANCE,
		SHADOW_GATE,
		SHADOW_FORTRESS,
		SHADOW_ABOMINATION,
		SHADOW_LORD_SOHGE_LOW_SHADOW,
		SHADOW_LORD_SOHGE_HEIGH_SHADOW,
		MAIN_END_SHADOW_EMBRACED,
		MAIN_END_SHADOW_INTERRUPTED,
		MAIN_END_SHADOW_DISRUPTED,
		MAIN_END_SHADOW_TOOK_OVER
	}
}

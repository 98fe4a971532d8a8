/*
 * Fills one leaderboard row from a SpeedRunRecord and the rank passed in. It shows the record
 * name, the elapsed time, the soul essence and a short story built by joining translated fragments
 * with the record's game, level, gender, race and class. An ending sentence is then chosen from
 * the ending type and campaign. Markers for timed mode and a Twitch channel are switched on when
 * the record has them, and GoToTwitchChannel opens the stored channel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

public class UISpeedRunRecord : MonoBehaviour {

	private static readonly string I18N_GAME_TIME_PREFIX = "leaderboard.game.time";
	private static readonly string I18N_SHORT_STORY_1 = "leaderboard.record.short.story.1";
	private static readonly string I18N_SHORT_STORY_2 = "leaderboard.record.short.story.2";
	private static readonly string I18N_SHORT_STORY_3 = "leaderboard.record.short.story.3";
	private static readonly string I18N_SHORT_STORY_4 = "leaderboard.record.short.story.4";
	private static readonly string I18N_SHORT_STORY_5 = "leaderboard.record.short.story.5";
	private static readonly string I18N_SHORT_STORY_EGHOSS_SUCCESSFULL_END = "leaderboard.record.short.story.successful.end.eghoss";
	private static readonly string I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_JOIN = "leaderboard.record.short.story.successful.end.dawn.join";
	private static readonly string I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_STOP = "leaderboard.record.short.story.successful.end.dawn.stop";
	private static readonly string I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_HALT = "leaderboard.record.short.story.successful.end.dawn.halt";
	private static readonly string I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_SHADOW_TOOK_OVER = "leaderboard.record.short.story.successful.end.dawn.shadow.took.over";
	private static readonly string I18N_SHORT_STORY_UNSUCCESSFULL_END_1 = "leaderboard.record.short.story.unsuccessfull.end.1";
	private static readonly string I18N_SHORT_STORY_UNSUCCESSFULL_END_2 = "leaderboard.record.short.story.unsuccessfull.end.2";
	

	public Text rank;
	public Text recordName;
	public Text gameTotalMinutes;
	public Text soulEssenseGathered;
	public Text shortStory;

	public GameObject timedModeGO;

	public GameObject twitchGO;
	/// <summary>
	/// Stored only when the record has a channel, for GoToTwitchChannel to append to the base URL.
	/// </summary>
	private string twitchChannelName;

	public void SetUp(HighScoreManager.SpeedRunRecord srr, int rank)
	{
		this.rank.text = rank.ToString();
		this.recordName.text = srr.recordName;
		this.gameTotalMinutes.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_GAME_TIME_PREFIX) + " " + HighScoreManager.GetElapsedGameTime(srr.totalMinutes);
		this.soulEssenseGathered.text = "" + srr.soulEssence;

		// Interleaves five translated fragments with the game name, character level, gender, race
		// and class, in that order.
		this.shortStory.text = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_1)+srr.gameName+SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_2) + "" +srr.characterLevel + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_3) + "" +Gender.ById(srr.gender) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_4) + "" +Race.GetById(srr.race) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_5) + "" +EntityClass.GetByClassType(srr.characterClass);

		// A death appends the unsuccessful sentence, with the level described by
		// LevelMetaInfo.ToString. Otherwise, campaign 0 with EGHOSS takes that ending, and the
		// Main campaign takes one of four dawn endings by ending type. Any other pairing appends
		// nothing.
		if(srr.endingType != HighScoreManager.SpeedRunRecord.DEATH)
		{
			
			if(srr.campaign == 0 && srr.endingType == HighScoreManager.SpeedRunRecord.EGHOSS)
			{
				this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_EGHOSS_SUCCESSFULL_END);
			}else if(srr.campaign == Campaign.Id.Main){
				if(srr.endingType == HighScoreManager.SpeedRunRecord.DAWN_HALT)
				{
					this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_HALT);
				}else if(srr.endingType == HighScoreManager.SpeedRunRecord.DAWN_JOIN)
				{
					this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_JOIN);
				}else if(srr.endingType == HighScoreManager.SpeedRunRecord.DAWN_STOP)
				{
					this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_STOP);
				}else if(srr.endingType == HighScoreManager.SpeedRunRecord.DAWN_SHADOW_TOOK_OVER)
				{
					this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_DAWN_SUCCESSFULL_END_SHADOW_TOOK_OVER);
				}
			}
		}else{
			this.shortStory.text = this.shortStory.text + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_UNSUCCESSFULL_END_1) + LevelMetaInfo.ToString(srr.levelId, srr.campaign, srr.isAutoCreated, srr.relativeDepth, srr.isInfiniteDungeon, srr.autoCreatedI18nNamePrefix) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_SHORT_STORY_UNSUCCESSFULL_END_2);
		}

		// Both markers are only switched on here, never off.
		if(srr.timedMode)
		{
			timedModeGO.SetActive(true);
		}
		
		// A null or empty channel leaves the Twitch marker as it was and twitchChannelName unset.
		if(srr.twitchChannel != null && !string.Empty.Equals(srr.twitchChannel))
		{
			twitchGO.SetActive(true);
			this.twitchChannelName = srr.twitchChannel;
		}
	}

	public void GoToTwitchChannel(){
		Application.OpenURL(TwitchManager.TWITCH_BASE_URL+this.twitchChannelName);
	}
}

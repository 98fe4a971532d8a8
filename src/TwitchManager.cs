/*
 * Links a Unity settings screen to Twitch chat and turns chat votes into in-game events. Settings
 * (channel name, chat and gameplay toggles, two vote commands) are saved to PlayerPrefs and read
 * back through static getters. While gameplay is enabled, the static OnChatMessage handler turns
 * chat lines into a running vote tally, updates the voting panels and plays a cheer or boo.
 * OnLevelFirstLoadChangeCheck then spends the tally: a positive total picks a random boon, a
 * negative one picks a random curse, and zero only shows a message, after which the tally returns
 * to zero. The static handler reaches this instance's panels and clips through
 * GameManager.instance.twitchManager, and boons, curses and crowd messages run as
 * half-second-delayed coroutines on GameManager.instance.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using System;
using TwitchChatter;
using UnityEngine;
using UnityEngine.UI;

public class TwitchManager : MonoBehaviour {

    /// <summary>
    /// Resources path prefix that DestroyEquiped joins with a clip name when it loads the
    /// item-breaking sound.
    /// </summary>
    private static readonly string SOUND_FOLDER = "Audio/FX/Other/";

    /// <summary>
    /// PlayerPrefs keys written by ApplyConfiguration and read by the static getters. Changing any
    /// of these strings orphans values already saved under the old key.
    /// </summary>
    private static readonly string CHANNEL_NAME_KEY = "twitch.channel.name";
    private static readonly string SHOW_CHAT_KEY = "twitch.show.chat";
    private static readonly string ENABLE_TWITCH_GAMEPLAY_KEY = "twitch.gameplay.eanabled";
    private static readonly string DEMOCRACY_POSITIVE_VOTE_COMMAND = "twitch.democracy.positive.command";
    private static readonly string DEMOCRACY_NEGATIVE_VOTE_COMMAND = "twitch.democracy.negative.command";
    public static readonly string TWITCH_BASE_URL = "https://www.twitch.tv/";

    /// <summary>
    /// Settings widgets that Setup fills from PlayerPrefs and ApplyConfiguration reads back.
    /// </summary>
    public InputField channelName;
    public Toggle showChat;
    public Toggle enableTwitchGameplay;
    public InputField democracyPositiveKey;
    public InputField democracyNegativeKey;
    public TwitchChatClient twitchClient;
    /// <summary>
    /// Voting display. Start, ApplyConfiguration and OnChatMessage check only
    /// twitchVotingPanelPositive for null and then use all five fields, so these must be assigned
    /// together or left unassigned together.
    /// </summary>
    public GameObject twitchVotingPanelPositive;
    public GameObject twitchVotingPanelNegative;
    public Text twitchVotingPanelNegativeCommand;
    public Text twitchVotingPanelPositiveCommand;
    public Text twitchVotingPanelText;

    /// <summary>
    /// OnChatMessage plays these through GameManager.instance.twitchManager, so the instance
    /// registered there is the one that needs them assigned.
    /// </summary>
    public AudioClip boo;
    public AudioClip cheer;

    /// <summary>
    /// Copies stored settings into the widgets. The text fields are only overwritten when their key
    /// exists, so their existing text stays on first run. The toggles are always set, and a missing
    /// key reads as off.
    /// </summary>
    public void Setup() {

        if (PlayerPrefs.HasKey(CHANNEL_NAME_KEY)) {
            channelName.text = GetChannelName();
        }
        showChat.isOn = IsChatViewActive();
        enableTwitchGameplay.isOn = IsTwitchGameplayEnabled();
        if(PlayerPrefs.HasKey(DEMOCRACY_POSITIVE_VOTE_COMMAND)) {
            democracyPositiveKey.text = GetDemocracyPositiveVoteCommand();
        }
        if(PlayerPrefs.HasKey(DEMOCRACY_NEGATIVE_VOTE_COMMAND)) {
            democracyNegativeKey.text = GetDemocracyNegativeVoteCommand();
        }
    }

    /// <summary>
    /// Saves first and then reads everything back through the static getters, so the writes must
    /// stay ahead of the checks below. Vote commands are stored trimmed and lowercased to match
    /// OnChatMessage, which lowercases chat text before comparing: " !Cheer " is saved as "!cheer".
    /// </summary>
    public void ApplyConfiguration() {
        PlayerPrefs.SetString(CHANNEL_NAME_KEY, channelName.text);
        PlayerPrefs.SetInt(SHOW_CHAT_KEY, showChat.isOn ? 1 : 0);
        PlayerPrefs.SetInt(ENABLE_TWITCH_GAMEPLAY_KEY, enableTwitchGameplay.isOn ? 1 : 0);
        PlayerPrefs.SetString(DEMOCRACY_POSITIVE_VOTE_COMMAND, democracyPositiveKey.text.Trim().ToLower());
        PlayerPrefs.SetString(DEMOCRACY_NEGATIVE_VOTE_COMMAND, democracyNegativeKey.text.Trim().ToLower());

        // The channel is joined if either feature is on, because both the chat view and voting
        // need incoming messages.
        if(IsChatViewActive() || IsTwitchGameplayEnabled()) {
            twitchClient.JoinChannel(GetChannelName());
        }
        if (twitchClient.chatWindow != null) {
            if (IsChatViewActive()) {
                twitchClient.chatWindow.SetActive(true);
            } else {
                twitchClient.chatWindow.SetActive(false);
            }
        }
        if (twitchClient.gameplayWindow != null) {
            if (IsTwitchGameplayEnabled()) {
                twitchClient.gameplayWindow.SetActive(true);
                // OnChatMessage is registered each time the configuration is applied with gameplay
                // on, which requires the gameplay window to be assigned.
                twitchClient.AddChatListener(OnChatMessage);
            } else {
                twitchClient.gameplayWindow.SetActive(false);
            }
        }


        // Redraws the voting panel from the current tally so it matches the settings just saved.
        if (twitchVotingPanelPositive != null) {
            if (votingValue > 0) {
                twitchVotingPanelPositive.SetActive(true);
                twitchVotingPanelNegative.SetActive(false);
            } else if (votingValue < 0) {
                twitchVotingPanelPositive.SetActive(false);
                twitchVotingPanelNegative.SetActive(true);
            } else {
                twitchVotingPanelPositive.SetActive(false);
                twitchVotingPanelNegative.SetActive(false);
            }

            twitchVotingPanelNegativeCommand.text = GetDemocracyNegativeVoteCommand();
            twitchVotingPanelPositiveCommand.text = GetDemocracyPositiveVoteCommand();
            // The label is the localized voting text followed by the signed tally: 3 shows as
            // "+3", -2 as "-2" and 0 as "0".
            twitchVotingPanelText.text = LanguageManager.Instance.GetTextValue(I18N_VOTING) + (votingValue > 0 ? "+" : string.Empty) + votingValue;
        }
    }

    /// <summary>
    /// Hides both vote panels at startup whatever the tally is, but still fills in the command and
    /// tally texts.
    /// </summary>
    private void Start() {
        if (twitchVotingPanelPositive != null) {
            twitchVotingPanelPositive.SetActive(false);
            twitchVotingPanelNegative.SetActive(false);
            twitchVotingPanelNegativeCommand.text = GetDemocracyNegativeVoteCommand();
            twitchVotingPanelPositiveCommand.text = GetDemocracyPositiveVoteCommand();
            twitchVotingPanelText.text = LanguageManager.Instance.GetTextValue(I18N_VOTING) + (votingValue > 0 ? "+" : string.Empty) + votingValue;
        }
    }


    /// <summary>
    /// The flag is stored as 1 or 0 and a missing key defaults to 0, so the chat view is off until
    /// ApplyConfiguration saves it on.
    /// </summary>
    public static bool IsChatViewActive() {
        return PlayerPrefs.GetInt(SHOW_CHAT_KEY, 0) == 1 ? true : false;
    }

    /// <summary>
    /// Lowercased so the channel joined in ApplyConfiguration is in lower case, whatever the user
    /// typed.
    /// </summary>
    public static string GetChannelName() {
        string name = PlayerPrefs.GetString(CHANNEL_NAME_KEY);
        if (name != null) {
            name = name.ToLower();
        }
        return name;
    }
    public static bool IsTwitchGameplayEnabled() {
        return PlayerPrefs.GetInt(ENABLE_TWITCH_GAMEPLAY_KEY, 0) == 1 ? true : false;
    }

    /// <summary>
    /// Returns the command exactly as ApplyConfiguration stored it, already trimmed and lowercased.
    /// </summary>
    public static string GetDemocracyPositiveVoteCommand() {
        return PlayerPrefs.GetString(DEMOCRACY_POSITIVE_VOTE_COMMAND);
    }

    public static string GetDemocracyNegativeVoteCommand() {
        return PlayerPrefs.GetString(DEMOCRACY_NEGATIVE_VOTE_COMMAND);
    }
    /// <summary>
    /// Level id mapped to the chat user names that have already voted on that level. Nothing in
    /// this class removes entries, so a user who voted on a level id cannot vote on it again, even
    /// after the tally resets.
    /// </summary>
    private static readonly Dictionary<string, HashSet<string>> currentVotersByLevelId = new Dictionary<string, HashSet<string>>();
    /// <summary>
    /// Net votes since the last OnLevelFirstLoadChangeCheck: each positive vote adds 1 and each
    /// negative vote subtracts 1.
    /// </summary>
    private static int votingValue = 0;
    /// <summary>
    /// Static so it can be registered as a chat listener, which is why it reaches the scene
    /// instance through GameManager.instance. Messages are ignored while gameplay is disabled,
    /// before GameManager exists, or when no level is loaded.
    /// </summary>
    public static void OnChatMessage(ref TwitchChatMessage msg) {
        if(IsTwitchGameplayEnabled() && GameManager.instance != null) {
            TwitchManager twitchManager = GameManager.instance.twitchManager;
            Level currentLevel = GameManager.instance.GetCurrentLevel();

            if(currentLevel != null) {
                // Creates the voter set for a level the first time anyone chats during it.
                if (!currentVotersByLevelId.ContainsKey(currentLevel.levelId)) {
                    currentVotersByLevelId.Add(currentLevel.levelId, new HashSet<string>());
                }
                //Don´t let people spam here
                if (!currentVotersByLevelId[currentLevel.levelId].Contains(msg.userName)) {
                    // Both checks are substring matches on the trimmed, lowercased text, and the
                    // positive command is tested first. So "!yes !no" counts as positive, and
                    // "well !yes" counts too. A message that matches neither command records
                    // nothing, so that user can still vote later.
                    if (msg.chatMessagePlainText.Trim().ToLower().Contains(GetDemocracyPositiveVoteCommand())) {
                        votingValue++;
                        currentVotersByLevelId[currentLevel.levelId].Add(msg.userName);
                        GameManager.instance.audioManager.PlaySFX(GameManager.instance.twitchManager.cheer);
                    } else if (msg.chatMessagePlainText.Trim().ToLower().Contains(GetDemocracyNegativeVoteCommand())) {
                        votingValue--;
                        currentVotersByLevelId[currentLevel.levelId].Add(msg.userName);
                        GameManager.instance.audioManager.PlaySFX(GameManager.instance.twitchManager.boo);
                    } else {
                        //Do nothing
                    }
                    // This redraw runs for every message from a user who has not voted yet,
                    // including messages that are not votes.
                    if (votingValue > 0) {
                        twitchManager.twitchVotingPanelPositive.SetActive(true);
                        twitchManager.twitchVotingPanelNegative.SetActive(false);
                    } else if (votingValue < 0) {
                        twitchManager.twitchVotingPanelPositive.SetActive(false);
                        twitchManager.twitchVotingPanelNegative.SetActive(true);
                    } else {
                        twitchManager.twitchVotingPanelPositive.SetActive(false);
                        twitchManager.twitchVotingPanelNegative.SetActive(false);
                    }
                    twitchManager.twitchVotingPanelNegativeCommand.text = GetDemocracyNegativeVoteCommand();
                    twitchManager.twitchVotingPanelPositiveCommand.text = GetDemocracyPositiveVoteCommand();
                    twitchManager.twitchVotingPanelText.text = LanguageManager.Instance.GetTextValue(I18N_VOTING) + (votingValue > 0 ? "+" : string.Empty) + votingValue;
                }
            }
        }
    }

    /// <summary>
    /// Spends the accumulated vote when a level is first loaded, but only while gameplay is
    /// enabled. Whatever the outcome, the tally and panels are reset; the per-level voter sets are
    /// not.
    /// </summary>
    public void OnLevelFirstLoadChangeCheck() {
        if(IsTwitchGameplayEnabled()) {
            System.Action<Player> crowdAction = null;
            Player player = GameManager.instance.player;
            if (votingValue > 0) {
                // Any entry of the buff list can be picked, and Random.Range with int bounds
                // excludes the upper bound, so every index is reachable.
                List<System.Action<Player>> possibleBoons = FilterGoodBuffs(player, democracyBuffs);
                crowdAction = possibleBoons[UnityEngine.Random.Range(0, possibleBoons.Count)];
                CrowdMessage(GameManager.instance.player, I18N_CROWD_HELPS[UnityEngine.Random.Range(0, I18N_CROWD_HELPS.Length)], 0.4f);
            } else if (votingValue < 0) {
                // Players at level 10 or below draw from the list without SummonMonsters and
                // RockFall.
                if(GameManager.instance.player.level <= 10) {
                    crowdAction = democracyCursesLowLvls[UnityEngine.Random.Range(0,democracyCursesLowLvls.Length)];
                } else {
                    crowdAction = democracyCursesFull[UnityEngine.Random.Range(0, democracyCursesFull.Length)];
                }
                CrowdMessage(player, I18N_CROWD_CONDEMS[UnityEngine.Random.Range(0, I18N_CROWD_CONDEMS.Length)], 0.4f);
            } else {
                CrowdMessage(player, I18N_CROWD_DONT_CARES[UnityEngine.Random.Range(0, I18N_CROWD_DONT_CARES.Length)], 0.4f);
            }
            // The chosen action runs half a second later through DelayActionCoroutine, in step
            // with the crowd message that CrowdMessage also delays.
            if(crowdAction != null) {
                GameManager.instance.StartCoroutine(DelayActionCoroutine(crowdAction, player));
            }
            crowdAction = null;
            votingValue = 0;
            twitchVotingPanelPositive.SetActive(false);
            twitchVotingPanelNegative.SetActive(false);
            twitchVotingPanelNegativeCommand.text = GetDemocracyNegativeVoteCommand();
            twitchVotingPanelPositiveCommand.text = GetDemocracyPositiveVoteCommand();
            // The tally was just set to zero, so the label uses a literal "0" instead of the
            // signed format.
            twitchVotingPanelText.text = LanguageManager.Instance.GetTextValue(I18N_VOTING) + "0";
        }
    }

    /// <summary>
    /// TriggerExplosion appears twice in each curse list, which doubles its odds: 2 of 7 picks at
    /// low levels and 2 of 9 in the full list.
    /// </summary>
    private static System.Action<Player>[] democracyBuffs = new System.Action<Player>[] { HealFull, GiveRations, CreateRandomClassItemAtFloor, SummonAlly, FireLevel5MagicMissilSpell, GoldShower  };
    private static System.Action<Player>[] democracyCursesLowLvls = new System.Action<Player>[] { TriggerExplosion, TriggerExplosion, TriggerPoison, MakeHungry, AddTraps, ReduceXP, ReduceGold };
    private static System.Action<Player>[] democracyCursesFull = new System.Action<Player>[]{ TriggerExplosion, TriggerExplosion, TriggerPoison, MakeHungry, SummonMonsters, RockFall, AddTraps, ReduceXP, ReduceGold };

    /// <summary>
    /// Localization keys for the crowd reaction lines. One of the five is picked at random for each
    /// outcome.
    /// </summary>
    private static readonly string[] I18N_CROWD_HELPS =  { "twitch.crowd.helps.1", "twitch.crowd.helps.2", "twitch.crowd.helps.3", "twitch.crowd.helps.4", "twitch.crowd.helps.5" };
    private static readonly string[] I18N_CROWD_CONDEMS = { "twitch.crowd.condemns.1", "twitch.crowd.condemns.2", "twitch.crowd.condemns.3", "twitch.crowd.condemns.4", "twitch.crowd.condemns.5" };
    private static readonly string[] I18N_CROWD_DONT_CARES = { "twitch.crowd.dont.cares.1", "twitch.crowd.dont.cares.2", "twitch.crowd.dont.cares.3", "twitch.crowd.dont.cares.4", "twitch.crowd.dont.cares.5" };

    private static readonly string I18N_HEAL_PLAYER = "twitch.heals.player";
    private static readonly string I18N_GIVES_RATION = "twitch.gives.ration";
    private static readonly string I18N_GIVES_CLASS_ITEM = "twitch.gives.item";
    private static readonly string I18N_SUMMONS_ALLY = "twitch.summons.allies";
    private static readonly string I18N_GOLD = "twitch.gold";
    private static readonly string I18N_CAST_MAGIC_MISSILES = "twitch.casts.magicMissiles";
    private static readonly string I18N_CASTS_EXPLOTION = "twitch.casts.explotion";
    private static readonly string I18N_POISON = "twitch.poisons.player";
    private static readonly string I18N_HUNGER = "twitch.hungers.player";
    private static readonly string I18N_CASTS_FALLING_BOULDER = "twitch.throws.boulder";
    private static readonly string I18N_SUMMONS_ENEMIES = "twitch.summons.enemies";

    private static readonly string I18N_ARTEFACT_PREVENTED_DESTRUCTION_1 = "twitch.artefact.protection.1";
    private static readonly string I18N_ARTEFACT_PREVENTED_DESTRUCTION_2 = "twitch.artefact.protection.2";
    private static readonly string I18N_ITEM_DESTRUCTION = "twitch.item.destruction";
    private static readonly string I18N_TRAPS = "twitch.traps";
    private static readonly string I18N_REDUCE_XP = "twitch.redeuce.xp";
    private static readonly string I18N_GOLD_XP = "twitch.redeuce.gold";

    private static readonly string I18N_VOTING = "twitch.voting";

    /// <summary>
    /// Possible spells for SummonAlly. The town guard summon appears only here, not among the
    /// summons used for enemies.
    /// </summary>
    private static SpellTemplate[] allySummons = new SpellTemplate[]{ SpellRepository.SummonBeast, SpellRepository.SummonLesserElementals, SpellRepository.SummonTownGuard, SpellRepository.RaiseLesserUndead };
    private static SpellTemplate[] enemySummons = new SpellTemplate[] { SpellRepository.SummonBeast, SpellRepository.SummonLesserElementals, SpellRepository.RaiseLesserUndead };
    
    /// <summary>
    /// Copies every entry of the given array into a new list, so callers can index it without
    /// touching the static array.
    /// </summary>
    public static List<Action<Player>> FilterGoodBuffs(Player p, Action<Player>[] democracyBuffs) {
        List<Action<Player>> possibleBoons = new List<Action<Player>>(democracyBuffs);
        return possibleBoons;
    }

    /// <summary>
    /// Resolves the localization key to text, then shows it the same way as an already-built
    /// message.
    /// </summary>
    private static void CrowdMessage(Player player, string i18Nkey, float textSpeed) {
        string message = LanguageManager.Instance.GetTextValue(i18Nkey);
        CrowdMessageWithValue(player, message, textSpeed);
    }

    /// <summary>
    /// Does nothing when GameManager.instance is null, because the coroutine needs it as a host.
    /// </summary>
    private static void CrowdMessageWithValue(Player player, string message, float textSpeed) {
        if (GameManager.instance != null) {
            GameManager.instance.StartCoroutine(MessageCoroutine(player, message, textSpeed));
        }
    }

    /// <summary>
    /// The half-second wait lines the text up with delayed crowd actions. The player is checked
    /// only after the wait.
    /// </summary>
    private static IEnumerator MessageCoroutine(Player player, string message, float textSpeed) {        
        yield return new WaitForSeconds(0.5f);
        if (player != null) {
            player.uiDynamicWorldTextGroup.GenericInformValue(message, ColorUtils.TwitchCrowdControl, textSpeed);
        }
    }

    /// <summary>
    /// Restores exactly the missing hit points: at 40 of 100 it recovers 60.
    /// </summary>
    private static void HealFull(Player p) {
        p.RecoverHitPoints(p.maxHitPoints - p.hitPoints);
        GameManager.instance.audioManager.PlayRandomSFXAt(BaseDrinkable.MinorHealthDrink.GetUsageAudio(), p.tile);
        CrowdMessage(p, I18N_HEAL_PLAYER, 0.2f);
    }

    /// <summary>
    /// Delays any boon or curse by half a second before invoking it on the player.
    /// </summary>
    private static IEnumerator DelayActionCoroutine(System.Action<Player> CrowdAction, Player p) {
        yield return new WaitForSeconds(0.5f);
        CrowdAction.Invoke(p);
    }

    private static void GiveRations(Player p) {
        // Creates a ration item using the current level's danger level and drops it on the
        // player's tile, under a chest-opening effect.
        Item item = GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.MagicRations, GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel);
        p.tile.AddItem(item);
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.OPEN_CHEST, p.transform.position);
        CrowdMessage(p, I18N_GIVES_RATION, 0.2f);
    }

    private static void CreateRandomClassItemAtFloor(Player p) {
        ItemType[] favored = p.entityClass.GetFavoredItemTypes();
        LevelMetaInfo levelMetaInfo = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo();
        // Creates an item two steps above the current dungeon's item and danger levels, limited to
        // the item types the player's class favors, and drops it at the player's feet.
        Item drop = GameManager.instance.ig.CreateNewItem(levelMetaInfo.dungeonItemLvl + 2, levelMetaInfo.dungeonDangerLevel + 2, 0.2f, new List<ItemType>(favored), 1f);
        p.tile.AddItem(drop);
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.OPEN_CHEST, p.transform.position);
        CrowdMessage(p, I18N_GIVES_CLASS_ITEM, 0.2f);
    }

    private static void SummonAlly(Player p) {
        // Takes the first unobstructed tile within radius 3 in the set's iteration order and casts
        // one random ally summon there at power 3. The crowd message still appears if every tile
        // is blocked.
        HashSet<Tile> nearTiles = Tile.GetAround(p.tile, 3, true);
        foreach (Tile iteratedTile in nearTiles) {
            if (!iteratedTile.HasObstruction()) {
                SpellTemplate summon = allySummons[UnityEngine.Random.Range(0, allySummons.Length)];
                summon.DoSpellCastAsIf(p, iteratedTile, 3, true);
                break;
            }
        }

        CrowdMessage(p, I18N_SUMMONS_ALLY, 0.2f);
    }

    /// <summary>
    /// Each unobstructed tile within radius 3 has a 30% chance to get gold coins. Each hit adds 0.5
    /// s to the coin sound delay, so the third coin's sound plays 1.5 s after the first burst.
    /// </summary>
    private static void GoldShower(Player p) {
        HashSet<Tile> nearTiles = Tile.GetAround(p.tile, 3, true);
        GameManager.instance.audioManager.PlaySFX(ItemType.Coins.GetPickUpAudioClip());
        float accumDelay = 0;
        foreach (Tile iteratedTile in nearTiles) {
            if (!iteratedTile.HasObstruction()) {
                if (UnityEngine.Random.value < 0.3f) {
                    accumDelay += 0.5f;
                    GameManager.instance.audioManager.PlayRandomSFXAt(new AudioClip[] { ItemType.Coins.GetPickUpAudioClip() }, iteratedTile, 1.0f, accumDelay);
                    iteratedTile.AddItem(GameManager.instance.ig.CreateNewItemFromTemplate(ItemRepository.GoldCoins, GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonItemLvl));
                }
            }
        }
        CrowdMessage(p, I18N_GOLD, 0.2f);
    }

    private static void FireLevel5MagicMissilSpell(Player p) {
        // Casts magic missiles at power 5, as if cast by the player from their own tile.
        SpellRepository.MagicMissiles.DoSpellCastAsIf(p, p.tile, 5, true);
        CrowdMessage(p, I18N_CAST_MAGIC_MISSILES, 0.2f);
    }

    private static void TriggerExplosion(Player p) {
        // The base damage is 40% of max hit points, rounded: a 50 HP player gives 20, and half of
        // that (10) is the other bound of the random damage roll. The explosion is centred on the
        // player's tile with radius argument 3.
        int damage = Mathf.RoundToInt(p.maxHitPoints * 0.4f);
        p.tile.Explotion(null, 3, UnityEngine.Random.Range(damage, Mathf.RoundToInt(damage * 0.5f)), true, false);
        CrowdMessage(p, I18N_CASTS_EXPLOTION, 0.2f);
    }

    private static void TriggerPoison(Player p) {
        // Duration is the dungeon danger level plus 3. The tick is max HP divided by duration plus
        // 3, rounded, with a floor of 1. At danger 2 with 80 max HP: duration 5, and 80 / 8 gives
        // a tick of 10. The tick is passed negated, so it is damage.
        int dureation = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel + 3;
        int poisonTick = Mathf.Max(1, Mathf.RoundToInt(((float)p.maxHitPoints) / (dureation + 3)));
        ChangeHealthOverTimeEffect poison = new ChangeHealthOverTimeEffect(StatusEffect.Id.Poisoned, DamageType.Poison, -poisonTick, dureation, 1, ModifierId.TwitchPoison);
        p.AddTemporalModifier(poison);
        GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.POISON_FX, p.transform.position);
        GameManager.instance.fxManager.FlashEntity(p, 0.1f, ColorUtils.PoisonBrown);
        p.InformEffectTickedForFX(StatusEffect.Id.Poisoned);
        CrowdMessage(p, I18N_POISON, 0.2f);
    }

    private static void MakeHungry(Player p) {
        // Removes a flat 600 food through ChangeFoodLevel.
        p.ChangeFoodLevel(-600f, false);
        CrowdMessage(p, I18N_HUNGER, 0.2f);
    }

    private static void ReduceXP(Player p) {
        // Subtracts the XP that XPManager gives for an action at the player's level with factor
        // 10, clamped so XP never goes below 0.
        p.currentXP = Mathf.Max(0,Mathf.RoundToInt(p.currentXP - XPManager.GetXPForAction(p.level, 10f)));
        CrowdMessage(p, I18N_REDUCE_XP, 0.2f);
    }

    private static void ReduceGold(Player p) {
        // Keeps 85% of gold, rounded: 100 becomes 85, 10 becomes 9, and 1 stays 1 because 0.85
        // rounds up.
        p.gold = Mathf.RoundToInt(p.gold * 0.85f);
        CrowdMessage(p, I18N_GOLD_XP, 0.2f);
    }

    private static void RockFall(Player p) {
        // Drops a boulder on the player's own tile at power 2, as if the player had cast it.
        SpellRepository.FallingBoulder.DoSpellCastAsIf(p, p.tile, 2, true);
        CrowdMessage(p, I18N_CASTS_FALLING_BOULDER, 0.2f);        
    }

    /// <summary>
    /// Picks one equipped item at random. An artefact is spared and reported with a two-part
    /// localized message. Any other item is unequipped with effect and sound. If nothing is
    /// equipped, monsters are summoned instead.
    /// </summary>
    private static void DestroyEquiped(Player p) {
        List<Item> equippedItems = p.currentlyEquiped.GetEquipedGear();
        Item toDelete = null;
        if (equippedItems.Count > 0) {
            toDelete = equippedItems[UnityEngine.Random.Range(0, equippedItems.Count)];
            if (toDelete.IsArtefact()) {
                string message = LanguageManager.Instance.GetTextValue(I18N_ARTEFACT_PREVENTED_DESTRUCTION_1) + toDelete.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_ARTEFACT_PREVENTED_DESTRUCTION_2);
                CrowdMessageWithValue(p, message, 0.2f);
            } else {
                p.currentlyEquiped.UnEquip(toDelete);
                // Only a PlayerBodyRenderer body is redrawn, so the removed gear disappears from
                // the sprite.
                if (p.bodyHandler is PlayerBodyRenderer) {
                    (p.bodyHandler as PlayerBodyRenderer).UpdateBodyRender(p.currentlyEquiped);
                }
                GameManager.instance.fxManager.CreateFXAt(BaseSpecialEffect.Id.CREATE_FOOD_SPELL, p.tile.transform.position, true);
                // The clip is loaded from Resources on every call, from SOUND_FOLDER.
                AudioClip itemBreak = Resources.Load<AudioClip>(SOUND_FOLDER + "ItemBreaking");
                GameManager.instance.audioManager.PlaySFXAt(itemBreak, p.tile, 1f);
                CrowdMessageWithValue(p, LanguageManager.Instance.GetTextValue(I18N_ITEM_DESTRUCTION) + toDelete.GetTranslatedName() + "!", 0.2f);
            }
        } else {
            SummonMonsters(p);
        }
    }

    private static void AddTraps(Player p) {
        try {
            // Each unobstructed tile within radius 4 has an 80% chance to get a floor trap. Trap
            // strength is max(4, level / 7) with integer division: level 20 gives 4 and level 35
            // gives 5.
            HashSet<Tile> nearTiles = Tile.GetAround(p.tile, 4, true);
            foreach (Tile iteratedTile in nearTiles) {
                if (!iteratedTile.HasObstruction() && UnityEngine.Random.value < 0.8f) {
                    GameManager.instance.trapsManager.CreateNewFloorTrap(iteratedTile, Mathf.Max(4, p.level / 7), 0.1f);
                }
            }
        } catch(Exception e) {
            Debug.LogError(e);
        }
        CrowdMessage(p, I18N_TRAPS, 0.2f);
    }

    private static void SummonMonsters(Player p) {
        // Like SummonAlly, but uses the enemy list, power 2 and a null caster, so the summon is
        // cast with no caster.
        HashSet<Tile> nearTiles = Tile.GetAround(p.tile, 3, true);
        foreach (Tile iteratedTile in nearTiles) {
            if (!iteratedTile.HasObstruction()) {
                SpellTemplate summon = enemySummons[UnityEngine.Random.Range(0, enemySummons.Length)];
                summon.DoSpellCastAsIf(null, iteratedTile, 2, true);
                break;
            }
        }
        CrowdMessage(p, I18N_SUMMONS_ENEMIES, 0.2f);
    }
}

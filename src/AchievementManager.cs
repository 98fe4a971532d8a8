/*
 * Keeps the set of unlocked achievements, saves each one as a PlayerPrefs flag and copies it to
 * Steam when the Steam layer is initialized. The lookup table and the unlocked set are static and
 * are built lazily by CheckStructure from the inspector-assigned list, so every instance shares
 * one copy. Game code reports events through the Check and Update methods, which test a condition
 * and call ShowAchievementIfNeeded. That method skips ids already unlocked, spawns a popup and
 * records the unlock through SetAsAchieved. CheckSteamAchievements merges local and Steam state in
 * both directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public GameObject uiAchievementPrefab;

    /// <summary>
    /// The stored key is this prefix plus the enum member name; for example, LEVEL_5 gives
    /// "achieved.LEVEL_5", set to 1 once unlocked.
    /// </summary>
    private static readonly string ACHIEVED_KEY_PREFIX = "achieved.";
    public static readonly string I18N_ACHIEVEMENT_TITLE_PREFIX = "achievement.title.";
    public static readonly string I18N_ACHIEVEMENT_DESCRIPTION_PREFIX = "achievement.description.";

    /// <summary>
    /// Defines which achievements exist, and in what order GetAll returns them and the window lists
    /// them. Ids must be unique, because CheckStructure adds them to a dictionary.
    /// </summary>
    public List<Achievement> achievements;

    /// <summary>
    /// Static and built only once, so the list of whichever instance first ran CheckStructure
    /// defines the table for all instances, and later edits to a list are not picked up.
    /// </summary>
    private static Dictionary<AchievementId, Achievement> achievementsById;
    private static HashSet<AchievementId> achieved;

    private ArensalTownCheck arensalTownCheck;

    private static readonly string CAT_PERSON_KEY = "cat.person";
    private static readonly string TREASURE_HUNTER_KEY = "treasure.hunter.";

    [Serializable]
    public struct Achievement
    {
        public AchievementId id;
        public Sprite icon;
        public bool isSecret;
    }


    public static readonly int ENOUGH_APPLES_NUM = 50;

    /// <summary>
    /// The member names, not the numbers, leave the program: ToString() of a member forms the Steam
    /// achievement name, the PlayerPrefs key and the localization keys. Renaming a member therefore
    /// loses saved progress for it.
    /// </summary>
    public enum AchievementId
    {
        NONE = 0,

        LEVEL_5 = 1,
        LEVEL_10 = 2,
        LEVEL_25 = 3,
        LEVEL_50 = 4,
        LEVEL_100 = 5,

        ENOUGH_APPLES = 6,

        GHOST_TOWN = 7,
        A_CAT_PERSON = 8,
        YOU_KNEW = 9,

        GLASS_CANNON = 10,
        POISONS_FTW = 11,
        SHIELDS_FTW = 12,
        ICE_PICKER = 13,
        PANTHER_DYING = 14,
        JUST_KICK_IT = 15,
        LEARN_A_SPELL = 16,
        FROM_THE_SHADOWS = 17,
        VERY_PREAPARED = 18,
        BE_MY_GUEST = 19,

        LOCATION_LOCATION = 20,
        DONT_DIE = 21,
        TO_THE_ORB = 22,
        TREASURE_HUNTER = 23,
        INTERRUPT_THE_SHADOW = 24,
        JOIN_THE_SHADOW = 25,
        HALT_THE_SHADOW = 26,
        THE_DAWN_OF_SHADOWS = 27,
        THE_CHALLENGE_DUNGEON = 28,

        DONT_TOUCH_THE_BEARS = 29,

        LEEROY_JENKINGS = 30,

        INSECTOID_RULER = 31,
        CAT_IN_BOOTS = 32,
        THEY_ARE_BILLIONS = 33,
        THE_ELEMENTAL_AMBASSADOR = 34,
    }

    void Awake()
    {
        CheckStructure();
        arensalTownCheck = new ArensalTownCheck();
    }

    private void Start()
    {
        CheckSteamAchievements();
    }

    public void CheckSteamAchievements() {
        CheckStructure();
        // This local flag shadows the static set of the same name, which is why this method always
        // reaches the set through the class prefix.
        bool achieved;
        if (SteamManager.Initialized)
        {
            try
            {
                Steamworks.SteamUserStats.RequestCurrentStats();
                // Push step: each id unlocked locally but not yet unlocked on Steam is set there.
                foreach (var achievementId in AchievementManager.achieved) {
                    Steamworks.SteamUserStats.GetAchievement(achievementId.ToString(), out achieved);
                    if (!achieved) {
                        Steamworks.SteamUserStats.SetAchievement(achievementId.ToString());
                    }
                }

                // Pull step: this loop iterates the list rather than the set, so adding to the set
                // inside it is allowed. An id found unlocked on Steam is written to PlayerPrefs
                // through SetAsAchieved without showing a popup.
                foreach (var achievement in GetAll())
                {
                    bool wasAchievedInSteam = false;
                    if (!AchievementManager.achieved.Contains(achievement.id)) {
                        bool success = Steamworks.SteamUserStats.GetAchievement(achievement.id.ToString(), out wasAchievedInSteam);
                        if (success && wasAchievedInSteam) {
                            AchievementManager.achieved.Add(achievement.id);
                            SetAsAchieved(achievement.id);
                        }
                    }
                }
                Steamworks.SteamUserStats.StoreStats();
            }
            catch (Exception ex)
            {
                // An exception stops the rest of the sync and skips StoreStats; local flags
                // already written stay written.
                Debug.LogError("Setting steam achievements failed \n" + ex);
            }
        }
    }

    public void CheckStructure()
    {
        if (AchievementManager.achievementsById == null)
        {
            AchievementManager.achievementsById = new Dictionary<AchievementId, Achievement>();
            AchievementManager.achieved = new HashSet<AchievementId>();
            // PlayerPrefs.GetInt returns 0 for a missing key, so an achievement that was never
            // saved reads as locked.
            foreach (var achievement in achievements)
            {
                AchievementManager.achievementsById.Add(achievement.id, achievement);

                if (PlayerPrefs.GetInt(ACHIEVED_KEY_PREFIX + achievement.id) == 1)
                {
                    AchievementManager.achieved.Add(achievement.id);
                }
            }
        }
    }

    public List<Achievement> GetAll()
    {
        return achievements;
    }

    public bool WasAchieved(AchievementId achievementId)
    {
        CheckStructure();
        return AchievementManager.achieved.Contains(achievementId);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns true only when this call unlocks the id; NONE and already unlocked ids return false.
    /// An id missing from the list makes the dictionary lookup throw, which is logged and returns
    /// false without recording the unlock.
    /// </summary>
    public bool ShowAchievementIfNeeded(AchievementId achievementId)
    {
        try
        {
            bool result = false;

            if (achievementId != AchievementId.NONE)
            {
                if (!this.WasAchieved(achievementId))
                {
                    GameObject achievementUI = Instantiate(uiAchievementPrefab);
                    UIAchievement uiAchievement = achievementUI.GetComponent<UIAchievement>();
                    // The popup goes under the UI root, and its offsets are zeroed so its rect
                    // stretches to fill its anchors.
                    achievementUI.transform.SetParent(GameManager.instance.uiHandler.gameObject.transform);
                    (achievementUI.transform as RectTransform).offsetMin = new Vector2(0, 0);
                    (achievementUI.transform as RectTransform).offsetMax = new Vector2(0, 0);
                    Achievement achievement = achievementsById[achievementId];
                    uiAchievement.SetUp(achievement);

                    AchievementManager.achieved.Add(achievementId);
                    this.SetAsAchieved(achievementId);
                    result = true;
                }
            }

            return result;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return false;
        }
    }

    public static AchievementManager Instance()
    {
        return GameManager.instance.achievementManager;
    }

    /// <summary>
    /// Repeating this changes no local state, but Steam is called again on every call.
    /// </summary>
    public void SetAsAchieved(AchievementId achievementId)
    {
        PlayerPrefs.SetInt(ACHIEVED_KEY_PREFIX + achievementId, 1);
        AchievementManager.achieved.Add(achievementId);
        if (SteamManager.Initialized)
        {
            Steamworks.SteamUserStats.SetAchievement(achievementId.ToString());
            Steamworks.SteamUserStats.StoreStats();
        }
    }

    public ICallOnGameTick GetArensalTownCheck()
    {
        return arensalTownCheck;
    }

    /// <summary>
    /// Counts consecutive calls made with a Vinscian race; any other race, or a missing key, resets
    /// the counter to 0. Starting with no key, the calls store 0, 1, 2, 3, 4, 5, so the sixth
    /// consecutive Vinscian call reaches 5 and unlocks. Later calls still pass the &gt;= test, and
    /// ShowAchievementIfNeeded then does nothing.
    /// </summary>
    public void UpdateCatPersonAchievement(Race race)
    {
        int val = 0;
        if (race.id != Race.Id.Vinscian || !PlayerPrefs.HasKey(CAT_PERSON_KEY))
        {
            PlayerPrefs.SetInt(CAT_PERSON_KEY, val);
        }
        else
        {
            val = PlayerPrefs.GetInt(CAT_PERSON_KEY);
            val++;
            PlayerPrefs.SetInt(CAT_PERSON_KEY, val);
        }

        if (val >= 5)
        {
            ShowAchievementIfNeeded(AchievementId.A_CAT_PERSON);

        }
    }

    public void CheckTheyAreBillionsAchievement()
    {
        if (GameManager.instance != null)
        {
            try
            {
                // Exact match: the unlock fires only if this check runs while the kill count is
                // precisely 500.
                if (GameManager.instance.currentGameInfo.GetNumberOfKillsByEnemyType(NPCTemplate.Id.GiantWolfSpider) == 500)
                {
                    this.ShowAchievementIfNeeded(AchievementId.THEY_ARE_BILLIONS);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Only tests that no YoungBear has been killed in the current game; the caller decides when to
    /// run it.
    /// </summary>
    public void CheckKilledABearAtLevel25()
    {
        if (GameManager.instance != null)
        {
            try
            {
                if (GameManager.instance.currentGameInfo.GetNumberOfKillsByEnemyType(NPCTemplate.Id.YoungBear) == 0)
                {
                    this.ShowAchievementIfNeeded(AchievementId.DONT_TOUCH_THE_BEARS);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// The first call for a timestamp stores 0 and each later call adds 1, so the 26th call for the
    /// same game reaches 25. The equality test fires on that call only.
    /// </summary>
    public void UpdateTreasureHunterAchievement(long gameTimeStamp)
    {
        int val = 0;
        if (!PlayerPrefs.HasKey(TREASURE_HUNTER_KEY + gameTimeStamp.ToString()))
        {
            PlayerPrefs.SetInt(TREASURE_HUNTER_KEY + gameTimeStamp.ToString(), val);
        }
        else
        {
            val = PlayerPrefs.GetInt(TREASURE_HUNTER_KEY + gameTimeStamp.ToString());
            val++;
            PlayerPrefs.SetInt(TREASURE_HUNTER_KEY + gameTimeStamp.ToString(), val);
        }

        if (val == 25)
        {
            ShowAchievementIfNeeded(AchievementId.TREASURE_HUNTER);

        }
    }

    /// <summary>
    /// Each condition is tested on its own, so one hit can unlock several achievements. Actor-side
    /// checks apply only when the player dealt the damage: 500 or more as a Mage, 50 or more poison
    /// damage, and, at the maximum prepared level, an invisible Assassin hit or a killing blow. The
    /// target-side check unlocks when more than 30 damage was blocked against the player.
    /// </summary>
    public void CheckDamageAchievements(Entity actor, Entity target, int damageAmount, DamageType damageType, int blockedDamege, int usedPreparedLevel)
    {
        if (actor != null)
        {
            if (actor is Player)
            {
                Player playerActor = actor as Player;
                if (damageAmount >= 500 && playerActor.entityClass.id == EntityClass.Id.Mage)
                {
                    ShowAchievementIfNeeded(AchievementManager.AchievementId.GLASS_CANNON);
                }

                if (damageAmount >= 50 && damageType == DamageType.Poison)
                {
                    ShowAchievementIfNeeded(AchievementManager.AchievementId.POISONS_FTW);
                }

                if (usedPreparedLevel == Player.MAX_LEVEL_OF_PHYSICAL_DAMAGE_WAIT_BONUS)
                {
                    if (playerActor.entityClass.id == EntityClass.Id.Assassin && playerActor.IsInvisible())
                    {
                        ShowAchievementIfNeeded(AchievementManager.AchievementId.FROM_THE_SHADOWS);
                    }

                    if (target.IsDead())
                    {
                        ShowAchievementIfNeeded(AchievementManager.AchievementId.VERY_PREAPARED);
                    }
                }
            }
        }

        if (target != null)
        {
            if (target is Player)
            {
                if (blockedDamege > 30)
                {
                    ShowAchievementIfNeeded(AchievementManager.AchievementId.SHIELDS_FTW);
                }
            }
        }
    }

}

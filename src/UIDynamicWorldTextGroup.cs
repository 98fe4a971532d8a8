/*
 * Shows floating battle and status texts above one entity and mirrors most of them into the game
 * log. Texts come from a shared static pool and are created either for immediate display or for a
 * queue. Update releases the queue one text at a time, with spacing that tightens as the backlog
 * grows. Battle texts follow a static Classic/Modern/Disabled setting that is loaded once from
 * PlayerPrefs and written back whenever it changes. InitializePool must run before any text is
 * created, because CreateText reads the pool's Count.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class UIDynamicWorldTextGroup: MonoBehaviour
{
    /// <summary>
    /// Pending texts that Update shows one per interval; OnDestroy flushes whatever is left.
    /// </summary>
    private Queue<UIDynamicWorldText> texts;
    private const float MIN_TIME_BETWEEN_TEXTS = 0.6f;
    /// <summary>
    /// Grows by Time.deltaTime every frame, even while the queue is empty or the game state blocks
    /// display, so after an idle stretch the next text can appear on the next allowed frame.
    /// </summary>
    private float timeSinceLastText;

	public GameObject uiDynamicWorldTextPrefab;

	/// <summary>
	/// Static, so every group in the scene draws from and returns to the same pool of inactive text
	/// objects.
	/// </summary>
	private static Stack<UIDynamicWorldText> uiDynamicWorldTextGOPool;

    private GameState currentGameState;

    private static readonly string I18N_MISS = "GameMessage.Miss";
    private static readonly string I18N_DODGED = "GameMessage.Dodged";
    private static readonly string I18N_MANA_RECOVERED = "GameMessage.mana.recovered";
    private static readonly string I18N_ENERGY = "GameMessage.Energy";
    private static readonly string I18N_TURNS= "GameMessage.Turns";

    /// <summary>
    /// The order matters because the setting is stored in PlayerPrefs as its integer position:
    /// Classic 0, Modern 1, Disabled 2.
    /// </summary>
    public enum BattleTextSetting
    {
        Classic,
        Modern,
        Disabled
    };

    private static readonly string I18N_CLASSIC_SHRUGGED = "GameMessage.classic.shrugged";
    private static readonly string I18N_CLASSIC_IMMUNE = "GameMessage.classic.immune";
    private static readonly string I18N_CLASSIC_DAMAGE_END = "GameMessage.classic.damage";
    private static readonly string I18N_CLASSIC_HEALED_PREFIX = "GameMessage.classic.healed";
    private static readonly string I18N_CLASSIC_BLOCK = "GameMessage.classic.blocked";

    private static readonly string PREFS_BATTLE_TEXTS_SETTING_KEY = "battle.texts.setting";
    private static readonly string I18N_SPELL_CRIT = "spell.crit";

    /// <summary>
    /// Makes the PlayerPrefs read happen only on the first Awake of any group; later groups reuse
    /// the loaded static value.
    /// </summary>
    private static bool battleTextsSettingLoaded;

    private static BattleTextSetting battleTextSetting;

    /// <summary>
    /// While set, the Inform methods and the queued paths create no text and write no log entry;
    /// InformLevelUp is the exception, since it goes straight to AddTextIgnoreQueue.
    /// </summary>
    private bool ignoreMessages;
    private GameLog gameLog;

    /// <summary>
    /// Entity these texts describe; it is passed as the target to SetupDirection and as the subject
    /// of every game log entry.
    /// </summary>
    public Entity informer;

    void Awake()
    {
        texts = new Queue<UIDynamicWorldText>();
        this.timeSinceLastText = 0f;
        LoadBattleTextsAreEnabledSetting();
        gameLog = GameManager.instance.gameLog;
    }
    
    /// <summary>
    /// A second call empties the existing pool instead of replacing it, so the stack keeps its
    /// allocated capacity of 50.
    /// </summary>
    public static void InitializePool()
	{
		if (uiDynamicWorldTextGOPool == null)
		{
			uiDynamicWorldTextGOPool = new Stack<UIDynamicWorldText>(50);
		}
		else
		{
			uiDynamicWorldTextGOPool.Clear();
		}
	}
    
    public void StopIgnoreMessages()
    {
        this.ignoreMessages = false;
    }

    public void IgnoreMessages()
    {
        this.ignoreMessages = true;
    }

    void Update()
    {
        if (texts.Count > 0)
        {
            currentGameState = GameManager.instance.stateInputHandler.GetCurrentGameState();
            // The required gap is 0.6 / (0.5 + 0.5·n) seconds for n queued texts: 0.6 s with one
            // waiting, 0.3 s with three, and 0.2 s with five.
            float dynamicDelay = 0.5f + (texts.Count * 0.5f);
            if ((this.timeSinceLastText * dynamicDelay > MIN_TIME_BETWEEN_TEXTS))
            {
                // Texts stay queued outside these two states, while the timer keeps running.
                if (GameState.InGame.Equals(currentGameState) || GameState.InGameNeedsTarget.Equals(currentGameState))
                {
                    texts.Dequeue().Show(this.transform.position);
                    this.timeSinceLastText = 0f;
                }
            }
        }
        this.timeSinceLastText += Time.deltaTime;
    }   
    
    private void AddTextAndQueue(string text, Color newColor, bool wasBattleText)
    {
        AddTextAndQueue(text, newColor, 1f, wasBattleText);
    }

    private void AddTextAndQueue(string text, Color newColor, float speedMod, bool wasBattleText)
    {
        if (!ignoreMessages)
        {
            // Only this path honours ignoreMessages; AddTextIgnoreQueue builds and shows its text
            // regardless of the flag.
            UIDynamicWorldText uIDynamicWorldText = CreateText(text, newColor, speedMod);
            EnqueuMessage(uIDynamicWorldText, wasBattleText);
        }
    }

    /// <summary>
    /// Skips the queue, the pacing, the ignoreMessages check and the game log.
    /// </summary>
    private void AddTextIgnoreQueue(string text, Color newColor)
    {
        UIDynamicWorldText uIDynamicWorldText = CreateText(text, newColor, 1f);
        uIDynamicWorldText.Show(this.transform.position);
    }

    private UIDynamicWorldText CreateText(string text, Color newColor, float speedMod)
    {
        return CreateText(text, newColor, 0, speedMod);
    }

    private UIDynamicWorldText CreateText(string text, Color newColor, int incTextSize, float speedMod)
    {
		UIDynamicWorldText uiDynamicWorldText;
		// A pooled object was deactivated on release, so it is reactivated here; a fresh instance
		// is used as the prefab produced it.
		if(uiDynamicWorldTextGOPool.Count > 0)
		{
			uiDynamicWorldText = uiDynamicWorldTextGOPool.Pop();
			uiDynamicWorldText.SetUp(text, newColor, incTextSize, speedMod);
			uiDynamicWorldText.gameObject.SetActive(true);
			return uiDynamicWorldText;
		}

		GameObject worldTextGO = Instantiate(uiDynamicWorldTextPrefab);
		uiDynamicWorldText = worldTextGO.GetComponent<UIDynamicWorldText>();
		uiDynamicWorldText.SetUp(text, newColor, incTextSize, speedMod);
		return uiDynamicWorldText;
    }

	/// <summary>
	/// Deactivates the text and moves it under the shared container before pushing it back, so
	/// reused texts do not stay attached to whatever they were parented to before.
	/// </summary>
	public static void ReleaseDynamicWorldTextToPool(UIDynamicWorldText dynamicWorldText)
	{
		dynamicWorldText.gameObject.SetActive(false);
		dynamicWorldText.transform.SetParent(GameManager.instance.dynamicWorldTextsContainer.transform);
		uiDynamicWorldTextGOPool.Push(dynamicWorldText);
	}

    public void InformDamageShruggedOff(Entity perpetrator)
    {
        // The setting is read before the ignore check, but it only matters when messages are not
        // ignored.
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                // Modern shows a bare "0" that travels away from the perpetrator, while Classic
                // shows the localized word with no source direction.
                string damageShruggedOffText = battleTextSetting == BattleTextSetting.Modern
                        ? "0"
                        : LanguageManager.Instance.GetTextValue(I18N_CLASSIC_SHRUGGED);

                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(damageShruggedOffText, Color.white, 0, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                } 
                else {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            // The log entry is written even when battle texts are Disabled; only ignoreMessages
            // suppresses it.
            gameLog.AddDamageShruggedOffEntry(informer, perpetrator);
        }
    }

    public void InformImmune(Entity perpetrator)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                string damageShruggedOffText = battleTextSetting == BattleTextSetting.Modern
                        ? "0"
                        : LanguageManager.Instance.GetTextValue(I18N_CLASSIC_IMMUNE);

                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(damageShruggedOffText, Color.white, 0, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                } 
                else {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddImmuneEntry(informer, perpetrator);
        }
    }

    public void InformDamage(int dmg, int blockedDamage, bool wasCriticalHit, Entity perpetrator, DamageType damageType)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                string dmgText = battleTextSetting == BattleTextSetting.Modern
                        ? dmg.ToString()
                        : dmg.ToString() + LanguageManager.Instance.GetTextValue(I18N_CLASSIC_DAMAGE_END);

                // Colour precedence: purple for a critical hit, otherwise red, and poison damage
                // overrides both with brown. A critical hit also makes the text 2 size steps
                // larger.
                Color dmgColor = wasCriticalHit
                        ? ColorUtils.Purple
                        : Color.red;
                if (damageType != null && damageType.GetId() == DamageType.Id.Poison)
                {
                    dmgColor = ColorUtils.PoisonBrown;
                }
                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(dmgText, dmgColor, (wasCriticalHit == true) ? 2 : 0, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                } 
                else {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }

                // With 12 damage and 3 blocked, Modern shows "12" with "3" attached to the same
                // text. Classic shows a separate orange "3 " plus the localized block word,
                // displayed before the damage text.
                if (blockedDamage > 0)
                {
                    if (battleTextSetting == BattleTextSetting.Modern) {
						UIDynamicWorldTextOb.AddBlock(blockedDamage.ToString(), ColorUtils.Orange);
                    }
                    else
                    {
                        UIDynamicWorldText block = CreateText(blockedDamage + " " + LanguageManager.Instance.GetTextValue(I18N_CLASSIC_BLOCK), ColorUtils.Orange, 1f);
                        block.SetIsBattleText();
                        block.SetupDirection(null, informer);
                        DoMessageWithoutQueueing(block, true);
                    }
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddDamageLogEntry(dmg, blockedDamage, wasCriticalHit, informer, perpetrator, damageType);
        }
    }   

    public void InformHeal(int heal)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if(!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                // With heal 25, Modern shows "+25" and Classic shows the localized prefix followed
                // by 25.
                string healText = battleTextSetting == BattleTextSetting.Modern
                    ? "+" + heal
                    : LanguageManager.Instance.GetTextValue(I18N_CLASSIC_HEALED_PREFIX) + heal;
                
                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(healText, Color.green, 1f);
                UIDynamicWorldTextOb.SetupDirection(null, informer);
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddHealLogEntry(informer, heal);
        }
    }   

    public void InformBlockedAllDamage(Entity perpetrator, int blockedDamage)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                // Modern leaves the main text empty and shows only the attached block amount;
                // Classic shows just the localized block word, without the amount.
                string staminaText = battleTextSetting == BattleTextSetting.Modern
                    ? string.Empty
                    : LanguageManager.Instance.GetTextValue(I18N_CLASSIC_BLOCK);

                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(staminaText, ColorUtils.Orange, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                    UIDynamicWorldTextOb.AddBlock(blockedDamage.ToString(), ColorUtils.Orange);
                }
                else
                {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddBlockedAllLogEntry(informer, perpetrator);
        }
    }   

    public void InformPoisoned(Entity perpetrator, int stacks)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            // Fetched outside the Disabled check because the log entry below uses it in every
            // mode.
            string poisonText = LanguageManager.Instance.GetTextValue(TranslateUtils.I18N_POISONED);
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                string text = battleTextSetting == BattleTextSetting.Modern
                    ? string.Empty
                    : poisonText;

                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(text, ColorUtils.PoisonBrown, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                    // With 3 stacks this shows "x3"; with 0 or fewer stacks no count is attached.
                    UIDynamicWorldTextOb.AddPoison((stacks > 0) ? "x" + stacks.ToString() : string.Empty, ColorUtils.PoisonBrown);
                }
                else
                {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddLogEntry(poisonText, informer, ColorUtils.PoisonBrown);
        }
    }   

    public void InformMissed(Entity perpetrator)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if (!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(LanguageManager.Instance.GetTextValue(I18N_MISS), Color.white, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                }
                else {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                // Miss and dodge texts are drawn one size step smaller than the default.
                UIDynamicWorldTextOb.ChangeSizeAdditive(-1);
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddMissLogEntry(informer, perpetrator);
        }
    }   

    public void InformDodged(Entity perpetrator)
    {
        BattleTextSetting battleTextSetting = GetBattleTextsSetting();
        if(!ignoreMessages)
        {
            if (battleTextSetting != BattleTextSetting.Disabled)
            {
                UIDynamicWorldText UIDynamicWorldTextOb = CreateText(LanguageManager.Instance.GetTextValue(I18N_DODGED), Color.cyan, 1f);
                if (battleTextSetting == BattleTextSetting.Modern)
                {
                    UIDynamicWorldTextOb.SetupDirection(perpetrator, informer);
                }
                else {
                    UIDynamicWorldTextOb.SetupDirection(null, informer);
                }
                UIDynamicWorldTextOb.SetIsBattleText();
                UIDynamicWorldTextOb.ChangeSizeAdditive(-1);
                DoMessageWithoutQueueing(UIDynamicWorldTextOb, true);
            }
            gameLog.AddDodgeLogEntry(informer, perpetrator);
        }
    }

    public void InformSpellCrit()
    {
        if(!ignoreMessages)
        {
            // Unlike the other battle texts, this one goes through the queue, and EnqueuMessage
            // writes its log entry.
            UIDynamicWorldText UIDynamicWorldTextOb = CreateText(LanguageManager.Instance.GetTextValue(I18N_SPELL_CRIT), ColorUtils.Purple, 2, 1f);
            EnqueuMessage(UIDynamicWorldTextOb, true);
        }
    }  

    /// <summary>
    /// Shows the text now; a battle text while the setting is Disabled goes back to the pool
    /// instead, so the created object is not left behind.
    /// </summary>
    private void DoMessageWithoutQueueing(UIDynamicWorldText msg, bool isBattleText)
    {
        if (!isBattleText || GetBattleTextsSetting() != BattleTextSetting.Disabled)
        {
            msg.Show(this.transform.position);
        }
		else
            ReleaseDynamicWorldTextToPool(msg);
    }


    private void EnqueuMessage(UIDynamicWorldText msg, bool isBattleText)
    {
        // Logging happens before the Disabled check, so queued battle texts still reach the game
        // log when they are not displayed. The secondary line is logged only when it is not empty.
        GameManager.instance.gameLog.AddLogEntry(msg.text.text, informer, msg.text.color);
        if (!msg.secondText.text.Equals(string.Empty))
        {
            GameManager.instance.gameLog.AddLogEntry(msg.secondText.text, informer, msg.secondText.color);
        }
        if (!isBattleText || GetBattleTextsSetting() != BattleTextSetting.Disabled){
            texts.Enqueue(msg);
        }
		else
            ReleaseDynamicWorldTextToPool(msg);
    }

    public static void LoadBattleTextsAreEnabledSetting()
    {
        if (!battleTextsSettingLoaded)
        {

            // The stored integer selects the enum value by position, with 0 (Classic) when the key
            // is absent.
            battleTextSetting = (BattleTextSetting) Enum.GetValues(typeof(BattleTextSetting)).GetValue(PlayerPrefs.GetInt(PREFS_BATTLE_TEXTS_SETTING_KEY, 0));
            battleTextsSettingLoaded = true;
        }
    }

    public static BattleTextSetting GetBattleTextsSetting()
    {
        return battleTextSetting;
    }

    public static void SetBattleTextsSetting(BattleTextSetting newBattleTextSetting)
    {
        // Saved immediately, and written as the enum's integer, which matches the position that
        // LoadBattleTextsAreEnabledSetting reads back.
        battleTextSetting = newBattleTextSetting;

        PlayerPrefs.SetInt(PREFS_BATTLE_TEXTS_SETTING_KEY, (int)battleTextSetting);
        PlayerPrefs.Save();
    }

    public void InformEnergyChange(int energy)
    {
        InformEnergyChange(energy, 1);
    }

    public void InformEnergyChange(int energy, int duration)
    {
        // A zero change produces no text at all.
        if (!ignoreMessages && energy != 0)
        {
            // With energy 5 and duration 1 the result is "+5" plus the energy word. With energy -2
            // and duration 3 it is "-2", the energy word, " x 3 " and the turns word. Negative
            // values carry their own minus sign, so only positive ones get "+".
            string duractionText = " x " + duration + " " + LanguageManager.Instance.GetTextValue(I18N_TURNS);
            AddTextAndQueue(((energy > 0) ? "+" : string.Empty) + energy + LanguageManager.Instance.GetTextValue(I18N_ENERGY) + ((duration > 1) ? duractionText: string.Empty), Color.yellow, true);
        }
    }  
    
    public void InformManaRecover(int mana)
    {
        // There is no ignore check here; AddTextAndQueue applies it.
        AddTextAndQueue(mana + LanguageManager.Instance.GetTextValue(I18N_MANA_RECOVERED), Color.blue, true);
    }  
    
    public void InformLevelUp(string levelUpKey)
    {
        AddTextIgnoreQueue(LanguageManager.Instance.GetTextValue(levelUpKey), ColorUtils.GoldLevelUp);
    }

    public void InformItemPickedUp(Item item)
    {
        Color color = Formulas.GetItemTextColor(item);
        // Passed as non-battle, so the item name is queued even when battle texts are Disabled.
        AddTextAndQueue(item.GetTranslatedName(), color, false);
    }

    public void InformTalentMissUsed(string textKey)
    {
        AddTextAndQueue(LanguageManager.Instance.GetTextValue(textKey), Color.white, false);
    }
    
    public void GenericInform(string textKey)
    {
        this.GenericInform(textKey, Color.white);
    }
    
    public void GenericInform(string textKey, Color color)
    {
        this.GenericInform(textKey, color, false);
    }
    
    public void GenericInform(string textKey, Color color, bool isBattleText)
    {
        this.AddTextAndQueue(LanguageManager.Instance.GetTextValue(textKey), color, isBattleText);
    }
    
    public void GenericInformValue(string translatedText)
    {
        this.GenericInformValue(translatedText, Color.white);
    }
    
    public void GenericInformValue(string translatedText, Color color)
    {
        this.GenericInformValue(translatedText, color, 1f);
    }
    
    public void GenericInformValue(string translatedText, Color color, float textSpeedMod)
    {
        this.AddTextAndQueue(translatedText, color, textSpeedMod, false);
    }
    
    public void TimedGenericInformValue(string translatedText, float time)
    {
        // The coroutine stops if this object is destroyed or deactivated before the wait ends.
        // ignoreMessages is checked when the wait finishes, not when this is called.
        StartCoroutine(TimedGenericInformValueCoroutine(translatedText, time));
    }

    private IEnumerator TimedGenericInformValueCoroutine(string translatedText, float time)
    {
        yield return new WaitForSeconds(time);
        this.AddTextAndQueue(translatedText, Color.white, false);
    }

    public void OnDestroy() {
        // On destroy, ensure texts are left on the previous world position to not come to the screen
        while(texts.Count > 0)
        {
            // Every pending text is shown at once, without the pacing or the game-state check used
            // in Update.
            texts.Dequeue().Show(this.transform.position);
        }
    }
}

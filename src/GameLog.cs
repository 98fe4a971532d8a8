/*
 * Builds the in-game message log. Each Add method composes a localized sentence from translation
 * keys and entity names, and AddLogEntryMessage instantiates a coloured UI row and queues it.
 * currentLogEntriesQueue mirrors the visible rows oldest first. When it exceeds
 * currentMaxLogEntries, the oldest row is destroyed and its text and colour move to
 * oldLogEntriesQueue, which keeps at most MAX_QUEUE_SAVES. OnScrollValueChange rebuilds rows from
 * that saved queue when the scrollbar reaches 1 and trims back to the initial size when it reaches
 * 0. Start must run first, since it creates both queues and caches the player.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SmartLocalization;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameLog : MonoBehaviour{

    public int initialMaxLogEntries;
    /// <summary>
    /// Starts at initialMaxLogEntries and grows by that same step each time saved entries are
    /// restored while scrolling.
    /// </summary>
    int currentMaxLogEntries;

    public Button showBtn;
    public Button hideBtn;

    public GameObject logContainer;
    public GameObject logEntriesContainer;
    public GameObject logEntryPrefab;
    public Scrollbar scrollbar;
    public Text currentLocation;

    /// <summary>
    /// Keeps text and colour apart from the row object, so an entry can be destroyed on trim and
    /// recreated later from the saved data.
    /// </summary>
    class LogEntryItem {
        public GameObject logEntryGameObject;
        public string logEntryMessage;
        public Color color;

        public LogEntryItem(GameObject logEntryGameObject, string logEntryMessage, Color color){
            this.logEntryGameObject = logEntryGameObject;
            this.logEntryMessage = logEntryMessage;
            this.color = color;
        }
    }

    private Queue<LogEntryItem> currentLogEntriesQueue;
    private Queue<LogEntryItem> oldLogEntriesQueue;
    private Player player;

    /// <summary>
    /// Cap on saved trimmed entries; past it the oldest saved entry is dropped for good.
    /// </summary>
    private static readonly int MAX_QUEUE_SAVES = 100;

    private static readonly String I18N_DAMAGED = "GameLogMessage.Damaged";
    private static readonly String I18N_HARMED = "GameLogMessage.Harmed";

    private static readonly String I18N_CRITICAL_DMG = "GameLogMessage.Crit.Damaged";
    private static readonly String I18N_CRITICAL_HARMED = "GameLogMessage.Crit.Harmed";

    private static readonly String I18N_THE = "GameLogMessage.The";
    private static readonly String I18N_BLOCKED = "GameLogMessage.Blocked";
    private static readonly String I18N_HEALED = "GameLogMessage.Healed";

    private static readonly String I18N_MISS_WITH_PERPETRATOR = "GameLogMessage.miss.by.perpetrator";
    private static readonly String I18N_MISS_WITHOUT_PERPETRATOR_1 = "GameLogMessage.miss.without.perpetrator.1";
    private static readonly String I18N_MISS_WITHOUT_PERPETRATOR_2 = "GameLogMessage.miss.without.perpetrator.2";

    private static readonly String I18N_BLOCKALL_WITH_PERPETRATOR = "GameLogMessage.blockAll.by.perpetrator";
    private static readonly String I18N_BLOCKALL_WITHOUT_PERPETRATOR = "GameLogMessage.blockAll.without.perpetrator";

    private static readonly String I18N_DODGE_WITH_PERPETRATOR_1 = "GameLogMessage.dodge.by.perpetrator.1";
    private static readonly String I18N_DODGE_WITH_PERPETRATOR_2 = "GameLogMessage.dodge.by.perpetrator.2";
    private static readonly String I18N_DODGE_WITHOUT_PERPETRATOR = "GameLogMessage.dodge.without.perpetrator";

    private static readonly String I18N_IMMUNE_WITH_PERPETRATOR_1 = "GameLogMessage.immune.by.perpetrator.1";
    private static readonly String I18N_IMMUNE_WITH_PERPETRATOR_2 = "GameLogMessage.immune.by.perpetrator.2";
    private static readonly String I18N_IMMUNE_WITHOUT_PERPETRATOR = "GameLogMessage.immune.without.perpetrator";

    private static readonly String I18N_SHRUGGED_WITH_PERPETRATOR_1 = "GameLogMessage.shrugged.by.perpetrator.1";
    private static readonly String I18N_SHRUGGED_WITH_PERPETRATOR_2 = "GameLogMessage.shrugged.by.perpetrator.2";
    private static readonly String I18N_SHRUGGED_WITHOUT_PERPETRATOR = "GameLogMessage.shrugged.without.perpetrator";
    
    /// <summary>
    /// Characters per extra line of row height; see CreateEntryAndAttach.
    /// </summary>
    private int entryLogNumCharactersHeightMultiplier = 33;

    // Start is called before the first frame update
    void Start() {
        player = GameManager.instance.player;
        currentLogEntriesQueue = new Queue<LogEntryItem>();
        oldLogEntriesQueue = new Queue<LogEntryItem>();
        currentMaxLogEntries = initialMaxLogEntries;
    }

    // Update is called once per frame
    void Update() {
    }

    public void UpdateLocation(string levelName){
        currentLocation.text = levelName;
    }

    public void ShowLog(){
         logContainer.SetActive(true);
         showBtn.gameObject.SetActive(false);
         hideBtn.gameObject.SetActive(true);
    }

    public void HideLog(){
        logContainer.SetActive(false);
        showBtn.gameObject.SetActive(true);
        hideBtn.gameObject.SetActive(false);
    }
    /// <summary>
    /// Adds a row without the sight check or the overflow trim that the other add paths apply.
    /// </summary>
    public void AddLookLogEntry(string message){
        string completeMsg = message;

        GameObject newMsgEntryGameObj = CreateEntryAndAttach(completeMsg, ColorUtils.LookLogEntryColor);

        currentLogEntriesQueue.Enqueue(new LogEntryItem(newMsgEntryGameObj, completeMsg, ColorUtils.LookLogEntryColor));
    }

    /// <summary>
    /// With a perpetrator the sentence is perpetrator, key text, then the target with an article if
    /// needed; without one, only the target's name and the key text.
    /// </summary>
    public void AddBlockedAllLogEntry(Entity involvedEntity, Entity perpetrator){
        if (perpetrator != null) {
            AddLogEntryMessage(perpetrator.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_BLOCKALL_WITH_PERPETRATOR) + GetNameWithAdjectiveIfNeeded(involvedEntity), ColorUtils.Orange);
        } else {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_BLOCKALL_WITHOUT_PERPETRATOR), ColorUtils.Orange);
        }
    }
    
    public void AddMissLogEntry(Entity involvedEntity, Entity perpetrator){
        if (perpetrator != null) {
            AddLogEntryMessage(perpetrator.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_MISS_WITH_PERPETRATOR) + GetNameWithAdjectiveIfNeeded(involvedEntity), Color.grey);
        } else {
            // Without a perpetrator, the target's name sits between two translated fragments.
            AddLogEntryMessage(LanguageManager.Instance.GetTextValue(I18N_MISS_WITHOUT_PERPETRATOR_1) + involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_MISS_WITHOUT_PERPETRATOR_2), Color.grey);
        }
    }

    public void AddDodgeLogEntry(Entity involvedEntity, Entity perpetrator){
        if (perpetrator != null) {
            // Dodge, immune and shrugged-off messages share one layout: target name, first
            // fragment, perpetrator with an article if needed, second fragment.
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_DODGE_WITH_PERPETRATOR_1) + GetNameWithAdjectiveIfNeeded(perpetrator) + LanguageManager.Instance.GetTextValue(I18N_DODGE_WITH_PERPETRATOR_2), Color.cyan);
        } else {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_DODGE_WITHOUT_PERPETRATOR), Color.cyan);
        }
    }

    public void AddImmuneEntry(Entity involvedEntity, Entity perpetrator){
        if (perpetrator != null) {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_IMMUNE_WITH_PERPETRATOR_1) + GetNameWithAdjectiveIfNeeded(perpetrator) + LanguageManager.Instance.GetTextValue(I18N_IMMUNE_WITH_PERPETRATOR_2), Color.white);
        } else {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_IMMUNE_WITHOUT_PERPETRATOR), Color.white);
        }
    }

    public void AddDamageShruggedOffEntry(Entity involvedEntity, Entity perpetrator){
        if (perpetrator != null) {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_SHRUGGED_WITH_PERPETRATOR_1) + GetNameWithAdjectiveIfNeeded(perpetrator) + LanguageManager.Instance.GetTextValue(I18N_SHRUGGED_WITH_PERPETRATOR_2), Color.white);
        } else {
            AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_SHRUGGED_WITHOUT_PERPETRATOR), Color.white);
        }
    }

    public void AddHealLogEntry(Entity involvedEntity, int healAmount){
        // Heal text is name, healed key, amount, a space and the hit-point word; for example, 5
        // yields the key text followed by "5 " and HitPoints().
        AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_HEALED) + healAmount + " " + TranslateUtils.HitPoints(), Color.green);
    }

    public void AddDamageLogEntry(int dmg, int blockedDamage, bool wasCriticalHit, Entity involvedEntity, Entity perpetrator, DamageType damageType){
        // Nothing is logged before Start creates the queue, or when the damaged entity is outside
        // the player's sight.
        if (currentLogEntriesQueue != null && player.IsWithinSight(involvedEntity)) {
            
            // Critical hits show purple and others red; poison damage then overrides either colour
            // with brown.
            Color dmgColor = wasCriticalHit ? ColorUtils.Purple : Color.red;

            if (damageType != null && damageType.GetId() == DamageType.Id.Poison) {
                dmgColor = ColorUtils.PoisonBrown;
            }

            if (perpetrator != null) {
                AddLogEntryMessage(perpetrator.GetTranslatedName() + GetDamagedText(involvedEntity, wasCriticalHit) + GetNameWithAdjectiveIfNeeded(involvedEntity) + TranslateUtils.For() + dmg + " " + TranslateUtils.HitPoints(), dmgColor);
            } else {
                // Without a perpetrator the sentence is passive: target, the "was" word, the
                // damage verb, then the amount.
                AddLogEntryMessage(involvedEntity.GetTranslatedName() + TranslateUtils.Was() + GetDamagedText(involvedEntity, wasCriticalHit) + TranslateUtils.For() + dmg + " " + TranslateUtils.HitPoints(), dmgColor);
            }

            // Blocked damage gets its own orange line, and only when it is above zero.
            if (blockedDamage > 0) {
                AddLogEntryMessage(involvedEntity.GetTranslatedName() + LanguageManager.Instance.GetTextValue(I18N_BLOCKED) + blockedDamage + " " + TranslateUtils.HitPoints(), ColorUtils.Orange);
            }
        }
    }

    private string GetNameWithAdjectiveIfNeeded(Entity involvedEntity){
        // Uniquely named entities get no article; others are prefixed with the translated "the"
        // key.
        return (involvedEntity.HasUniqueName() ? string.Empty: LanguageManager.Instance.GetTextValue(I18N_THE)) + involvedEntity.GetTranslatedName();
    }

    private string GetDamagedText(Entity involvedEntity, bool wasCriticalHit){
        // A null entity is logged as an error and falls back to the plain damaged wording without
        // an article.
        if (involvedEntity == null) {
            Debug.LogError("Entity should not be null at this point.");
            return LanguageManager.Instance.GetTextValue(wasCriticalHit ? I18N_CRITICAL_DMG : I18N_DAMAGED);
        }

        // Entities outside the Object tier get the harmed wording; objects get the damaged wording
        // followed by an article unless uniquely named.
        if (involvedEntity.entityTier.id != EntityTier.Id.Object) {
            return LanguageManager.Instance.GetTextValue(wasCriticalHit ? I18N_CRITICAL_HARMED : I18N_HARMED);
        } else {
            return LanguageManager.Instance.GetTextValue(wasCriticalHit ? I18N_CRITICAL_DMG : I18N_DAMAGED) + (involvedEntity.HasUniqueName() ? string.Empty : LanguageManager.Instance.GetTextValue(I18N_THE));
        }
    }

    public void AddLogEntry(string message, Entity informer, Color color){
        // Same gating as damage entries, but based on the informer; the message is prefixed with
        // the informer's name and a colon.
        if (currentLogEntriesQueue != null && player.IsWithinSight(informer)) {
            string completeMsg = informer.GetTranslatedName() + ": " + message;
            AddLogEntryMessage(completeMsg, color);
        }
    }

    private void AddLogEntryMessage(string completeMsg, Color color){
        GameObject newMsgEntryGameObj = CreateEntryAndAttach(completeMsg, color);

        // Each add removes at most one oldest entry, so the visible count stays at
        // currentMaxLogEntries when it was not already above it.
        currentLogEntriesQueue.Enqueue(new LogEntryItem(newMsgEntryGameObj, completeMsg, color));

        // Only start deleting when there's more than it should
        if (currentLogEntriesQueue.Count > currentMaxLogEntries) {
            // Remove the oldest one:
            MoveOldestToOldEntriesQueue();
        }
    }

    public void AddLogEntry(string message, Entity informer){
        AddLogEntry(message, informer, ColorUtils.RegularGameLogEntryColor);
    }

    /// <summary>
    /// Destroys the oldest visible row, keeps its data in the saved queue, and returns the
    /// remaining visible count so the trim loop in OnScrollValueChange knows when to stop.
    /// </summary>
    int MoveOldestToOldEntriesQueue(){
        LogEntryItem oldestItem = currentLogEntriesQueue.Dequeue();
        Destroy(oldestItem.logEntryGameObject);
        oldLogEntriesQueue.Enqueue(oldestItem);

        // Example: with 100 entries already saved, the 101st push drops the oldest saved entry.
        if (oldLogEntriesQueue.Count > MAX_QUEUE_SAVES) {
            // Just get it off queue but don't do anthing with it
            oldLogEntriesQueue.Dequeue();
        }

        return currentLogEntriesQueue.Count;
    }

    GameObject CreateEntryAndAttach(string completeMsg, Color textColor){
        GameObject newMsgEntryGameObj = Instantiate(logEntryPrefab);

        Text logText = newMsgEntryGameObj.GetComponent<Text>();
        logText.text = completeMsg;
        logText.color = textColor;

        LayoutElement layoutElement = newMsgEntryGameObj.GetComponent<LayoutElement>();
        // Height grows by one base height per full 33 characters, using integer division. A
        // 70-character message gives 1 + 70/33 = 3 times the prefab minimum; a 20-character one
        // stays at 1 times.
        layoutElement.minHeight *= (1 + completeMsg.Length / entryLogNumCharactersHeightMultiplier);

        // Parenting appends the row as the last child, so visual order follows enqueue order.
        newMsgEntryGameObj.transform.SetParent(logEntriesContainer.transform);
        // Scale is reset after parenting so the row keeps unit size under the container.
        newMsgEntryGameObj.transform.localScale = Vector3.one;

        return newMsgEntryGameObj;
    }

    public void OnScrollValueChange() {
        // Restoring happens only when saved entries exist; the cap grows by one step before the
        // rows are rebuilt.
        if (scrollbar.value == 1 && oldLogEntriesQueue.Count > 0){
            int prevMaxLogEntryCount = currentMaxLogEntries;
            currentMaxLogEntries += initialMaxLogEntries;
    
            int currentSize = currentLogEntriesQueue.Count;
    
            // The newest saved entries are brought to the front of the old queue, then dequeued
            // oldest first and appended after the existing visible ones, so they end up at the
            // end of both the queue and the child list.
            int toRestore = Math.Max(0, Math.Min(currentMaxLogEntries - currentSize, oldLogEntriesQueue.Count));
            // Rotating all but toRestore saved entries to the back leaves the newest toRestore at
            // the front, still oldest first. Example: with 10 visible, a cap growing to 20 and 15
            // saved, toRestore = min(10, 15) = 10, so the 5 oldest rotate behind.
            for (int k = oldLogEntriesQueue.Count - toRestore; k > 0; k--){
                oldLogEntriesQueue.Enqueue(oldLogEntriesQueue.Dequeue());
            }
            // Restored entries get fresh rows and are first appended after the currently visible
            // ones.
            for (int i = currentSize; i < currentMaxLogEntries; i++){
                if (oldLogEntriesQueue.Count <= 0) {
                    break;
                }
                LogEntryItem oldestItem = oldLogEntriesQueue.Dequeue();
    
                GameObject newMsgEntryGameObj = CreateEntryAndAttach(oldestItem.logEntryMessage, oldestItem.color);
                oldestItem.logEntryGameObject = newMsgEntryGameObj;
    
                currentLogEntriesQueue.Enqueue(oldestItem);
            }
    
            Queue<LogEntryItem> auxQueue = new Queue<LogEntryItem>();
            // The previously visible entries are re-queued and re-parented behind the restored
            // ones, so in both the queue and the child list the older restored rows come first.
            for (int i = 0; i < currentSize; i++){
                LogEntryItem oldestItem = currentLogEntriesQueue.Dequeue();
    
                auxQueue.Enqueue(oldestItem);
                
                // Just to force Unity UI to redo the layout
                oldestItem.logEntryGameObject.transform.SetParent(null);
                oldestItem.logEntryGameObject.transform.SetParent(logEntriesContainer.transform);
            }
            // After draining the aux queue back, the scrollbar is set to the new visible count
            // over the old cap; for example, 14 rows after a cap of 10 gives 1.4.
            while(auxQueue.Count > 0){
                currentLogEntriesQueue.Enqueue(auxQueue.Dequeue());
            }
            // Set it correctly
            scrollbar.value = ((float) currentLogEntriesQueue.Count) / prevMaxLogEntryCount;
        } else if (scrollbar.value == 0 && currentLogEntriesQueue.Count > initialMaxLogEntries) {

            // At scrollbar 0, the oldest rows move to the saved queue until the count returned by
            // MoveOldestToOldEntriesQueue reaches initialMaxLogEntries.
            for (int i = currentLogEntriesQueue.Count; i > initialMaxLogEntries; ) {
                i = MoveOldestToOldEntriesQueue();
            }
            currentMaxLogEntries = initialMaxLogEntries;
        }   
    }
}

/*
 * Implements keys that toggle the lock on an adjacent unlockable tile and can snap afterwards. The
 * first key built for each key type becomes that type's template in shared static tables, and the
 * builder-style Set methods prune types from the random lists. Templates must therefore be built
 * before GetTemplateFor or those lists are read. Use from the action bar takes two steps: a first
 * call requests a target, and a later call hands the targeted tile to TryToOpenAndUpdate, which
 * checks range and then calls UseOn.
 */
using System.Collections.Generic;
using UnityEngine;

public class Key : Item, IUsable, IDraggable, IHasTooltip {

	private static readonly string I18N_DOES_NOT_FIT_PREFIX = "key.doesnt.fit.prefix";
	private static readonly string I18N_DOES_NOT_FIT_SUFIX = "key.doesnt.fit.sufix";
	private static readonly string I18N_NOTHING_TO_UNLOCK = "nothing.to.unlock";
	private static readonly string I18N_KEY_BROKE = "key.broke";
	private static readonly string I18N_CANT_UNLOCK_FROM_SO_FAR = "cant.unlock.so.far";
	private static readonly string I18N_CANT_UNLOCK_WHEN_ON_UNLOCKABLE = "cant.unlock.on.self";
	private static readonly string AUTO_UNLOCK_UNLOCKABLES_CONFIG_KEY = "autoUnlock.unlockables";
	public static readonly string I18N_USED_AUTO_UNLOCK_PREFIX = "used.auto.unlock";
	private static readonly string KEY_SNAP_AUDIO_PATH = "Audio/FX/Other/KeySnap";

	private KeyType keyType;

	/// <summary>
	/// Holds the action bar slot positions this key is mapped to. CopyInto and JsonKey pass along
	/// the same set instance rather than a new one.
	/// </summary>
	protected HashSet<int> actionBarSlotsUsed;

	/// <summary>
	/// These registries are shared by every Key and stay null until the first typed constructor
	/// runs.
	/// </summary>
	private static Dictionary<KeyType, Key> templatesByType;
	private static List<KeyType> generatedDungeonKeyTypes;
	private static List<KeyType> randomDoorKeyTypes;

	private static AudioClip keySnap;
	private int usableMappedId;

	public Key(int itemTemplateId, string i18nKey, KeyType keyType, string resourceName) : base(itemTemplateId, i18nKey, ItemType.Key, resourceName) {
		this.keyType = keyType;
		actionBarSlotsUsed = new HashSet<int>();
		if (templatesByType == null || generatedDungeonKeyTypes == null) {
			templatesByType = new Dictionary<KeyType, Key>();
			generatedDungeonKeyTypes = new List<KeyType>();
			randomDoorKeyTypes = new List<KeyType>();
		}
		// Only the first key built for a type becomes its template; later keys of that type leave
		// the tables untouched. Every newly registered type starts out in both random lists.
		if (!templatesByType.ContainsKey(keyType)) {
			templatesByType.Add(keyType, this);
			generatedDungeonKeyTypes.Add(keyType);
			randomDoorKeyTypes.Add(keyType);
		}
	}

	public Key() { }

	public Key(JsonKey jsonKey) : base(jsonKey) {
		keyType = jsonKey.keyType;
		actionBarSlotsUsed = jsonKey.actionBarSlotsUsed;
		usableMappedId = jsonKey.usableMappedId;
	}

	/// <summary>
	/// Defaults to 1, so auto-unlock counts as enabled until the setting has been saved as 0.
	/// </summary>
	public static bool IsAutoUnlockUnlockablesEnabled() {
		return PlayerPrefs.GetInt(AUTO_UNLOCK_UNLOCKABLES_CONFIG_KEY, 1) == 1;
	}

	public static void SetAutoUnlockUnlockables(bool enable) {
		PlayerPrefs.SetInt(AUTO_UNLOCK_UNLOCKABLES_CONFIG_KEY, enable ? 1 : 0);
	}

	/// <summary>
	/// Removes the type from both random lists, while SetNotRandomDoorKey removes it only from the
	/// door list. List.Remove does nothing if the type is already gone.
	/// </summary>
	public Key SetNotRandomlyGenerated() {
		generatedDungeonKeyTypes.Remove(keyType);
		randomDoorKeyTypes.Remove(keyType);
		return this;
	}

	public Key SetNotRandomDoorKey() {
		randomDoorKeyTypes.Remove(keyType);
		return this;
	}

	/// <summary>
	/// Returns the live static list, so a caller that modifies it changes the shared registry.
	/// </summary>
	public static List<KeyType> GetRandomGeneratedKeyTypes() {
		return generatedDungeonKeyTypes;
	}

	public static List<KeyType> GetRandomDoorKeyTypes() {
		return randomDoorKeyTypes;
	}

	/// <summary>
	/// Dictionary indexing throws KeyNotFoundException for a type with no registered template.
	/// </summary>
	public static Key GetTemplateFor(KeyType keyType) {
		return templatesByType[keyType];
	}

	public static string GetTranslationFor(KeyType keyType) {
		return templatesByType[keyType].GetTranslatedName();
	}

	public override void CopyInto(Item recipient) {
		Key targetItem = recipient as Key;
		if (targetItem == null) {
			throw new System.ArgumentException("target is not a Key");
		}
		targetItem.keyType = keyType;
		targetItem.actionBarSlotsUsed = actionBarSlotsUsed;
		targetItem.usableMappedId = usableMappedId;
		base.CopyInto(targetItem);
	}

	public KeyType GetKeyType() {
		return keyType;
	}

	/// <summary>
	/// A key that does not match only shows a message and returns true, so it never breaks. A
	/// matching key flips the target between locked and unlocked and spends the UseKey energy cost.
	/// It then breaks when Random.value falls below the break chance: with a chance of 0.1, about
	/// one use in ten returns false. The lock change has already happened by the time the key
	/// breaks.
	/// </summary>
	public bool UseOn(Entity actor, IUnlockable iUnlockable) {
		if (iUnlockable.GetKeyType() != keyType) {
			string keyTypeName = GetTranslationFor(keyType);
			string i18nMessage = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DOES_NOT_FIT_PREFIX) + keyTypeName + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DOES_NOT_FIT_SUFIX) + iUnlockable.GetTranslatedName();
			actor.uiDynamicWorldTextGroup.GenericInformValue(i18nMessage);
		} else {
			if (iUnlockable.IsLocked()) {
				iUnlockable.UnLock(actor);
			} else {
				iUnlockable.Lock(actor);
			}
			actor.EnqueueResult(new ActionResult(true, ActionType.UseKey.baseEnergyCost, ActionType.UseKey));
			if (Random.value < Formulas.GetChanceOfKeyBreaking(actor)) {
				AudioClip selectedAudio = GetKeySnapAudio();
				if (selectedAudio != null) {
					GameManager.instance.audioManager.PlaySFXAt(selectedAudio, actor.tile);
				} else {
					Debug.LogError("Sound for keysnap not found");
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Loads the clip once into a static cache. If loading fails, the field stays null and the next
	/// call tries again.
	/// </summary>
	private static AudioClip GetKeySnapAudio() {
		if (keySnap == null) {
			keySnap = Resources.Load<AudioClip>(KEY_SNAP_AUDIO_PATH);
		}
		return keySnap;
	}

	public override Item Clone() {
		return DeepCopy(this);
	}

	public bool IsUsableInWorldmap() {
		return false;
	}

	public int GetUsableMappedId() {
		return usableMappedId;
	}
	
	public void SetUsableMappedId(int mappedId) {
		usableMappedId = mappedId;
	}

	public Sprite GetIcon() {
		return GetSprite();
	}

	protected void Inform(string i18nKey) {
		GameManager.instance.player.uiDynamicWorldTextGroup.GenericInform(i18nKey);
	}

	/// <summary>
	/// With no pending targeted action, enqueues a one-radius result that carries this method, the
	/// UI callback and TargetingCallBack, then returns true. When a targeted action is pending, it
	/// runs the UI callback and tries the targeted tile. It then clears the pending action, resets
	/// the target to the player's own tile and clears the drawn path, returning false.
	/// </summary>
	public bool DoActionWithUICallback(System.Action UIActionButtonCallBack) {
		if (!IsUsableInWorldmap() && GameManager.instance.GetCurrentLevel().IsWorldMap()) {
			return false;
		}
		Player player = GameManager.instance.player;
		if (player.actionThatNeedsTarget != null) {
			UIActionButtonCallBack.Invoke();
			TryToOpenAndUpdate(player, player.targetedTile);
			player.actionThatNeedsTarget = null;
			player.targetedTile = player.tile;
			Tile.CleanPath();
		} else {
			player.EnqueueResult(new NeedsTargetActionResult(true, -1, ActionType.UseKey, DoActionWithUICallback, UIActionButtonCallBack, TargetingCallBack).AndIsOneRadiusAction());
			return true;
		}
		return false;
	}

	/// <summary>
	/// The checks run in order. An unlockable must exist, it must be at most one tile away by
	/// eight-direction distance (so diagonals count as 1), and it may not be on the actor's own
	/// tile. Each failed check shows a message and returns without using the key.
	/// </summary>
	public void TryToOpenAndUpdate(Entity actor, Tile targetTile) {
		IUnlockable unlockable = targetTile.GetUnlockable();
		if (unlockable == null) {
			actor.uiDynamicWorldTextGroup.GenericInform(I18N_NOTHING_TO_UNLOCK);
			return;
		}
		int distance = Tile.EightSideDistance(targetTile, actor.tile);
		if (distance > 1) {
			actor.uiDynamicWorldTextGroup.GenericInform(I18N_CANT_UNLOCK_FROM_SO_FAR);
			return;
		}
		if (actor.tile == targetTile) {
			actor.uiDynamicWorldTextGroup.GenericInform(I18N_CANT_UNLOCK_WHEN_ON_UNLOCKABLE);
			return;
		}
		bool keyWorked = UseOn(actor, unlockable);
		// A broken key is removed from the actor. For the player, it is unmapped from the active
		// action bar only when no copies of it remain in the inventory.
		if (!keyWorked) {
			actor.uiDynamicWorldTextGroup.GenericInform(I18N_KEY_BROKE);
			actor.RemoveItem(this);
			if (actor is Player) {
				if (!actor.items.ContainsKey(this) || actor.items[this].Count <= 0) {
					GameManager.instance.GetCurrentlyActiveActionBar().UnMap(this, true);
				}
			}
		}
		// Runs after every attempt that reached UseOn, whether the key matched or not.
		actor.UpdateLoS();
	}

	public void TargetingCallBack() {
		Player player = GameManager.instance.player;
		List<Tile> path = Tile.GetFromToPath(player.tile, player.targetedTile);
		Tile.FollowTargetingPath(false, false, path, false, 1, 1, false, true, false, false, false, false, false);
	}

	public void ActionCanceled() {
		Tile.CleanPath();
	}

	/// <summary>
	/// Keys have no cooldown; the setter below ignores its value.
	/// </summary>
	public int GetCurrentCooldown() {
		return 0;
	}

	public void SetCurrentCooldown(int cooldown) {
	}

	public void AddActionBarSlotUsed(int slotPos) {
		actionBarSlotsUsed.Add(slotPos);
	}

	public void RemoveActionBarSlotUsed(int slotPos) {
		if (actionBarSlotsUsed.Contains(slotPos)) {
			actionBarSlotsUsed.Remove(slotPos);
		}
	}

	public HashSet<int> GetActionBarSlotsUsed() {
		return actionBarSlotsUsed;
	}

	public override ISmartJson<Item> GetJson() {
		JsonKey json = new JsonKey(this);
		return json;
	}

	public override string GetTranslatedName() {
		return AddEnchantedInitialIfNeeded(GetItemNameOnly());
	}

	public override string GetToolTip() {
		string toolTip = GetTranslatedName() + "\n\n";
		toolTip += GetTranslatedDescription();
		return toolTip;
	}

	public class JsonKey : Item.JsonItem {
		public KeyType keyType;
		public HashSet<int> actionBarSlotsUsed;
		public int usableMappedId;

		public JsonKey(Key key) : base(key) {
			if (key != null) {
				keyType = key.keyType;
				actionBarSlotsUsed = key.actionBarSlotsUsed;
				usableMappedId = key.usableMappedId;
			}
		}

		public override Item BuildOriginal() {
			Key key = new Key(this);
			return key;
		}
	}

	public enum KeyType {
		BronzeRoundKey = 0,
		SilverRoundKey = 1,
		GoldenRoundKey = 2,
		InsectoidsHatcheryKey = 3,
		HasNoKey = 4,
		BronzeSquareKey = 5,
		SilverSquareKey = 6,
		GoldenSquareKey = 7
	}

}

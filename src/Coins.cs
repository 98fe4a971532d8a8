/*
 * Represents a pile of gold whose amount is rolled the first time it is read and then stored.
 * After that the same pile always reports the same value, and CopyInto and JsonCoins carry that
 * stored value along.
 */
using UnityEngine;

public class Coins : Item {

	public static readonly int ITEM_TEMPLATE_ID = 10000000;

	/// <summary>
	/// Marks goldValue as not yet rolled. Any other value, including zero, is treated as final and
	/// returned as is.
	/// </summary>
	private static readonly int NO_VALUE_ASSIGNED = -1;
	private int goldValue;
	private Dice rollingDice;

	public Coins() { }

	public Coins(string i18nKey, string resourceName, Dice rollingDice) : base(ITEM_TEMPLATE_ID, i18nKey, ItemType.Coins, resourceName) {
		goldValue = NO_VALUE_ASSIGNED;
		this.rollingDice = rollingDice;
	}

	public Coins(JsonCoins jsonCoins) : base(jsonCoins) {
		goldValue = jsonCoins.goldValue;
		rollingDice = jsonCoins.rollingDice;
	}

	public Coins SetGoldValue(int goldValue) {
		this.goldValue = goldValue;
		return this;
	}

	/// <summary>
	/// Passes 3 * max(1, dangerLevel) to rollingDice.X and rolls the result, so danger 0 or 1 gives
	/// 3 and danger 4 gives 12. Once a value is stored, a later call with a different level still
	/// returns the first result.
	/// </summary>
	public int GetGoldValue(int dangerLevel) {
		if (goldValue == NO_VALUE_ASSIGNED) {
			goldValue = Dice.RollSeveral(rollingDice.X (3 * Mathf.Max (1, dangerLevel)));
		}
		return goldValue;
	}

	/// <summary>
	/// Does the same roll, but takes the level from the current level's dungeonDangerLevel, so
	/// GameManager must have an active level when the value is still unrolled.
	/// </summary>
	public int GetGoldValue() {
		if (goldValue == NO_VALUE_ASSIGNED) {
			goldValue = Dice.RollSeveral(rollingDice.X (3 * Mathf.Max (1, LevelMetaInfo.GetById (GameManager.instance.GetCurrentLevel ().levelId).dungeonDangerLevel)));
		}
		return goldValue;
	}

	public override void CopyInto(Item recipient) {
		Coins targetItem = recipient as Coins;
		if (targetItem == null) {
			throw new System.ArgumentException ("target is not a Coin");
		}
		targetItem.goldValue = goldValue;
		targetItem.rollingDice = rollingDice;
		base.CopyInto(targetItem);
	}

	public override Item Clone() {
		return DeepCopy(this);
	}

	public override ISmartJson<Item> GetJson() {
		JsonCoins json = new JsonCoins(this);
		return json;
	}

	/// <summary>
	/// Reading the name can trigger the gold roll.
	/// </summary>
	public override string GetTranslatedName() {
		return GetGoldValue() + " " + GetItemNameOnly();
	}

	public override string GetToolTip() {
		return GetTranslatedName();
	}

	public class JsonCoins : Item.JsonItem {
		public int goldValue;
		public Dice rollingDice;

		public JsonCoins(Coins coins) : base(coins) {
			if (coins != null) {
				goldValue = coins.goldValue;
				rollingDice = coins.rollingDice;
			}
		}

		public override Item BuildOriginal() {
			var coins = new Coins(this);
			return coins;
		}
	}
}

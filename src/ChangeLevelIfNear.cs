/*
 * Loads another level once the owner is below an HP ratio and the player is within range, and it
 * fires only once per entity. ConditionCheckAndExecution first checks MeetsConditions and the
 * per-entity counter read by AbilityWasUsed, then records the counter. Without an effect,
 * LoadLevel runs at once. With an effect configured by WithFx, the owner's scheduling is locked
 * and the effect is attached; WaitTillFXDone then waits, unlocks and calls LoadLevel.
 * WithSpecifics sets the trigger values, and both setters return the talent so they can be
 * chained.
 */
using UnityEngine;
using System.Collections;

public class ChangeLevelIfNear : PassiveTalent, IWhenConditiondAreMet {
	/// <summary>
	/// The counter name is this prefix followed by the entity's unique id, so each entity gets its
	/// own one-shot marker.
	/// </summary>
	protected static readonly string COUNTER_PREFIX = "cLVLifN-";
	private static readonly ModifierType[] modTypes = { FixedModifierType.WhenConditionOnTickMets };

	protected int radius;
	protected int pullPerTurn;
	protected float hpRatioToTrigger;
	protected int ttlOnceConditionsMet;
	protected string lvlId;

	protected bool doesFX;
	protected bool fxOnPlayer;
	protected BaseSpecialEffect.Id fxId;
	protected float secondsToWaitTillLevelChange;

	public ChangeLevelIfNear(TalentRepository.TalentId id, string i18nKey, string iconResource, int talentLvl) :
		base(id, i18nKey, iconResource, talentLvl) {
		// Until WithFx is called, no effect plays and the level loads in the same call that
		// detects the condition.
		doesFX = false;
	}

	public ChangeLevelIfNear WithSpecifics(int radius, float hpRatioToTrigger, string lvlId) {
		this.hpRatioToTrigger = hpRatioToTrigger;
		this.radius = radius;
		this.lvlId = lvlId;
		return this;
	}

	public ChangeLevelIfNear WithFx(BaseSpecialEffect.Id fxId, bool fxOnPlayer, float secondsToWaitTillLevelChange) {
		doesFX = true;
		this.fxId = fxId;
		this.fxOnPlayer = fxOnPlayer;
		this.secondsToWaitTillLevelChange = secondsToWaitTillLevelChange;
		return this;
	}
		
	/// <summary>
	/// A nonzero count means ConditionCheckAndExecution already fired for this actor, so later
	/// checks do nothing.
	/// </summary>
	public static bool AbilityWasUsed(Entity actor) {
		return actor.GetCounterCount(COUNTER_PREFIX + actor.GetUniqueId ()) != 0;
	}

	public void ConditionCheckAndExecution(Entity actor) {
		if (MeetsConditions(actor) && !AbilityWasUsed(actor)) {
			if (doesFX) {
				// This lock is released only by WaitTillFXDone after the delay, so the owner takes
				// no turns while the effect plays.
				GameManager.instance.entityScheduler.LockShedulling (actor.GetUniqueId ());
				if (fxOnPlayer) {
					GameManager.instance.fxManager.CreateFXAndAttach (fxId, GameManager.instance.player.gameObject);
				} else {
					GameManager.instance.fxManager.CreateFXAndAttach (fxId, actor.gameObject);
				}
			}

			// The counter is added before the load or the wait starts, so a check made during the
			// wait cannot fire the talent a second time.
			Counter counter = new Counter (COUNTER_PREFIX + actor.GetUniqueId ());
			actor.AddCounter (counter);

			if (doesFX) {
				GameManager.instance.StartCoroutine (WaitTillFXDone (actor));
			} else {
				LoadLevel ();
			}
		}
	}

	/// <summary>
	/// The unlock comes after the wait and before the load, so the owner stays frozen for exactly
	/// secondsToWaitTillLevelChange.
	/// </summary>
	private IEnumerator WaitTillFXDone(Entity actor) {
		// The wait is secondsToWaitTillLevelChange.
		yield return new WaitForSeconds (secondsToWaitTillLevelChange);
		GameManager.instance.entityScheduler.UnlockShedulling (actor.GetUniqueId ());
		LoadLevel ();
	}

	private void LoadLevel() {
		// The game is saved before the scene changes.
		GameManager.instance.gameSaver.SaveGame (GameManager.instance.currentGameInfo);
		Player player = GameManager.instance.player;
		// The current level id is read before the switch, so it names the level being left; the
		// player keeps the same tile coordinates.
		GameManager.instance.LoadScene (lvlId, player.tile, GameManager.instance.GetCurrentLevel().levelId, true);
		LevelMetaInfo lvlAssets = GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo ();
		// The enemy count is randomised around the new level's average: an average of 8 gives a
		// range of 6 to 12.
		GameManager.instance.levelManager.levelGenerator.LayoutEnemiesAtRandom (lvlAssets,
			Mathf.RoundToInt(lvlAssets.avgEnemyCount * 0.75f),
			Mathf.RoundToInt(lvlAssets.avgEnemyCount * 1.5f), false);

		player.transform.position = new Vector3 (player.tile.x, player.tile.y, 0); //Needed otherwise lost control
		player.UpdateLoS ();
		Camera.main.GetComponent <SmartCamera> ().GoToTargetInmediate();
		Camera.main.GetComponent <SmartCamera> ().Center();
	}

	public bool MeetsConditions(Entity actor) {
		// Both parts must hold. The HP comparison is strict, so a ratio of 0.5 against a threshold
		// of 0.5 does not trigger; the distance is eight-direction and may equal radius.
		return actor.GetHPtoMaxHPRatio() < hpRatioToTrigger && Tile.EightSideDistance(actor.tile, GameManager.instance.player.tile) <= radius;
	}

	public override ModifierType[] GetModifierTypes() {
		return modTypes;
	}
		
	public override ModifierId GetModifierId() {
		return ModifierId.ChangeLevel;
	}
}

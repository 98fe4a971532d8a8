/*
 * Tracks soul points and soul enhancements, persisting them through PlayerCustomDataHandler under
 * string keys. Awake first moves older PlayerPrefs values over, then loads the points and totals
 * enhancement costs into a maximum and an active sum. Those sums set a gathering bonus that
 * shrinks as more cost is active, which GetSoulPointsPerKill combines with tier, difficulty and
 * game mode. A static registry filled by RegisterDependencies records each enhancement's
 * prerequisites and what each id unlocks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SoulEssenceManager : MonoBehaviour {

  private static readonly string SOUL_POINTS = "soulPoints";
  private static readonly string AVAILABLE_ENHANCEMENT_PREFIX = "soul.enahncement.";
  private static readonly string AVAILABLE_ENHANCEMENT_ENABLED_PREFIX = AVAILABLE_ENHANCEMENT_PREFIX + "enabled.";
  private static readonly string MIGRATION_DONE = "soul.points.migration.done";

  private static readonly float TIMED_MODE_BONUS = 1.5f;
  public static readonly float MAX_SOUL_ESSENCE_GATHERING_BONUS = 0.2f;

  private int soulPoints;
  /// <summary>
  /// Cost of all enhancements and of the active ones; the active sum is adjusted by Acquire,
  /// Activate and DeActivate.
  /// </summary>
  private float maxSoulEssenceValue;
  private float currentSoulEssenceValue;

  /// <summary>
  /// Static and shared: enhancement to its required ids, and the reverse, id to the enhancements
  /// requiring it.
  /// </summary>
  private static Dictionary<SoulEnhancement, SoulEnhancement.Id[]> enhancementDependencies;
  private static Dictionary<SoulEnhancement.Id, List<SoulEnhancement>> enhancementUnlocks;

  private void Awake() {
    this.CheckMigration();
    soulPoints = PlayerCustomDataHandler.GetInt(SoulEssenceManager.SOUL_POINTS);
    // A zero or NaN maximum means the sums are not built yet.
    if (maxSoulEssenceValue <= 0 || float.IsNaN(maxSoulEssenceValue)) {
      FillBonusData();
    }
  }

  private void FillBonusData() {
    maxSoulEssenceValue = 0;
    currentSoulEssenceValue = 0;
    foreach (SoulEnhancement.Id id in Enum.GetValues(typeof(SoulEnhancement.Id))) {
      SoulEnhancement enhancement = SoulEnhancement.GetById(id);
      maxSoulEssenceValue += enhancement.GetCost();
      if (IsActive(id)) {
        currentSoulEssenceValue += enhancement.GetCost();
      }
    }
  }

  public float GetCurrentSoulEssenceBonus() {
    if (maxSoulEssenceValue <= 0 || float.IsNaN(maxSoulEssenceValue)) {
      FillBonusData();
    }
    // Full bonus with nothing active, none with everything active; e.g. 30 of 100 cost active
    // gives (1 - 0.3) * 0.2 = 0.14.
    return (1 - currentSoulEssenceValue / maxSoulEssenceValue) * MAX_SOUL_ESSENCE_GATHERING_BONUS;
  }

  public void CheckMigration() {
    // Runs while the PlayerPrefs done flag is unset, adding old points to any current total rather
    // than replacing it.
    if (PlayerPrefs.GetInt(MIGRATION_DONE, 0) == 0) {
      int spPoints = PlayerPrefs.GetInt(SOUL_POINTS, 0);
      // delete it to remove this possibility from the game.
      PlayerPrefs.DeleteKey(SOUL_POINTS);
      int currentSpPoints = PlayerCustomDataHandler.GetInt(SOUL_POINTS);
      PlayerCustomDataHandler.SetInt(SOUL_POINTS, currentSpPoints + spPoints);
      foreach (SoulEnhancement.Id id in Enum.GetValues(typeof(SoulEnhancement.Id))) {
        if (PlayerPrefs.GetInt(AVAILABLE_ENHANCEMENT_PREFIX + id, 0) == 1) {
          PlayerCustomDataHandler.SetInt(AVAILABLE_ENHANCEMENT_PREFIX + id, 1);
          // delete it to remove this possibility from the game.
          PlayerPrefs.DeleteKey(AVAILABLE_ENHANCEMENT_PREFIX + id);
        }
      }
      PlayerPrefs.SetInt(MIGRATION_DONE, 1);
      PlayerPrefs.Save();
      PlayerCustomDataHandler.Save();
    }
  }

  public bool IsAcquired(SoulEnhancement.Id e) {
    return PlayerCustomDataHandler.GetInt(AVAILABLE_ENHANCEMENT_PREFIX + e) == 1;
  }

  public bool IsActive(SoulEnhancement.Id e) {
    // A missing enabled key counts as 1, so a newly acquired enhancement is active unless it was
    // deactivated before.
    return IsAcquired(e) && PlayerCustomDataHandler.GetInt(AVAILABLE_ENHANCEMENT_ENABLED_PREFIX + e, 1) == 1;
  }

  public void Acquire(SoulEnhancement soulEnhancement) {
    // Comparing before and after adds the cost only when this call makes the enhancement active.
    bool wasActive = IsActive(soulEnhancement.id);
    PlayerCustomDataHandler.SetInt(AVAILABLE_ENHANCEMENT_PREFIX + soulEnhancement.id, 1);
    if (!wasActive && IsActive(soulEnhancement.id)) {
      currentSoulEssenceValue += soulEnhancement.GetCost();
    }
    PlayerCustomDataHandler.Save();
  }

  public void Remove(SoulEnhancement soulEnhancement) {
    // Only the acquired flag is cleared; the enabled flag stays as it was.
    PlayerCustomDataHandler.SetInt(AVAILABLE_ENHANCEMENT_PREFIX + soulEnhancement.id, 0);
    PlayerCustomDataHandler.Save();
  }

  public void Activate(SoulEnhancement soulEnhancement) {
    // The guard keeps an already active enhancement from adding its cost twice.
    if (!IsActive(soulEnhancement.id)) {
      currentSoulEssenceValue += soulEnhancement.GetCost();
      PlayerCustomDataHandler.SetInt(AVAILABLE_ENHANCEMENT_ENABLED_PREFIX + soulEnhancement.id, 1);
      PlayerCustomDataHandler.Save();
    }
  }

  public void DeActivate(SoulEnhancement soulEnhancement) {
    if (IsActive(soulEnhancement.id)) {
      currentSoulEssenceValue -= soulEnhancement.GetCost();
      PlayerCustomDataHandler.SetInt(AVAILABLE_ENHANCEMENT_ENABLED_PREFIX + soulEnhancement.id, 0);
      PlayerCustomDataHandler.Save();
    }
  }

  public static void RegisterDependencies(SoulEnhancement enhancement, SoulEnhancement.Id[] dependencies) {
    // Both maps are created together on the first call.
    if (enhancementDependencies == null) {
      enhancementDependencies = new Dictionary<SoulEnhancement, SoulEnhancement.Id[]>();
      enhancementUnlocks = new Dictionary<SoulEnhancement.Id, List<SoulEnhancement>>();
    }
    if (dependencies != null) {
      // Add throws if an enhancement is registered twice with dependencies; null dependencies
      // register nothing.
      enhancementDependencies.Add(enhancement, dependencies);
      for (int i = 0; i < dependencies.Length; i++) {
        if (!enhancementUnlocks.ContainsKey(dependencies[i])) {
          enhancementUnlocks.Add(dependencies[i], new List<SoulEnhancement>());
        }
        enhancementUnlocks[dependencies[i]].Add(enhancement);
      }
    }
  }

  public bool UnlocksOthers(SoulEnhancement.Id enhancement) {
    if (enhancementUnlocks != null && enhancementUnlocks.ContainsKey(enhancement)) {
      return true;
    }
    return false;
  }

  public List<SoulEnhancement> GetUnlocks(SoulEnhancement.Id enhancement) {
    if (enhancementUnlocks != null && enhancementUnlocks.ContainsKey(enhancement)) {
      // The stored list itself is returned, so changes by the caller alter the registry.
      return enhancementUnlocks[enhancement];
    }

    return new List<SoulEnhancement>();
  }

  public void AddPoints(int amount) {
    // Negative amounts lower the total with no floor.
    soulPoints += amount;
    PlayerCustomDataHandler.SetInt(SOUL_POINTS, soulPoints);
    PlayerCustomDataHandler.Save();
  }

  public int GetSoulPointsPerKill(Entity e) {
    float average = 0;

    if (e.entityTier.id == EntityTier.Id.Spawn) {
      average = 0.5f;
    } else if (e.entityTier.id == EntityTier.Id.Common) {
      average = 1;
    } else if (e.entityTier.id == EntityTier.Id.Uncommon) {
      average = 1.5f;
    } else if (e.entityTier.id == EntityTier.Id.Rare) {
      average = 2.5f;
    } else if (e.entityTier.id == EntityTier.Id.Champion) {
      average = 5;
    } else if (e.entityTier.id == EntityTier.Id.Boss) {
      average = 25;
    } else {
      // Unlisted tiers give 0.
      average = 0;
    }

    if (e is NPC && (e as NPC).IsChampion()) {
      average *= 2;
    }

    Difficulty diff = GameManager.instance.player.GetDifficulty();
    average *= diff.GetSoulEssenceGatheringRate();

    // Timed mode multiplies by 1.5 and story mode by 0, so story games never award points.
    if (GameManager.instance.timedGameMode) {
      average *= TIMED_MODE_BONUS;
    }

    if (GameManager.instance.storyGameMode) {
      average *= 0;
    }

    // The bonus is capped by the game's starting bonus; adding 1 makes a zero bonus leave the
    // average unchanged.
    average *= 1 + Mathf.Min(GetCurrentSoulEssenceBonus(), GameManager.instance.currentGameInfo.startingSoulEssenceGatheringBonus);//1.0 = no bonus.
    // The fraction becomes the chance of one more point, so the expected award equals the average;
    // e.g. 2.85 gives 3 with 85% chance, else 2.
    int floor = Mathf.RoundToInt((Mathf.Floor(average)));
    average = average - floor;

    if (UnityEngine.Random.value < average) {
      floor = floor + 1;
    }

    return floor;
  }

  public int GetTotalSoulPoints() {
    return soulPoints;
  }

  public bool IsAvialableToAdquire(SoulEnhancement e) {
    bool isAlreadyAdquired = IsAcquired(e.id);
    // Available means not acquired and all registered dependencies acquired.
    if (!isAlreadyAdquired && MeetsAcquisitionRequirements(e)) {
      return true;
    }
    return false;
  }

  public void ApplyStartingEnhancements(Player p) {
    // Only acquired, active enhancements implementing IGameStartSoulEnhancement are applied.
    foreach (SoulEnhancement enhancement in GetEnhancementsAcquired()) {
      //No need to check dependencies, it should i was aquired before, and if this is a starting enhancement, it has no dependencies.
      if (enhancement is IGameStartSoulEnhancement && IsActive(enhancement.id)) {
        (enhancement as IGameStartSoulEnhancement).Apply(p);
      }
    }
  }

  private bool MeetsAcquisitionRequirements(SoulEnhancement e) {
    // Unregistered enhancements have no requirements; a deactivated dependency still counts as
    // acquired.
    if (enhancementDependencies.ContainsKey(e)) {
      SoulEnhancement.Id[] dependencies = enhancementDependencies[e];
      foreach (SoulEnhancement.Id dependency in dependencies) {
        if (!IsAcquired(dependency)) {
          return false;
        }
      }
    }
    return true;
  }

  public List<SoulEnhancement> GetAvailableEnhancementsToAdquire() {
    List<SoulEnhancement> enhancements = new List<SoulEnhancement>();
    foreach (SoulEnhancement enhancement in SoulEnhancement.GetAll()) {
      if (IsAvialableToAdquire(enhancement)) {
        enhancements.Add(enhancement);
      }
    }
    return enhancements;
  }

  public List<SoulEnhancement> GetEnhancementsAcquired() {
    List<SoulEnhancement> enhancements = new List<SoulEnhancement>();
    foreach (SoulEnhancement enhancement in SoulEnhancement.GetAll()) {
      if (IsAcquired(enhancement.id)) {
        enhancements.Add(enhancement);
      }
    }
    return enhancements;
  }
}

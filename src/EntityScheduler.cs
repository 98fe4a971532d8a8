using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The turn order. Each Tick plays the turn of the next entity in round robin: it acts while its
/// energy is above 0, each action's cost being taken off, and then AfterActionTick recovers its
/// energy, so what the others do till its next turn (the hit points they take) is still there when
/// it acts again. Dead and destroyed entities are dropped when their turn comes. The player's turn
/// waits for input: Tick returns false until the player acts, and also right after, so what the
/// action changed (a level left behind, an animation) settles before the others act.
/// </summary>
public class EntityScheduler
{
    /// <summary>
    /// Seconds the player has for a turn in timed mode before the turn passes as a wait.
    /// </summary>
    private static readonly float MAX_TURN_TIME = 3f;

    private List<Entity> entities = new List<Entity>();
    private int current;
    private Dictionary<int, int> locksByEntityId = new Dictionary<int, int>();
    private bool playerResting;
    private bool playerTurnCounting;
    private float playerTurnStart;

    public void AddEntity(Entity e)
    {
        entities.Add(e);
    }

    public int GetNumEntities()
    {
        return entities.Count;
    }

    public bool Tick()
    {
        if (IsLocked() || entities.Count == 0)
        {
            return false;
        }
        if (current >= entities.Count)
        {
            current = 0;
        }
        Entity e = entities[current];
        if (e == null || e.IsDead())
        {
            entities.RemoveAt(current);
            return true;
        }
        bool isPlayer = e is Player;
        while (e.energy > 0 && !e.IsDead())
        {
            if (IsLocked())
            {
                return false;
            }
            if (isPlayer && GameManager.instance.timedGameMode)
            {
                if (!playerTurnCounting && !playerResting)
                {
                    RestartPlayerTurnCount();
                }
                else if (playerTurnCounting && Time.time - playerTurnStart >= MAX_TURN_TIME)
                {
                    e.WaitAction();
                }
            }
            int energyUsed = e.TakeAction();
            if (energyUsed <= 0)
            {
                if (isPlayer)
                {
                    return false;
                }
                break;
            }
            // Taken off directly: Player.ChangeEnergyBy is for energy drained by effects.
            e.energy -= energyUsed;
            if (!isPlayer && GameManager.instance.player != null)
            {
                // What an NPC did may change what the player sees: its view is redone on its next Update.
                GameManager.instance.player.UpdateView();
            }
            if (isPlayer)
            {
                if (playerTurnCounting)
                {
                    playerTurnCounting = false;
                    GameManager.instance.uiHandler.uiTimedGame.StopCount();
                }
                return false;
            }
        }
        if (!e.IsDead())
        {
            e.AfterActionTick();
        }
        current++;
        return true;
    }

    /// <summary>
    /// Locks are counted per entity, so overlapping animations of one entity each hold their own.
    /// </summary>
    public void LockShedulling(int entityUniqueId)
    {
        int count;
        locksByEntityId.TryGetValue(entityUniqueId, out count);
        locksByEntityId[entityUniqueId] = count + 1;
    }

    /// <summary>
    /// Releases one lock of the entity; false when it held none.
    /// </summary>
    public bool UnlockShedulling(int entityUniqueId)
    {
        int count;
        if (!locksByEntityId.TryGetValue(entityUniqueId, out count))
        {
            return false;
        }
        if (count > 1)
        {
            locksByEntityId[entityUniqueId] = count - 1;
        }
        else
        {
            locksByEntityId.Remove(entityUniqueId);
        }
        return true;
    }

    public bool IsLocked()
    {
        return locksByEntityId.Count > 0;
    }

    public bool IsLocked(int entityUniqueId)
    {
        return locksByEntityId.ContainsKey(entityUniqueId);
    }

    /// <summary>
    /// Resting turns pass on their own, so in timed mode they are not counted.
    /// </summary>
    public void PlayerResting()
    {
        playerResting = true;
    }

    public void PlayerStopedResting()
    {
        playerResting = false;
    }

    /// <summary>
    /// Gives the player a full turn time again when its turn is being counted.
    /// </summary>
    public void ForceTurnRestartForTimed()
    {
        if (playerTurnCounting)
        {
            RestartPlayerTurnCount();
        }
    }

    private void RestartPlayerTurnCount()
    {
        playerTurnCounting = true;
        playerTurnStart = Time.time;
        GameManager.instance.uiHandler.uiTimedGame.RestartCount(MAX_TURN_TIME);
    }
}

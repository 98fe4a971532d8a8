/*
 * Moves a tile-based object by queuing target tiles and sliding its rigidbody toward each in turn,
 * frame by frame. AttemptMove calls Move, which turns the object toward the target, checks
 * walkability, tells GameManager an animation started and enqueues the tile; Update then takes one
 * tile at a time, moves toward it and, on arrival, signals the stop and runs the pending one-shot
 * callbacks. ChangePositionTo and SwapWith skip the queue, rewrite tile occupancy directly and
 * cancel pending movement. Animation speed is one static value shared by all instances and saved
 * in PlayerPrefs. Awake must run before any movement call, since it creates the queue and callback
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
public abstract class MovingObject : MonoBehaviour
{
    public LayerMask blockingLayer;
    public LayerMask entityLayer;
    public Tile _tile;
    /// <summary>
    /// Filled only when size is 3, from the neighbours of the tile being assigned.
    /// </summary>
    protected List<Tile> neighbouringTilesUsed;
    public BaseBodyRenderer bodyHandler;

    [HideInInspector]
    public BoxCollider2D boxCollider;
    private Rigidbody2D rb2D;

    /// <summary>
    /// Zero means not yet loaded; the inverseMoveTime getter then reads it from PlayerPrefs.
    /// </summary>
    protected static float _inverseMoveTime = 0;

    /// <summary>
    /// One-shot callbacks: each runs at the next tile arrival and is then removed.
    /// </summary>
    private HashSet<Action<Entity>> triggersOnTileMovementFinished;
    private Vector3 currentTargetMovePos = new Vector3();
    /// <summary>
    /// False means the next Update dequeues a new tile and stores its position in
    /// currentTargetMovePos.
    /// </summary>
    private bool hasCurrentTarget = false;

    private bool moving = false;
    private Queue<Tile> movementQueue;

    // Abstract
    protected abstract void OnCantMove<T>(T component) where T : Component;
    protected abstract void OnCanMove(Tile component, ActionType movementType, bool doNotEnqueueMovementResult);
    protected abstract void OnCanMove(Tile t, ActionType movementType, bool doNotEnqueueMovementResult, float energyModifier);
    public abstract void UpdateLoS();
    #region Properties
    protected int size = 1;
    public Tile tile
    {
        get { return _tile; }
        // The neighbour list is rebuilt from the new value before _tile changes. Sizes 2 and above
        // 3 only log an error, and the tile is still assigned.
        set
        {
            if (size > 1)
            {
                if (size == 2)
                {
                    Debug.LogError("Size 2 not supported");
                }
                else if (size == 3)
                {
                    if (neighbouringTilesUsed == null) { neighbouringTilesUsed = new List<Tile>(8); }
                    neighbouringTilesUsed.Clear();
                    if (value != null)
                    {
                        neighbouringTilesUsed.AddRange(value.GetNeighbors());
                    }
                }
                else
                {
                    Debug.LogError("Size > 3 not supported");
                }
            }

            if (value != null && this is Player)
            {
                value.UIInformTerrain();
            }


            _tile = value;
        }
    }

    public List<Tile> GetNeighbouringTilesUsed()
    {
        // Refills an empty list from the current tile when size is 3, for example after a null
        // tile was assigned.
        if (size == 3 && neighbouringTilesUsed.Count == 0)
        {
            neighbouringTilesUsed.Clear();
            neighbouringTilesUsed.AddRange(tile.GetNeighbors());
        }
        return neighbouringTilesUsed;
    }
    protected static float inverseMoveTime
    {
        get
        {
            // A stored value of zero is read from PlayerPrefs again on every access.
            if (_inverseMoveTime == 0)
            {
                _inverseMoveTime = PlayerPrefs.GetFloat(PlayerSettingsPrefsConstants.MOVEMENT_ANIMATION_SPEED_KEY, PlayerSettingsPrefsConstants.MOVEMENT_ANIMATION_SPEED_DEFAULT);
            }
            return _inverseMoveTime;
        }
        set
        {
            _inverseMoveTime = value;
        }
    }

    // Size
    public int GetSize()
    {
        return size;
    }
    #endregion

    #region UnityMethods
    protected virtual void Awake()
    {
        movementQueue = new Queue<Tile>();
        triggersOnTileMovementFinished = new HashSet<Action<Entity>>();
    }
    protected virtual void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
    }
    #endregion

    #region Movement Speed
    /// <summary>
    /// Stores the reciprocal, which Update uses as distance per second: a value of 4 gives 0.25
    /// units per second. GetMovementAnimationSpeed inverts it back to 4.
    /// </summary>
    public static void ChangeMovementAnimationSpeed(float value)
    {
        inverseMoveTime = 1f / value;
        PlayerPrefs.SetFloat(PlayerSettingsPrefsConstants.MOVEMENT_ANIMATION_SPEED_KEY, inverseMoveTime);
        PlayerPrefs.Save();
    }

    public static float GetMovementAnimationSpeed()
    {
        return 1f / inverseMoveTime;
    }
    #endregion

    #region Facing
    /// <summary>
    /// A tile in neither direction, such as one straight above, keeps the current facing.
    /// </summary>
    public void FaceToward(Tile t)
    {
        if (t.IsToTheRight(tile))
        {
            FaceRight();
        }
        else if (t.IsToTheLeft(tile))
        {
            FaceLeft();
        }
    }

    protected void FaceRight()
    {
        bodyHandler.FaceRight();
    }

    protected void FaceLeft()
    {
        bodyHandler.FaceLeft();
    }
    #endregion

    #region Movement Methods
    public virtual bool AttemptMove(Tile target, ActionType movementType)
    {
        return AttemptMove(target, movementType, false);
    }
    public virtual bool AttemptMove(Tile target, ActionType movementType, bool doNotEnqueueMovementResult)
    {
        // On success, Move has already enqueued the tile.
        bool canMove = Move(target);
        if (canMove)
        {
            OnCanMove(target, movementType, doNotEnqueueMovementResult);
            return true;
        }
        // Can't move, something is being hit.
        else
        {
            // Multi-tile objects report the target tile itself. Single-tile objects report the
            // first blocker found, checking entity, then obstruction, then door; with none, no
            // callback runs but false is still returned.
            if (size > 1)
            {
                OnCantMove(target);
            }
            else
            {
                if (target.HasEntity())
                {
                    Entity component = target.entity;
                    OnCantMove(component);
                }
                else if (target.HasObstruction())
                {
                    Obstruction component = target.obstruction;
                    OnCantMove(component);
                }
                else if (target.HasDoor())
                {
                    Door component = target.door;
                    OnCantMove(component);
                }
            }
        }
        return false;
    }

    private bool Move(Tile target)
    {
        return Move(target, false);
    }
    /// <summary>
    /// Facing changes even when the move is refused. The object must be an Entity for the cast. The
    /// tile property is not updated here; only the animation queue is.
    /// </summary>
    public virtual bool Move(Tile target, bool igonoreObstacles)
    {
        if (target.IsToTheRight(tile))
        {
            FaceRight();
        }
        else if (target.IsToTheLeft(tile))
        {
            FaceLeft();
        }

        if (igonoreObstacles || target.EntityCanWalkTo(this))
        {
            SignalMovementStart(((Entity)this).GetUniqueId());
            movementQueue.Enqueue(target);
            moving = true;
            return true;
        }
        return false;
    }

    protected virtual void SignalMovementStart(int entityUniqueId)
    {
        GameManager.instance.StartingMovementAnimation(entityUniqueId);
    }

    /// <summary>
    /// Keeps only the element at the front of the queue. Dequeue throws on an empty queue. With
    /// moving false, Update ignores the kept tile until a later Move sets moving again.
    /// </summary>
    public virtual void ClearMovementQueueExceptLast(int entityUniqueId)
    {
        if (movementQueue != null)
        {
            Tile lastElement = movementQueue.Dequeue();
            movementQueue.Clear();
            movementQueue.Enqueue(lastElement);
            moving = false;
        }
        SignalMovementStop(entityUniqueId);
    }
    /// <summary>
    /// Snaps the transform to the current tile, discarding any half-finished slide.
    /// </summary>
    public virtual void ClearMovementQueue(int entityUniqueId)
    {
        if (movementQueue != null)
        {
            movementQueue.Clear();
            moving = false;
        }
        SignalMovementStop(entityUniqueId);
        if (tile != null)
        {
            transform.position = tile.transform.position;
        }
    }
    protected virtual void SignalMovementStop(int entityUniqueId)
    {
        GameManager.instance.MovementAnimationFinished(entityUniqueId);
    }

    private void DoMovementOnTileFinishedTriggers()
    {
        if (triggersOnTileMovementFinished != null && triggersOnTileMovementFinished.Count > 0)
        {
            // A snapshot lets callbacks add new triggers without changing the set being
            // enumerated. ExceptWith removes only those that ran, so triggers added during the
            // round wait for the next arrival.
            HashSet<Action<Entity>> thisRound = new HashSet<Action<Entity>>();
            thisRound.UnionWith(triggersOnTileMovementFinished);
            foreach (Action<Entity> action in thisRound)
            {
                action.Invoke((this as Entity));
            }
            triggersOnTileMovementFinished.ExceptWith(thisRound);
        }
    }

    public virtual void Update()
    {
        if (moving)
        {
            if (!hasCurrentTarget)
            {
                // Each enqueued tile becomes one leg; its x and y become the target, with z at 0.
                Tile currentTarget = movementQueue.Dequeue();
                currentTargetMovePos = new Vector3(currentTarget.x, currentTarget.y);
                hasCurrentTarget = true;
            }

            float sqrRemainingDistance = (transform.position - currentTargetMovePos).sqrMagnitude;
            // The threshold is squared distance, so arrival counts within about 0.22 units.
            if (sqrRemainingDistance > 0.05f)
            {
                Vector3 newPostion;
                // With more than three tiles waiting, speed rises by 1.5 to catch up. At
                // inverseMoveTime 6 and 60 frames per second, a step is 0.1 units, or 0.15 when
                // behind.
                if (movementQueue.Count <= 3)
                {
                    newPostion = Vector3.MoveTowards(rb2D.position, currentTargetMovePos, inverseMoveTime * Time.deltaTime);
                }
                else
                {
                    newPostion = Vector3.MoveTowards(rb2D.position, currentTargetMovePos, inverseMoveTime * 1.5f * Time.deltaTime);
                }

                rb2D.MovePosition(newPostion);
            }
            else
            {

                // One stop per leg, matching the one start that Move signals per enqueued tile.
                SignalMovementStop((this as Entity).GetUniqueId());
                hasCurrentTarget = false;

                if (movementQueue.Count <= 0)
                {
                    moving = false;
                }
                DoMovementOnTileFinishedTriggers();
                // Begins the next leg in the same frame. With moving false, the call returns at
                // once.
                Update();

            }
        }
    }

    /// <summary>
    /// Being a HashSet, the same delegate added twice runs once.
    /// </summary>
    public void TriggerOnTileMovementFinished(Action<Entity> trigger)
    {
        triggersOnTileMovementFinished.Add(trigger);
    }
    /**
     * Changes the position of the object. Time in fractions of seconds.
     * * * * * * * * * * * * */
    public bool ChangePositionTo(Tile targetTile, bool ignoreObstacles, float movementAnimationTime)
    {
        // Works only after Start has found the rigidbody. Clears the queue and the old tile's
        // occupant, then claims the target tile before any animation runs.
        if (ignoreObstacles || targetTile.EntityCanWalkTo(this))
        {

            if (rb2D != null)
            {
                tile.entity = null;
                movementQueue.Clear();
                moving = false;
                hasCurrentTarget = false;
                SignalMovementStop((this as Entity).GetUniqueId());

                rb2D.MovePosition(new Vector2(targetTile.x, targetTile.y));

                this.tile = targetTile;
                targetTile.entity = this as Entity;

                // The callbacks run when the coroutine finishes, not when this method returns.
                StartCoroutine(ChangePosCoroutine(transform.position, targetTile.transform.position, movementAnimationTime));
                return true;
            }
        }
        return false;
    }

    private IEnumerator ChangePosCoroutine(Vector3 from, Vector3 to, float time)
    {
        Vector3 pos = new Vector3(from.x, from.y, from.z);
        float totalDistance = (from - to).magnitude;

        while ((pos - to).magnitude > 0.05f)
        {
            // Speed is total distance divided by time, so a 3-unit jump over 0.5 seconds moves at
            // 6 units per second.
            pos = Vector3.MoveTowards(pos, to, Time.deltaTime * totalDistance / time);
            transform.position = pos;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        // The loop stops within 0.05 units, so the final position is set exactly.
        transform.position = to;
        DoMovementOnTileFinishedTriggers();
    }

    private bool ChangePositionTo(Tile targetTile)
    {
        return ChangePositionTo(targetTile, false);
    }
    /// <summary>
    /// Same as the timed overload but without animation, so the callbacks run at once.
    /// </summary>
    public bool ChangePositionTo(Tile targetTile, bool ignoreObstacles)
    {
        if (ignoreObstacles || targetTile.EntityCanWalkTo(this))
        {

            if (rb2D != null)
            {
                tile.entity = null;
                moving = false;
                hasCurrentTarget = false;
                movementQueue.Clear();

                SignalMovementStop((this as Entity).GetUniqueId());

                rb2D.MovePosition(new Vector2(targetTile.x, targetTile.y));

                this.tile = targetTile;
                targetTile.entity = this as Entity;
                DoMovementOnTileFinishedTriggers();
                return true;
            }
        }
        return false;
    }

    public void SwapWith(MovingObject another)
    {
        // The other object takes this object's tile before previousTile is captured; then this
        // object claims the other's tile.
        tile.entity = another as Entity;
        moving = false;
        SignalMovementStop((this as Entity).GetUniqueId());
        rb2D.MovePosition(new Vector2(another.tile.x, another.tile.y));

        Tile previousTile = tile;
        this.tile = another.tile;
        tile.entity = this as Entity;

        another.tile = previousTile;
        // Both objects signal a stop, but the callbacks run only for this one.
        another.SignalMovementStop((another as Entity).GetUniqueId());
        another.rb2D.MovePosition(new Vector2(previousTile.x, previousTile.y));
        DoMovementOnTileFinishedTriggers();
    }
    #endregion

}

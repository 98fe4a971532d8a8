/*
 * Pulls the other entities on the tiles around its owner a few steps closer on each tick, while an
 * FX stays attached to the owner. Each tick gathers those entities, shuffles them and locks the
 * owner's scheduling. It then walks each one along an A* path toward the owner and starts a
 * coroutine that unlocks scheduling once all movement has finished. End invokes the FX destroy
 * callback obtained in SetUp.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;


public class PullTowardsEffect : BaseTemporalModifier, IEffectHasLoadSetup
{
    private static readonly string I18N_BEEING_PULLED = "cant.escape.pull";
    private static readonly ModifierType[] modTypes = { TemporalModifierType.PullTowards };


    private System.Action<bool> DestroyFX;

    protected int radius;
    protected int pullPerTurn;
    protected BaseSpecialEffect.Id fxId;

    public PullTowardsEffect( ModifierId modifierId, Entity entity, int ttl, int radius, int pullPerTurn, BaseSpecialEffect.Id fxId ) : base(StatusEffect.Id.DivineAegis, ttl, 1, modifierId)
    {
        this.radius = radius;
        this.pullPerTurn = pullPerTurn;
        this.fxId = fxId;

        SetUp(entity);
    }

    protected PullTowardsEffect( JsonPullTowardsEffect json ) : base( json )
    {
        this.radius = json.radius;
        this.pullPerTurn = json.pullPerTurn;
        this.fxId = json.fxId;
    }

    public void SetUp(Entity e)
    {
        // Attaches the FX only for a non-null entity and while ttls holds at most one entry.
        // Instantiate passes null and the JSON constructor never calls SetUp, so those copies get
        // their FX only through a later SetUp call.
        if( e != null && ttls.Count <= 1 )
        {
            DestroyFX = GameManager.instance.fxManager.CreateFXAndAttach( fxId, e.gameObject );
        }
    }

    public override void TickStacks( Entity entity )
    {
        base.TickStacks( entity );

        List<Tile> tiles = new List<Tile>( Tile.GetAround( entity.tile, radius, true ) );
        List<Entity> entities = new List<Entity>();

        foreach( Tile tile in tiles )
        {
            if( tile.HasEntity() && entity != tile.entity )
            {
                entities.Add( tile.entity );
            }
        }

        CollectionUtils.Shuffle( entities ); // randomize if more than ```pullPerTurn``` entities

        GameManager.instance.entityScheduler.LockShedulling( entity.GetUniqueId() );
        // Entities are moved one after another, so an earlier one may take a tile on a later one's
        // path. That tile then fails EntityCanWalkTo, and that step is skipped for the later
        // entity.
        foreach( Entity e in entities )
        {
            List<Tile> path = AStarPathfinding.GetPathTo( e.tile, entity.tile, 30, AStarSearchHeuristic );
            if( path.Count > 1 )
            {
                // Drops the last tile of the path, the owner's own tile, so a victim is never
                // moved onto the owner. Example: a 4-tile path becomes 3, and with pullPerTurn 2
                // only the first two remaining tiles are tried.
                path = path.GetRange( 0, path.Count - 1 );

                e.ClearMovementQueue( e.GetUniqueId() );

                for( int i = 0; i < pullPerTurn && i < path.Count; i++ )
                {
                    if( path[i].EntityCanWalkTo( e ) )
                    {
                        e.Move( path[i] );
                        // Tile occupancy is updated by hand after Move. The old tile is cleared
                        // before e.tile is reassigned, because afterwards the old tile can no
                        // longer be reached through e.
                        e.tile.entity = null;

                        path[i].entity = e;
                        e.tile = path[i];

                        if( e is Player )
                        {
                            e.uiDynamicWorldTextGroup.GenericInform( I18N_BEEING_PULLED );
                        }
                    }
                }
            }
        }

        GameManager.instance.StartCoroutine(WaitTillMovementsFinished( entity ));
    }

    private IEnumerator WaitTillMovementsFinished( Entity actor )
    {
        // Polls every quarter second, and the owner's scheduling stays locked until no entity is
        // still moving.
        while( GameManager.instance.EntitiesStillMoving() )
        {
            yield return new WaitForSeconds( 0.25f );
        }

        GameManager.instance.entityScheduler.UnlockShedulling( actor.GetUniqueId() );
    }

    public bool AStarSearchHeuristic(Tile t)
    {
        return false;
    }

    public override void End(Entity owner)
    {
        base.End(owner);

        if (DestroyFX != null)
        {
            DestroyFX(true);
        }
    }

    public override ModifierType[] GetModifierTypes()
    {
        return modTypes;
    }

    public override ITemporalModifier Instantiate()
    {
        return new PullTowardsEffect( modifierId, null, timeToLive,radius, pullPerTurn, fxId );
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonPullTowardsEffect( this );
    }

    public class JsonPullTowardsEffect : JsonBaseTemporalModifier
    {
        public int radius;
        public int pullPerTurn;
        public BaseSpecialEffect.Id fxId;

        public JsonPullTowardsEffect()
        {

        }

        public JsonPullTowardsEffect( PullTowardsEffect modifier ) : base( modifier )
        {
            this.radius = modifier.radius;
            this.pullPerTurn = modifier.pullPerTurn;
            this.fxId = modifier.fxId;
        }

        public override BaseModifier BuildOriginal()
        {
            return new PullTowardsEffect( this );
        }
    }
}

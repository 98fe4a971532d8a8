/*
 * Adjusts damage dealt through the inherited change-damage-dealt tick, except on the six shadow
 * tower levels when the locked dwarf choice is EmpowerPlayer, where that tick is skipped. The
 * level set is built lazily on the first tick and reused. The nested JSON class round-trips
 * damageChangeModifier, so a saved effect is rebuilt through the protected constructor.
 */
using System.Collections.Generic;

/**
 * A clone of the ChangeAnyDamageDealtEffect
 * 
 * when its not one of the shadow tower levels, this just calls the base change damage dealt tick stacks, when it is, then
 * nothing happens if the player was empowered
 */

public class KruztumShadowFieldPlayerEnhancement : ChangeAnyDamageDealtEffect
{
    protected HashSet<string> levelsWhereItAffects;

    public KruztumShadowFieldPlayerEnhancement( float damageChangeModifier ) : base( ModifierId.KruztumShadowFieldPlayerEnhancement, StatusEffect.Id.KruztumShadowFieldSelfEnhancement, damageChangeModifier, 1 )
    {
        this.damageChangeModifier = damageChangeModifier;
    }

    protected KruztumShadowFieldPlayerEnhancement( JsonKruztumShadowFieldPlayerEnhancement json ) : base( json )
    {
        if( json != null )
        {
            this.damageChangeModifier = json.damageChangeModifier;
        }
    }

    /// <summary>
    /// Fills levelsWhereItAffects only once; later calls see a non-null set and return. This also
    /// holds for instances rebuilt from JSON, whose set starts out null.
    /// </summary>
    public void CheckLevelsWhereItAffectsStructure()
    {
        if( levelsWhereItAffects == null )
        {
            levelsWhereItAffects = new HashSet<string>();

            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_0.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_1.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_2.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_3.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_4.id );
            levelsWhereItAffects.Add( LevelMetaInfo.KRUZTUM_SHADOW_TOWER_BOSS.id );
        }
    }

    public override void TickStacks( Entity entity )
    {
        CheckLevelsWhereItAffectsStructure();

        // The base tick runs when the current level is not a shadow tower level, or when the
        // choice is anything other than EmpowerPlayer; only both together skip it.
        if( !levelsWhereItAffects.Contains( GameManager.instance.GetCurrentLevel().levelId ) || GameManager.instance.currentGameInfo.lockedDwarfChoice != StoryManager.LOCKED_DWARF_CHOICE.EmpowerPlayer)
        {
            base.TickStacks( entity );
        }
    }

    public override ISmartJson<BaseModifier> GetJson()
    {
        return new JsonKruztumShadowFieldPlayerEnhancement( this );
    }

    public class JsonKruztumShadowFieldPlayerEnhancement : JsonChangeAnyDamageDealtEffect
    {
        public JsonKruztumShadowFieldPlayerEnhancement()
        {
        }

        public JsonKruztumShadowFieldPlayerEnhancement( KruztumShadowFieldPlayerEnhancement modifier ) : base( modifier )
        {
            if( modifier != null )
            {
                this.damageChangeModifier = modifier.damageChangeModifier;
            }
        }

        public override BaseModifier BuildOriginal()
        {
            return new KruztumShadowFieldPlayerEnhancement( this );
        }
    }
}

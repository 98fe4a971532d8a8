/*
 * Spawns and manages visual effects. Awake indexes the inspector's effect prefabs by their id, and
 * each Create method clones the registered prefab at a world point, on an object to follow, or
 * from a source tile toward a target, then starts it. The projectile and blast creators check the
 * clone's concrete type and call its SetUp before playing it. The class also keeps a reusable
 * stack of tile path objects, toggles an overlay, and flashes an entity's renderer by swapping its
 * shader for a while. Awake must run before any Create or flash call, because the lookup table and
 * the shaders are filled there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FXManager : MonoBehaviour
{
    /// <summary>
    /// This is only the stack's starting capacity; the pool grows past it when more objects are
    /// released.
    /// </summary>
    private static readonly int TILE_PATH_FX_POOL_CAPACITY = 20;

    public GameObject acidOverlay;
    public GameObject tilePathFXPrefab;
    /// <summary>
    /// Holds inactive, unparented path objects. GetTilePathFXFromPool pops from it and
    /// ReleaseTilePathFXToPool pushes back onto it.
    /// </summary>
    private Stack<GameObject> tilePathFXPool;

    public BaseSpecialEffect[] specialEffects;
    /// <summary>
    /// Filled in Awake from specialEffects. A duplicate id keeps the first prefab and logs an error
    /// for the later one.
    /// </summary>
    private Dictionary<BaseSpecialEffect.Id, BaseSpecialEffect> specialEffectsById;

    /// <summary>
    /// Looked up by name once in Awake. The flash coroutine switches to the additive shader and
    /// then back to the diffuse one.
    /// </summary>
    private Shader particlesAdditiveShader;
    private Shader spritesDiffuseShader;

    public ShatterManager shatterManager;

    void Awake()
    {
        tilePathFXPool = new Stack<GameObject>(TILE_PATH_FX_POOL_CAPACITY);

        this.specialEffectsById = new Dictionary<BaseSpecialEffect.Id, BaseSpecialEffect>();
        foreach (BaseSpecialEffect specialEffect in specialEffects)
        {
            try
            {
                // Dictionary.Add throws ArgumentException on a duplicate key; catching it lets the
                // remaining entries still register.
                this.specialEffectsById.Add(specialEffect.GetId(), specialEffect);
            } catch (ArgumentException )
            {
                Debug.LogError("Could not add special effect " + specialEffect.GetId() + ". FX already in there.");
            }
        }

        particlesAdditiveShader = Shader.Find("Particles/Additive");
        spritesDiffuseShader = Shader.Find("Sprites/Diffuse");
    }
    
    public void ActivateAcidOverlay()
    {
        acidOverlay.SetActive(true);
    }

    public void DeactiveAcidOverlay()
    {
        acidOverlay.SetActive(false);
    }

    /// <summary>
    /// Returns the effect's duration so callers can wait for it. For NONE nothing is spawned and 0
    /// is returned. An id that was never registered makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public float CreateFXAt(BaseSpecialEffect.Id specialEffectId, Vector3 position, bool ignoreSound)
    {
        if (specialEffectId != BaseSpecialEffect.Id.NONE)
        {
            // The prefab's own localPosition is used as an offset from the given point. For
            // example, position (3,2,0) with a prefab local (0,0.5,0) spawns the clone at
            // (3,2.5,0), with no parent.
            GameObject originalGO = this.specialEffectsById[specialEffectId].gameObject;
            //Create fx
            GameObject fxGO = Instantiate(originalGO, position + originalGO.transform.localPosition, Quaternion.identity);

            BaseSpecialEffect fx = fxGO.GetComponent<BaseSpecialEffect>();
            fx.PlayEffect(ignoreSound);
            return fx.FXDuration();
        }

        return 0f;
    }

    public float CreateFXAt(BaseSpecialEffect.Id specialEffectId, Vector3 position)
    {
        return CreateFXAt(specialEffectId, position, false);
    }

    /// <summary>
    /// A popped object comes back active but unparented, at wherever it was released, so the caller
    /// must place and parent it. When the stack is empty a new instance is made, so the capacity is
    /// not a limit.
    /// </summary>
    public GameObject GetTilePathFXFromPool()
    {
        if (tilePathFXPool.Count > 0)
        {
            GameObject tilePathFX = tilePathFXPool.Pop();
            tilePathFX.SetActive(true);
            return tilePathFX;
        }

        return Instantiate(tilePathFXPrefab);
    }

    public void ReleaseTilePathFXToPool(GameObject tilePathFXGO)
    {
        tilePathFXGO.SetActive(false);
        // Unparenting keeps the pooled object alive if its former parent is later destroyed.
        tilePathFXGO.transform.SetParent(null);
        tilePathFXPool.Push(tilePathFXGO);
    }

    public Action<bool> CreateFXAndAttach(BaseSpecialEffect.Id specialEffectId, GameObject toAttachTo)
    {
        return CreateFXAndAttach(specialEffectId, toAttachTo, null);
    }

    public Action<bool> CreateFXAndAttach(BaseSpecialEffect.Id specialEffectId, GameObject toAttachTo, Action<GameObject> onDestroyAction)
    {
        return CreateFXAndAttach(specialEffectId, toAttachTo, onDestroyAction, false);
    }

    public Action<bool> CreateFXAndAttach(BaseSpecialEffect.Id specialEffectId, GameObject toAttachTo, Action<GameObject> onDestroyAction, bool mirrorFXObject)
    {
        return CreateFXAndAttach(specialEffectId, toAttachTo, onDestroyAction, mirrorFXObject, false);
    }

    /// <summary>
    /// Spawns the clone at the target's position plus the prefab offset and parents it there so it
    /// follows the target. Returns the callback that ends the effect: DoReaction when the effect
    /// implements IHasReactionFX, otherwise DestroyFX, and null for NONE.
    /// </summary>
    public Action<bool> CreateFXAndAttach(BaseSpecialEffect.Id specialEffectId, GameObject toAttachTo, Action<GameObject> onDestroyAction, bool mirrorFXObject, bool mirrorLocalPositionFXObject)
    {
        if (specialEffectId != BaseSpecialEffect.Id.NONE)
        {
            if (!specialEffectsById.ContainsKey(specialEffectId))
            {
                Debug.LogError("Special effect < " + specialEffectId + " > was not added to manager!");
            }

            GameObject originalGO = this.specialEffectsById[specialEffectId].gameObject;

            //Create fx
            GameObject fxGO = Instantiate(originalGO, toAttachTo.transform.position + originalGO.transform.localPosition, Quaternion.identity);
            fxGO.transform.SetParent(toAttachTo.transform);
            
            // Negating the x scale flips the effect horizontally.
            if (mirrorFXObject)
            {
                //Reverse object scale
                fxGO.transform.localScale = new Vector3(-fxGO.transform.localScale.x, fxGO.transform.localScale.y, fxGO.transform.localScale.z);
            }

            if (mirrorLocalPositionFXObject)
            {
                // Moves the effect to the owner's other side. For example, a local offset of
                // (0.3,0,0) becomes (-0.3,0,0).
                fxGO.transform.localPosition = new Vector3(-fxGO.transform.localPosition.x, fxGO.transform.localPosition.y, fxGO.transform.localPosition.z);
            }

            BaseSpecialEffect fx = fxGO.GetComponent<BaseSpecialEffect>();
            fx.PlayEffect(onDestroyAction, false);
            
            if (fx is IHasReactionFX)
            {
                return (fx as IHasReactionFX).DoReaction;
            }

            return fx.DestroyFX;
        }

        return null;
    }

    public GameObject CreateProjectilFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target, Action<GameObject> onDestroyAction)
    {
        return CreateProjectilFXAt(specialEffectId, source, target, onDestroyAction, BaseSpecialEffect.Id.NONE);
    }

    public GameObject CreateProjectilFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target, Action<GameObject> onDestroyAction, BaseSpecialEffect.Id onHitFX)
    {
        return CreateProjectilFXAt(specialEffectId, source, target, onDestroyAction, onHitFX, false);
    }

    public bool SourceIsToTheRight(Vector3 source, Vector3 target)
    {
        return source.x > target.x;
    }

    /// <summary>
    /// Spawns the clone at the source tile and dispatches on its concrete type. ProjectilHaloFX
    /// gets the on-hit effect id, LightningEffect gets both endpoint objects, and BeamFx starts 0.2
    /// above the tile. The clone is returned in every case.
    /// </summary>
    public GameObject CreateProjectilFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target, Action<GameObject> onDestroyAction, BaseSpecialEffect.Id onHitFX, bool noSound)
    {
        GameObject originalGO = specialEffectsById[specialEffectId].gameObject;

        //Create fx
        GameObject fxGO = Instantiate(originalGO, source.transform.position + 
            new Vector3(SourceIsToTheRight(source.transform.position, target.transform.position) ? originalGO.transform.localPosition.x : -originalGO.transform.localPosition.x, originalGO.transform.localPosition.y), 
            Quaternion.identity);
        BaseSpecialEffect fx = fxGO.GetComponent<BaseSpecialEffect>();
        if (fx is ProjectilHaloFX)
        {
            ProjectilHaloFX projectilFX = (fx as ProjectilHaloFX);
            projectilFX.SetUp(source, target, onHitFX);
            projectilFX.PlayEffect(onDestroyAction, noSound);
        } else if (fx is LightningEffect)
        {
            LightningEffect lightningFX = (fx as LightningEffect);
            lightningFX.SetUp(source.gameObject, target);
            lightningFX.PlayEffect(onDestroyAction, noSound);
        } else if (fx is BeamFx)
        {
            BeamFx beamFX = (fx as BeamFx);
            // The beam is flipped only when the tile holds an entity facing left; an empty tile
            // counts as not flipped.
            if (source.HasEntity() && !source.entity.bodyHandler.FacesRight())
            {
                beamFX.SetUp(source.gameObject.transform.position + new Vector3(0, .2f, 0), target, true);
            } else
            {
                beamFX.SetUp(source.gameObject.transform.position + new Vector3(0, .2f, 0), target, false);
            }
            beamFX.PlayEffect(onDestroyAction, noSound);
        }
        else
        {
            // The clone is still returned, without being set up or played.
            Debug.LogError("Special effect with ud " + specialEffectId + " is not a ProjectilHaloFX!");
        }

        return fxGO;
    }

    public GameObject CreateProjectilFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target)
    {
        return CreateProjectilFXAt(specialEffectId, source, target, null);
    }
    
    public void CreateBlastFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target)
    {
        CreateBlastFXAt(specialEffectId, source, target, null);
    }

    public void CreateBlastFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target, Action<GameObject> onDestroyAction)
    {
        CreateBlastFXAt(specialEffectId, source, target, onDestroyAction, new Vector3(0,0,0));
    }
    /// <summary>
    /// Spawns the clone at the source plus the prefab offset, then applies posChange with its x
    /// negated when the source entity faces left. For example, (0.5,0,0) becomes (-0.5,0,0).
    /// </summary>
    public void CreateBlastFXAt(BaseSpecialEffect.Id specialEffectId, Tile source, GameObject target, Action<GameObject> onDestroyAction, Vector3 posChange)
    {
        GameObject originalGO = specialEffectsById[specialEffectId].gameObject;

        //Create fx
        GameObject fxGO = Instantiate(originalGO, source.transform.position + originalGO.transform.localPosition, Quaternion.identity);
        BaseSpecialEffect fx = fxGO.GetComponent<BaseSpecialEffect>();
        if (fx is BlastSpecialEffect)
        {
            BlastSpecialEffect blastFx = (fx as BlastSpecialEffect);
            if (source.HasEntity() && !source.entity.bodyHandler.FacesRight())
            {
                posChange.x = -posChange.x;
            }
            // The clone has no parent, so this shift is in world units.
            blastFx.transform.localPosition += posChange;
            blastFx.SetUp(source, target);
            blastFx.PlayEffect(onDestroyAction, false);
        }
        else
        {
            Debug.LogError("Special effect with ud " + specialEffectId + " is not a BlastSpecialEffect!");
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void FlashEntity(Entity entity, float duration)
    {
        FlashEntity(entity, duration, Color.white);
    }

    public void FlashEntity(Entity entity, float duration, Color color)
    {
        Renderer render = entity.GetRenderer();
        StartCoroutine(FlashSpriteCoroutine(render, duration, color));
    }

    /// <summary>
    /// Tints the renderer's own material with _TintColor under the additive shader, then sets
    /// Sprites/Diffuse after the wait, not whatever shader it had before. The null check covers a
    /// renderer destroyed during the wait.
    /// </summary>
    IEnumerator FlashSpriteCoroutine(Renderer entityRender, float totalDuration, Color tintColor)
    {
        entityRender.material.shader = particlesAdditiveShader;
        entityRender.material.SetColor("_TintColor", tintColor);

        yield return new WaitForSeconds(totalDuration);

        if (entityRender != null && entityRender.material != null)
        {
            entityRender.material.shader = spritesDiffuseShader;
        }
    }
}

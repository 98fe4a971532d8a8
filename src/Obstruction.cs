/*
 * Abstract base for anything occupying a tile. It holds the tile, the outer, light and
 * destructibility flags, and a decoration id, and leaves rendering and JSON output to subclasses.
 * In editor mode, Start marks an indestructible obstruction with a child marker object.
 */
using System;
using UnityEngine;

public abstract class Obstruction : MonoBehaviour, IJsonSerializable<JsonObstruction>
{
    [HideInInspector]
    public Tile tile;
    public bool isOuter;

    public bool doesNotBlockLight;
    public bool isIndestructibleInGame;

    [HideInInspector]
    public int decorationId;

    public virtual bool NeedsFloorRendered()
    {
        return true;
    }

    public virtual void Reactivate()
    {
    }

    public virtual void Start()
    {
        if (GameManager.instance.inEditorMode)
        {
            CheckAndShowIndestructible();
        }
    }

    public virtual void ActivateBehind()
    {
    }

    public abstract void RenderObstructionProperly();

    public virtual void FillFromJson(JsonObstruction obj)
    {
        isIndestructibleInGame = obj.isDestructibleInGame;
    }

    public void CheckAndShowIndestructible()
    {
        if (isIndestructibleInGame)
        {
            // The marker is attached at the obstruction's local origin. Calling this twice while
            // indestructible adds a second marker.
            GameObject iidB = Instantiate(EditorManager.editorInstance.IsNotDestructibleInGamePrefab);
            iidB.transform.SetParent(gameObject.transform);
            iidB.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            return;
        } else
        {
            String iidBName = "IsNotDestructibleInGame";
            // Instantiated copies get "(Clone)" appended to the prefab name, which is what this
            // lookup matches.
            Transform toDestroy = gameObject.transform.Find(iidBName + "(Clone)");
            if (toDestroy != null)
            {
                Destroy(toDestroy.gameObject);
            }
            
        }
    }

    public virtual float GetRangedPassThroughRate()
    {
        return 0.0f;
    }

    public virtual bool RangedCanPassThrough()
    {
        // The base rate is 0, so an obstruction blocks ranged attacks unless a subclass returns a
        // positive rate.
        return GetRangedPassThroughRate() > 0.0f;
    }

    public virtual void DefineDecorationIfAny()
    {

    }

    public abstract JsonObstruction GetJson();
}

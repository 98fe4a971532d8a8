/*
 * Builds a lookup from NPC template id to body prefab in Awake, and AttachBody uses it to give an
 * entity its visual body. Awake must run before AttachBody, because the lookup is null until then.
 * For templates with a specific body, a prefab instance replaces the entity's current body
 * renderer and its hit point bar is resized to the entity's size. For other templates, the
 * existing renderer only gets the template's sprite. In both cases the renderer is then shifted by
 * the template's bodyPosChange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BodyManager : MonoBehaviour
{
    public BodyHandlerForEntity[] bodyHandlers;
    public GameObject hpBarPrefab;
    private Dictionary<NPCTemplate.Id, GameObject> bodyHandlersByEntityId = null;

    private void Awake()
    {
        bodyHandlersByEntityId = new Dictionary<NPCTemplate.Id, GameObject>();

        foreach (BodyHandlerForEntity bodyHandler in bodyHandlers)
        {
            // Dictionary.Add throws if two array entries share an entityId, which stops Awake at
            // that entry.
            bodyHandlersByEntityId.Add(bodyHandler.entityId, bodyHandler.bodyPrefab);
        }
    }

    public void AttachBody(Entity entity, NPCTemplate baseEntity)
    {
        if (baseEntity.HasSpecificBody())
        {
            if (!bodyHandlersByEntityId.ContainsKey(baseEntity.npcTemplateId))
            {
                // The current body is kept when no prefab is registered, but the position shift at
                // the end of the method is still applied.
                UnityEngine.Debug.LogError("No body added to body handler for " + baseEntity.npcTemplateId);
            }
            else
            {
                GameObject prefab = bodyHandlersByEntityId[baseEntity.npcTemplateId];

                //get the place where we are holding the sprite
                UnityEngine.Vector3 parentPos = entity.bodyHandler.gameObject.transform.localPosition;

                //instantiate the new body
                GameObject newBody = Instantiate(prefab, entity.transform.position + prefab.transform.localPosition, Quaternion.identity);
                //set is as child of the object de facto creating the sprite
                newBody.transform.SetParent(entity.transform);

                //remove previous body renderer handler
                if (entity.bodyHandler != null)
                {
                    // The new body is instantiated before the old one is destroyed, and Unity's
                    // Destroy only takes effect at the end of the frame.
                    Destroy(entity.bodyHandler.gameObject);
                }

                //set a reference to the new body
                entity.bodyHandler = newBody.GetComponent<BaseBodyRenderer>();
                entity.bodyHandler.owner = entity;
                // The bar offset scales with entity size: with size 2, a container at
                // localPosition (0, 0.5, 0) moves to (0, 1, 0), and the next line doubles its
                // scale.
                entity.bodyHandler.hitPointBarContainer.transform.localPosition = entity.bodyHandler.hitPointBarContainer.transform.localPosition * entity.GetSize();
                entity.bodyHandler.hitPointBarContainer.transform.localScale = entity.bodyHandler.hitPointBarContainer.transform.localScale * entity.GetSize();
            }
        }
        else
        {
            // No prefab swap happens here; the same renderer stays and only its sprite changes.
            entity.GetRenderer().sprite = baseEntity.sprite;
        }

        //move the sprite to the proper place
        entity.GetRenderer().transform.localPosition += baseEntity.bodyPosChange;
    }

    /// <summary>
    /// Serializable so that Unity can show and edit the bodyHandlers entries in the inspector.
    /// </summary>
    [Serializable]
    public struct BodyHandlerForEntity
    {
        public NPCTemplate.Id entityId;
        public GameObject bodyPrefab;
    }
}

/*
 * Shows a localized message, keyed by this object's Id, to an entity entering its trigger; Start
 * sets the renderer's sorting layer from its position.
 */
using System;
using UnityEngine;

public class TriggerMessageInteractable : TileInteractable
{

    private static readonly String I18N_MESSAGE_PREFIX = "triggerMessageInteractable.";

    public SpriteRenderer cityRenderer;
    
    private void Start()
    {
        SortingLayersHelper.UpdateSortingLayers(cityRenderer.gameObject, transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
    }
    
    private void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        Entity e = entityCollider.gameObject.GetComponent<Entity>();
        // The key is the prefix plus the Id name, for example
        // triggerMessageInteractable.OrbOfFate.
        e.uiDynamicWorldTextGroup.GenericInform( I18N_MESSAGE_PREFIX + id);
    }

}

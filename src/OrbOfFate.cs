/*
 * An orb tile sets its sprite's sorting layers on start and asks the story manager to show the
 * prelude orb card whenever a player's collider enters its trigger; ShowStoryIfNeeded decides
 * whether the card actually appears.
 */
using UnityEngine;
using SmartLocalization;

public class OrbOfFate : TileInteractable
{
    public SpriteRenderer orbRenderer;

    void Start()
    {
        SortingLayersHelper.UpdateSortingLayers(orbRenderer.gameObject, this.transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        Entity nearbyEntity = entityCollider.gameObject.GetComponent<Entity>();
        if ((nearbyEntity != null) && (nearbyEntity is Player))
        {
            GameManager.instance.storyManager.ShowStoryIfNeeded(StoryManager.StoryCardId.PRELUDE_ORB);
        }
    }
}

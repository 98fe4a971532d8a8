/*
 * Builds the localized text shown when an actor looks at a tile, joining one line per visible
 * feature or falling back to a fixed message. Describe is static and reads the actor's view set,
 * the tile's contents and GameManager's decoration manager.
 */
using SmartLocalization;
using UnityEngine;

public class LookTileHelper
{
    private static string I18N_NOTHING_INTERESTING = "look.tile.nothing.interesting";
    private static string I18N_CANT_VIEW_TILE = "look.tile.cant.view";
    private static string I18N_SOMETHING_INVISIBLE = "something.invisible.look";

    public LookTileHelper()
    {
    }

    /// <summary>
    /// Visibility is checked before the null check, so a null tile yields the can't-view text
    /// unless canView contains null. Features are appended in a fixed order: door, items, entity,
    /// trap, level change, interactable, decoration, tile-specific text, each followed by a
    /// newline.
    /// </summary>
    public static string Describe(Entity actor, Tile tileToDescribe)
    {
        string description = string.Empty;
        if (!actor.canView.Contains(tileToDescribe))
        {
            return LanguageManager.Instance.GetTextValue(I18N_CANT_VIEW_TILE);
        }

        if (tileToDescribe != null)
        {
            if (tileToDescribe.HasDoor())
            {
                description += tileToDescribe.door.Describe(actor) + "\n";
            }

            if (tileToDescribe.HasAnyItem())
            {
                description += tileToDescribe.GetItemBag().Describe(actor) + "\n";
            }

            if (tileToDescribe.HasEntity())
            {
                // Invisible entities get a generic line instead of their own description.
                if (tileToDescribe.entity.IsInvisible())
                {
                    description += LanguageManager.Instance.GetTextValue(I18N_SOMETHING_INVISIBLE) + "\n";
                }
                else
                {
                    description += tileToDescribe.entity.Describe(actor) + "\n";
                }
            }

            if (tileToDescribe.HasTrap())
            {
                // A trap appears only if it has fired, this actor has discovered it, or it has a
                // description even when undiscovered.
                if (tileToDescribe.trap.WasTriggered() || tileToDescribe.trap.WasDiscoveredBy(actor) || tileToDescribe.trap.HasDescriptionWhenNotDiscovered())
                {
                    description += tileToDescribe.trap.Describe(actor) + "\n";
                }
            }

            if (tileToDescribe.HasLevelChange())
            {
                description += tileToDescribe.levelChange.Describe(actor) + "\n";
            }

            if (tileToDescribe.HasInteractable())
            {
                description += tileToDescribe.interactable.Describe(actor) + "\n";
            }

            if (GameManager.instance.decorationManager.HasDecorationDescription(tileToDescribe))
            {
                description += GameManager.instance.decorationManager.GetDecorationDescription(actor, tileToDescribe) + "\n";
            }

            if (tileToDescribe.HasAnotherDescription())
            {
                description += tileToDescribe.GetSpecificDescription(actor) + "\n";
            }

            if (description.Length > 0)
            {
                // Drops the trailing newline left by the last appended line.
                description = description.Remove(description.Length - "\n".Length);
            }
        }

        // An empty result, including a visible null tile, falls back to the nothing-interesting
        // text.
        if (description.Equals(string.Empty))
        {
            return LanguageManager.Instance.GetTextValue(I18N_NOTHING_INTERESTING);
        }

        return description;
    }
}

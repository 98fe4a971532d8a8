/*
 * Draws the player's layered body from a body sprite, a left-hand sprite and equipment anchors for
 * each body part. An alternative renderer can replace all of these with a single sprite. Sprites
 * load from Resources by class, race and gender, with an optional seasonal folder.
 * UpdateSortRendering sets the sorting order of every layer around PLAYER_PRIORITY at the player's
 * tile. The colour, alpha and invisibility overrides keep the alternative renderer in step with
 * the base layers.
 */
using System.Collections;
using UnityEngine;

public class PlayerBodyRenderer : BaseBodyRenderer
{

    /// <summary>
    /// Paths take the form
    /// Characters/Sprites/&lt;class&gt;/[season/][bodyPart/]&lt;race&gt;&lt;gender&gt;.
    /// </summary>
    private static readonly string BASE_ENTITY_SPRITE_LOCATION = "Characters/Sprites/";

    public SpriteRenderer leftHandRender;

    /// <summary>
    /// Shown only while SwitchRenderer has set a replacement body sprite.
    /// </summary>
    public SpriteRenderer alternativeRenderer;

    /// <summary>
    /// With inmidiate false the switch effect plays and the sprite changes one second later;
    /// scheduling stays locked until the coroutine finishes.
    /// </summary>
    public void SwitchRenderer(Sprite newBody, BaseSpecialEffect.Id fxOnSwitch, bool inmidiate)
    {
        if (inmidiate)
        {
            SwitchRendererInmidiate(newBody);
        }
        else
        {
            // Locks this entity in the scheduler before the effect starts, so it takes no turn
            // while the body changes. The coroutine releases the lock.
            GameManager.instance.entityScheduler.LockShedulling(owner.GetUniqueId());

            GameManager.instance.fxManager.CreateFXAndAttach(fxOnSwitch, owner.gameObject, null, facingRight);
            StartCoroutine(SwitchRendererCoroutine(newBody));
        }
    }

    /// <summary>
    /// Waits one second before the swap and half a second more before unlocking, so the lock lasts
    /// one and a half seconds in all.
    /// </summary>
    public IEnumerator SwitchRendererCoroutine(Sprite newBody)
    {
        yield return new WaitForSeconds(1f);
        SwitchRendererInmidiate(newBody);
        yield return new WaitForSeconds(.5f);
        GameManager.instance.entityScheduler.UnlockShedulling(owner.GetUniqueId());
    }

    private void SwitchRendererInmidiate(Sprite newBody)
    {
        // Null restores the normal layered body. Any sprite hides the body, the left hand and
        // every body part, and shows that sprite alone.
        if (newBody == null)
        {
            alternativeRenderer.gameObject.SetActive(false);
            bodyRenderer.gameObject.SetActive(true);
            leftHandRender.gameObject.SetActive(true);
            foreach (BodyPartStruct bps in bodyParts)
            {
                bps.bodyPartGO.SetActive(true);
            }
        }
        else
        {
            alternativeRenderer.gameObject.SetActive(true);
            bodyRenderer.gameObject.SetActive(false);
            leftHandRender.gameObject.SetActive(false);
            foreach (BodyPartStruct bps in bodyParts)
            {
                bps.bodyPartGO.SetActive(false);
            }
            alternativeRenderer.sprite = newBody;
        }
    }

    public override void FaceRight()
    {
        // Facing right negates x, so the base sprites face left. currentScaleFactor applies in
        // both directions.
        gameObject.transform.localScale = new Vector3(-originalScale.x, originalScale.y, originalScale.z) * currentScaleFactor;
        facingRight = true;
    }

    public override void FaceLeft()
    {
        gameObject.transform.localScale = originalScale * currentScaleFactor;
        facingRight = false;
    }

    public void SetUpRendererByRaceAndClass(Race race, EntityClass entityClass, Gender gender)
    {
        // The body loads with no body-part folder, so it may use the seasonal variant. The left
        // hand never does.
        bodyRenderer.sprite = LoadSprite(race.id.ToString(), entityClass.id.ToString(), gender.id.ToString(), null);
        leftHandRender.sprite = LoadSprite(race.id.ToString(), entityClass.id.ToString(), gender.id.ToString(), "LeftHand");
    }

    private Sprite LoadSprite(string race, string entityClass, string gender, string bodyPart)
    {
        bool AreSeasonIsEnabled = UISettings.AreSeasonalEasterEggEnabled();
        string season = string.Empty;
        // Seasonal sprites apply only to the whole body, and only when the setting is on and the
        // local clock falls inside the day range checked below.
        if (AreSeasonIsEnabled && bodyPart == null)
        {
            System.DateTime now = System.DateTime.Now;
            if (12 == now.Month && (8 <= now.Day && now.Day <= 31))
            {
                season += "XMas/";
            }
        }

        string piecesLocation = BASE_ENTITY_SPRITE_LOCATION + entityClass + "/" + season + (bodyPart != null ? bodyPart + "/" : string.Empty) + race + gender;
        Sprite res = Resources.Load<Sprite>(piecesLocation);
        // If a seasonal path fails, it is retried without the season folder and an error is
        // logged. If that load also fails, another error is logged and null is returned.
        if (res == null)
        {

            if (!string.Empty.Equals(season))
            {
                 piecesLocation = BASE_ENTITY_SPRITE_LOCATION + entityClass + "/" + (bodyPart != null ? bodyPart + "/" : string.Empty) + race + gender;
                 res = Resources.Load<Sprite>(piecesLocation);
                Debug.LogError("Could not load sprite for season <" + season + " >.");
            }
            if (res == null)
            {
                 Debug.LogError("Could not load resource <" + piecesLocation + " >.");
            }
        }
        return res;
    }

    /// <summary>
    /// The displayed item is the first child of the hand anchor. Returns null when nothing is
    /// attached.
    /// </summary>
    private GameObject GetRightHandDisplayedGO()
    {
        if (bodyPartsByItemType[BodyPart.Id.RightHand].transform.childCount > 0)
        {
            return bodyPartsByItemType[BodyPart.Id.RightHand].transform.GetChild(0).gameObject;
        }
        return null;

    }

    private GameObject GetLeftHandDisplayedGO()
    {
        if (bodyPartsByItemType[BodyPart.Id.LeftHand].transform.childCount > 0)
        {
            return bodyPartsByItemType[BodyPart.Id.LeftHand].transform.GetChild(0).gameObject;
        }
        return null;

    }

    /// <summary>
    /// Sorting orders relative to PLAYER_PRIORITY: left-hand anchor +2, body and alternative 0,
    /// right item +1 or -1, left item +1 or +4, right offset -2, left offset -3. Positions come
    /// from GameManager's player tile, so this renderer assumes it draws that player.
    /// </summary>
    public override void UpdateSortRendering()
    {
        SortingLayersHelper.UpdateSortingLayers(
               bodyPartsByItemType[BodyPart.Id.LeftHand],
               GameManager.instance.player.tile.transform.position,
               SortingLayersHelper.PLAYER_PRIORITY + 2
            );

        SortingLayersHelper.UpdateSortingLayers(
           bodyRenderer.gameObject,
           GameManager.instance.player.tile.transform.position, SortingLayersHelper.PLAYER_PRIORITY
        );
        SortingLayersHelper.UpdateSortingLayers(
            alternativeRenderer.gameObject,
            GameManager.instance.player.tile.transform.position, SortingLayersHelper.PLAYER_PRIORITY
        );


        GameObject topRightHand = GetRightHandDisplayedGO();
        if (topRightHand != null)
        {
            Item equipedRight = owner.currentlyEquiped.GetEquiped(BodyPart.ById(BodyPart.Id.RightHand));

            // Two-handed weapons, ranged weapons and staffs draw above the body. Other right-hand
            // items draw behind it.
            bool xHanded = equipedRight is TwoHandedWeapon || equipedRight is RangedWeapon || equipedRight is Staff;

            // Being disarmed, or having nothing equipped, hides the right-hand item. Otherwise the
            // item is shown. The activeSelf checks skip needless SetActive calls.
            if (owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
            {
                if (topRightHand.gameObject.activeSelf)
                {
                    topRightHand.gameObject.SetActive(false);
                }

            }
            else if (equipedRight == null)
            {

                topRightHand.gameObject.SetActive(false);

            }
            else
            {
                if (!topRightHand.gameObject.activeSelf)
                {
                    topRightHand.gameObject.SetActive(true);
                }
            }

            SortingLayersHelper.UpdateSortingLayers(
                topRightHand,
                GameManager.instance.player.tile.transform.position,
                xHanded ? SortingLayersHelper.PLAYER_PRIORITY + 1 : SortingLayersHelper.PLAYER_PRIORITY - 1
            );
        }

        GameObject topLeftHand = GetLeftHandDisplayedGO();
        if (topLeftHand != null)
        {
            // A blocking item stays visible even while disarmed, and it draws three orders higher
            // so it sits above the body.
            bool isBlocking = owner.currentlyEquiped.GetBlockingItem() != null;
            if (!isBlocking)
            {
                SpriteRenderer handRender = topLeftHand.GetComponent<SpriteRenderer>();
                // Unlike the right hand, the left item is hidden by setting alpha to 0 rather than
                // deactivating it. Alpha returns to 1 when the disarm ends.
                if (owner.HasTemporalModifier(TemporalModifierType.Disarmed, ModifierId.Disarmed))
                {
                    if (handRender.color.a != 0)
                    {
                        handRender.color = new Color(handRender.color.r, handRender.color.g, handRender.color.b, 0);
                    }

                }
                else
                {
                    if (handRender.color.a == 0)
                    {
                        handRender.color = new Color(handRender.color.r, handRender.color.g, handRender.color.b, 1);
                    }
                }
            }

            SortingLayersHelper.UpdateSortingLayers(
                topLeftHand,
                GameManager.instance.player.tile.transform.position,
                SortingLayersHelper.PLAYER_PRIORITY + 1 + (isBlocking ? 3 : 0)
            );
        }

        if (bodyPartsByItemType[BodyPart.Id.RightHandOffSet].transform.childCount > 0)
        {
            SortingLayersHelper.UpdateSortingLayers(
                bodyPartsByItemType[BodyPart.Id.RightHandOffSet].transform.GetChild(0).gameObject,
                GameManager.instance.player.tile.transform.position,
                SortingLayersHelper.PLAYER_PRIORITY - 2
            );
        }

        if (bodyPartsByItemType[BodyPart.Id.LeftHandOffset].transform.childCount > 0)
        {
            SortingLayersHelper.UpdateSortingLayers(
                bodyPartsByItemType[BodyPart.Id.LeftHandOffset].transform.GetChild(0).gameObject,
                GameManager.instance.player.tile.transform.position,
                SortingLayersHelper.PLAYER_PRIORITY - 3
            );
        }
    }

    /// <summary>
    /// Copies RGB to the alternative renderer but keeps its own alpha, so a colour change doesn't
    /// undo invisibility.
    /// </summary>
    public override void ChangeColor(Color newColor)
    {
        base.ChangeColor(newColor);
        alternativeRenderer.color = new Color(newColor.r, newColor.g, newColor.b, alternativeRenderer.color.a);
    }

    /// <summary>
    /// The counterpart of ChangeColor: it sets alpha only and keeps the RGB values.
    /// </summary>
    protected override void ApplyAlpha(float alphaValue)
    {
        base.ApplyAlpha(alphaValue);
        alternativeRenderer.color = new Color(alternativeRenderer.color.r, alternativeRenderer.color.g, alternativeRenderer.color.b, alphaValue);
    }

    protected override void UpdateInvisivilityState()
    {
        // The flag makes alpha change only on a transition: invisible draws at 0.5 and visible at
        // 1.
        if (owner.IsInvisible() && !bodyRenderedInvisible)
        {
            ApplyAlpha(.5f);
            bodyRenderedInvisible = true;
        }
        else if (!owner.IsInvisible() && bodyRenderedInvisible)
        {
            ApplyAlpha(1f);
            bodyRenderedInvisible = false;
        }
    }

}

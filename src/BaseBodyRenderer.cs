/*
 * Draws an entity's body on screen. It hangs equipped item visuals on named body-part slots, flips
 * and scales the sprite, fades the body, HP bar and icons for invisibility, and plays melee lunges
 * and slash animations. Awake builds the slot lookup, the direction-to-rotation table and a fresh
 * HP bar. Start records the resting local position that the lunge in Update returns to.
 * DoAttackBodyMovement queues a lunge and locks the owner's scheduler entry, and Update unlocks it
 * once per finished lunge. The melee speed setting is a static value shared by every renderer and
 * persisted in PlayerPrefs; the JSON snapshot holds only the facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseBodyRenderer : MonoBehaviour
{
    /// <summary>
    /// Inspector pairing of a slot id with the GameObject that item visuals are parented under;
    /// Awake copies these into bodyPartsByItemType, and ApplyAlpha walks this array directly.
    /// </summary>
    [System.Serializable]
    public struct BodyPartStruct
    {
        public BodyPart.Id bodyPartId;
        public GameObject bodyPartGO;
    }
    
    public SpriteRenderer bodyRenderer;
    public Entity owner;
    protected InGameHPBar hitPointBar;
    /// <summary>
    /// Offset added to the HP bar container's local position once in Awake, alongside the scale
    /// factor below; the defaults leave the bar where the prefab placed it.
    /// </summary>
    public Vector3 hpBarDelta = new Vector3(0f, 0f, 0f);
    public float hpBarScaleChange = 1f;
    public GameObject hitPointBarContainer;
    public BodyPartStruct[] bodyParts;
    public Animator rightAttackAnimator;
    public Animator leftAttackAnimator;
    public Outline outline;
    public Sprite friendlySummonSprite;
    public Sprite enemySummonSprite;
    public Sprite championSprite;
    public GameObject specialPrefab;
    protected GameObject specialIcon;
    public bool hasSubParts;
    public GameObject attackAnimatorContainer;
    public GameObject fxGameObject;
    /// <summary>
    /// When false, size changes never touch breathingEffect.
    /// </summary>
    public bool breaths = true;
    public BreathingEffect breathingEffect;
    /// <summary>
    /// Multiplier applied over originalScale by FaceLeft, FaceRight and the size changes, so
    /// flipping keeps the current size.
    /// </summary>
    protected float currentScaleFactor;
    protected Vector3 originalScale;
    protected bool facingRight;
    protected Dictionary<BodyPart.Id, GameObject> bodyPartsByItemType;
    /// <summary>
    /// Z rotation for the attack animator container per direction, in 45-degree clockwise steps;
    /// Self uses the same zero rotation as Top.
    /// </summary>
    private Dictionary<Tile.Direction, Vector3> atackRotationByDirection;

    /// <summary>
    /// Shared melee speed setting; zero means not yet loaded, which makes the attackRenderLenght
    /// getter read it from PlayerPrefs.
    /// </summary>
    private static float _attackRenderLenght;
    
    /// <summary>
    /// Resting local position of this body under its owner; Update returns lunges to the owner
    /// position plus this value, and other renderers read it to find this entity's centre.
    /// </summary>
    private Vector3 originalOwnerLocalPosition;
    private Vector3 attackTargetPosition;
    private static readonly float MIN_DISTANCE_TO_TARGET = 0.04f;
    /// <summary>
    /// Count of lunges still to play; Update runs them one after another and decrements once per
    /// completed return.
    /// </summary>
    private int numAttackAnimations;
    /// <summary>
    /// True while moving toward the target, false while returning.
    /// </summary>
    private bool forwardAnimation = true;
    public static readonly float MIN_ATTACK_RENDER_LENGHT_MOD = 0.01f;
    public static readonly float MAX_ATTACK_RENDER_LENGHT_MOD = 0.2f;
    private static readonly float MULTIPLE_ATTACK_LENGHT_FRACTION = 0.25f;

    /// <summary>
    /// Set once alpha has been dropped for the owner's invisibility; the flag below records that
    /// the player currently senses the body, so it is drawn half transparent.
    /// </summary>
    protected bool bodyRenderedInvisible;
    protected bool bodySensedAsInvisible;

    protected virtual void Awake()
    {
        // Dictionary.Add throws on a repeated slot id, so bodyParts must list each id once.
        bodyPartsByItemType = new Dictionary<BodyPart.Id, GameObject>(new BodyPart.BodyPartsByItemTypeEnumComparer());
        foreach (BodyPartStruct bodyPart in bodyParts)
        {
            bodyPartsByItemType.Add(bodyPart.bodyPartId, bodyPart.bodyPartGO);
        }
        
        currentScaleFactor = 1;
        originalScale = transform.localScale;

        atackRotationByDirection = new Dictionary<Tile.Direction, Vector3>();
        atackRotationByDirection.Add(Tile.Direction.Top, new Vector3(0,0,0));
        atackRotationByDirection.Add(Tile.Direction.TopRight, new Vector3(0,0,-45));
        atackRotationByDirection.Add(Tile.Direction.Right, new Vector3(0,0,-90));
        atackRotationByDirection.Add(Tile.Direction.BottomRight, new Vector3(0,0,-135));
        atackRotationByDirection.Add(Tile.Direction.Bottom, new Vector3(0,0,-180));
        atackRotationByDirection.Add(Tile.Direction.BottomLeft, new Vector3(0,0,-225));
        atackRotationByDirection.Add(Tile.Direction.Left, new Vector3(0,0,-270));
        atackRotationByDirection.Add(Tile.Direction.TopLeft, new Vector3(0,0,-315));
        atackRotationByDirection.Add(Tile.Direction.Self, new Vector3(0,0,0));

        //rapte pentru fix spawn HP bar 
        //post spawn de fapt ca doaor asa e corect
        GameObject hpBar = Instantiate(GameManager.instance.bodyManager.hpBarPrefab);
        // The new bar is parented here and given the prefab's own local offset, then found again
        // through the children, including inactive ones.
        hpBar.transform.SetParent(gameObject.transform);
        hpBar.transform.localPosition = GameManager.instance.bodyManager.hpBarPrefab.transform.localPosition;
        hitPointBar = GetComponentInChildren<InGameHPBar>(true);
        // end rapte pentru hpbar
        
        hitPointBarContainer = hitPointBar.transform.parent.gameObject;
        // The container is the bar's parent, so the inspector delta and scale move the whole bar
        // group.
        hitPointBarContainer.transform.localPosition += hpBarDelta;
        hitPointBarContainer.transform.localScale *= hpBarScaleChange;

    }

    public virtual void ChangeColor(Color newColor)
    {
        // Only RGB is replaced; the current alpha is kept so an invisibility fade survives a
        // colour change.
        bodyRenderer.color = new Color(newColor.r, newColor.g, newColor.b, bodyRenderer.color.a);
    }

    public void ChangeSize(float newScale, bool stopActions)
    {
        // Coroutines cannot start on an inactive object, so the change is skipped entirely while
        // hidden.
        if (gameObject.activeSelf)
            StartCoroutine(ChangeSizeCoroutine(newScale, stopActions));
    }

    /// <summary>
    /// Adds the summon marker icon under this body, choosing the enemy or friendly sprite;
    /// ApplyAlpha later fades it along with the body. Nothing happens without specialPrefab.
    /// </summary>
    public void SetAsSummon(bool unfriendly)
    {
        if (specialPrefab != null)
        {
            specialIcon = GameObject.Instantiate(specialPrefab, specialPrefab.transform.position, Quaternion.identity, this.transform);
            if(unfriendly)
                specialIcon.GetComponent<SpriteRenderer>().sprite = enemySummonSprite;
            else
                specialIcon.GetComponent<SpriteRenderer>().sprite = friendlySummonSprite;
            // The icon's local offset is taken from the prefab's own position, so the prefab
            // decides where the marker sits.
            specialIcon.transform.localPosition = specialPrefab.transform.position;
        }
    }

    /// <summary>
    /// Grows the body in steps of (newScale - start) / newScale every 0.1 seconds until it reaches
    /// newScale; a target at or below the current factor skips the loop and only restarts
    /// breathing. Example: from 1 to 2 the step is 0.5, giving 1.5 then 2.0, and each step also
    /// multiplies the local y position by 1 + 1.2 * 0.5 = 1.6.
    /// </summary>
    IEnumerator ChangeSizeCoroutine(float newScale, bool stopActions)
    {
        if (breaths)
            breathingEffect.StopBreathing();
        float currentScale = currentScaleFactor;
        float originalScaleFactor = currentScaleFactor;

        // The owner's scheduling is locked for 0.8 seconds only when growth will actually run.
        if (stopActions && currentScale < newScale)
        {
            owner.LockSheduling(0.8f);
        }

        while (currentScale < newScale)
        {
            currentScale += (newScale - originalScaleFactor) / newScale;
            yield return new WaitForSeconds(0.1f);
            currentScaleFactor = currentScale;
            transform.localScale = originalScale * currentScale;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y * (1 + 1.2f * (newScale - originalScaleFactor) / newScale), transform.localPosition.z);
        }
        // The grown position becomes the new rest point for attack lunges.
        originalOwnerLocalPosition = transform.localPosition;
        if (breaths)
            breathingEffect.StartBreathing();
    }

	/// <summary>
	/// Sets the scale factor outright, without animation; the y position is multiplied by scale
	/// relative to its current value, not to an original one.
	/// </summary>
	public void ChangeScale(float scale)
	{
		currentScaleFactor = scale;
		transform.localScale = originalScale * scale;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y * scale, transform.localPosition.z);
		if(breaths)
			breathingEffect.StartBreathing();
	}

    /// <summary>
    /// Destroys every child of the slot, that is all item visuals attached there; slot ids with no
    /// entry are ignored.
    /// </summary>
    public void UnRender(BodyPart bodyPart)
    {
        if(bodyPartsByItemType.ContainsKey(bodyPart.id))
        {
            foreach(Transform bodyTransform in bodyPartsByItemType[bodyPart.id].transform)
            {
                Destroy(bodyTransform.gameObject);
            }
        }
    }

	public void Render(Item item, BodyPart bodyPart)
    {
        // Two-handed weapons are drawn only from the right hand, so both left-hand slots skip
        // them.
        if (item == null || (item is TwoHandedWeapon && (bodyPart.id == BodyPart.Id.LeftHand || bodyPart.id == BodyPart.Id.LeftHandOffset)))
            return;
        if(bodyPartsByItemType.ContainsKey(bodyPart.id))
        {
            //ZZZ stupid hack, but we were having trouble with the sorting order of certain elements specifically on the player.
            Vector3 innner_scale = this.gameObject.transform.localScale;
            // Facing is forced left while the item attaches and the saved scale is restored
            // afterward; only the scale comes back, and facingRight keeps the value FaceLeft set.
            FaceLeft();
            GameObject bodyItem = item.AttachForInGameRender(bodyPartsByItemType[bodyPart.id], bodyPart.bodyPartResourceFolder);

            // Troll shields are nudged 0.1 units along local x after attaching.
            if(bodyItem != null && owner.race.id == Race.Id.Troll && item is Shield)
            {
                bodyItem.transform.localPosition = new Vector3(bodyItem.transform.localPosition.x+0.1f, bodyItem.transform.localPosition.y, bodyItem.transform.localPosition.z);
            }
			// The new item's renderers are sorted before the scale is restored.
			UpdateSortRendering();
            this.gameObject.transform.localScale = innner_scale;
        }
    }

    /// <summary>
    /// Rebuilds every slot from the equipment: each slot is cleared first, so an empty slot ends up
    /// bare, then the equipped item is drawn, except a two-handed weapon in the left hand.
    /// </summary>
    public void UpdateBodyRender(CurrentlyEquiped currentlyEquiped)
    {
        foreach (BodyPart.Id key in bodyPartsByItemType.Keys)
        {
            BodyPart bodyPart = BodyPart.ById(key);
            Item equipedItem = currentlyEquiped.GetEquiped(bodyPart);

            UnRender(bodyPart);

            if (equipedItem != null)
            {
                if(!(equipedItem is TwoHandedWeapon && key == BodyPart.Id.LeftHand))
                    Render(equipedItem, bodyPart);
            }
        }
    }

	public virtual void FaceRight()
    {
        // A positive x scale draws the sprite unmirrored, and FaceLeft negates x to mirror it.
        // Both keep currentScaleFactor; for example, factor 1.1 with original scale 1 gives x =
        // -1.1 when facing left.
        gameObject.transform.localScale = originalScale * currentScaleFactor;
        facingRight = true;
    }
    public bool FacesRight()
    {
        return facingRight;
    }

    public virtual void FaceLeft()
    {
        gameObject.transform.localScale = new Vector3(-originalScale.x, originalScale.y, originalScale.z) * currentScaleFactor;
        facingRight = false;
    }

	/// <summary>
	/// Shows the body and sorts it against the owner's current tile.
	/// </summary>
	public virtual void Render()
    {
        gameObject.SetActive(true);
        UpdateSortRendering();
    }

    /// <summary>
    /// Hides the body after calling UnlockShedulling repeatedly until it returns false, which
    /// covers locks left by lunges that cannot finish once the body is inactive and Update stops.
    /// </summary>
    public void UnRender()
    {
        while (GameManager.instance.entityScheduler.UnlockShedulling(owner.GetUniqueId())) ;
        gameObject.SetActive(false);
    }

	/// <summary>
	/// Sorts the body, and with hasSubParts each direct child of bodyRenderer, by the owner's tile
	/// position at one above entity priority. Any exception, such as a missing owner or tile, is
	/// logged with context instead of propagated, since this runs every frame from Update.
	/// </summary>
	public virtual void UpdateSortRendering()
    {
        try
        {
            if (gameObject != null && gameObject.activeSelf)
            {
                SortingLayersHelper.UpdateSortingLayers(this.bodyRenderer.gameObject, this.owner.tile.transform.position, SortingLayersHelper.ENTITY_PRIORITY + 1);

                if (hasSubParts)
                {
                    foreach (Transform part in bodyRenderer.transform)
                    {
                        SortingLayersHelper.UpdateSortingLayers(part.gameObject, this.owner.tile.transform.position, SortingLayersHelper.ENTITY_PRIORITY + 1);
                    }
                }
            }
        }
        catch(System.Exception e)
        {
            Debug.LogError("Error while sorting layers. Body renderer was: " + bodyRenderer + ", owner was: " + owner + ((owner != null) ? ". Tile was: " + owner.tile + ", entity name: " + owner.entityName : string.Empty ) + ". Stack:\n\n" + e);
        }
    }

	public void UpdateHPBar(int hitPoints, int maxHitPoints)
    {
        hitPointBar.UpdateBarValue(hitPoints, maxHitPoints);
    }

    /// <summary>
    /// Always returns a value between MAX_ATTACK_RENDER_LENGHT_MOD and MIN_ATTACK_RENDER_LENGHT_MOD.
    /// </summary>
    private static float attackRenderLenght
    {
        // Lazily loads the saved speed and clamps it to [0.01, 0.2]; a stored 0.5 becomes 0.2. A
        // value set through the setter is returned as given, and the clamp applies only on a
        // reload while the field is zero.
        get
        {
            if (_attackRenderLenght == 0)
            {
                _attackRenderLenght = PlayerPrefs.GetFloat(PlayerSettingsPrefsConstants.MELEE_ANIMATION_SPEED_KEY, PlayerSettingsPrefsConstants.MELEE_ANIMATION_SPEED_DEFAULT);

                if (_attackRenderLenght < MIN_ATTACK_RENDER_LENGHT_MOD)
                {
                    _attackRenderLenght = MIN_ATTACK_RENDER_LENGHT_MOD;
                }
                else if (_attackRenderLenght > MAX_ATTACK_RENDER_LENGHT_MOD)
                {
                    _attackRenderLenght = MAX_ATTACK_RENDER_LENGHT_MOD;
                }
            }

            return _attackRenderLenght;
        }

        set { _attackRenderLenght = value; }
    }
    
    /// <summary>
    /// Records the rest position after Awake's setup, then reloads the shared speed with the same
    /// clamp as the getter, on every renderer start.
    /// </summary>
    private void Start()
    {
        originalOwnerLocalPosition = transform.localPosition;

        attackRenderLenght = PlayerPrefs.GetFloat(PlayerSettingsPrefsConstants.MELEE_ANIMATION_SPEED_KEY, PlayerSettingsPrefsConstants.MELEE_ANIMATION_SPEED_DEFAULT);

        if (attackRenderLenght < MIN_ATTACK_RENDER_LENGHT_MOD)
        {
            attackRenderLenght = MIN_ATTACK_RENDER_LENGHT_MOD;
        }
        else if (attackRenderLenght > MAX_ATTACK_RENDER_LENGHT_MOD)
        {
            attackRenderLenght = MAX_ATTACK_RENDER_LENGHT_MOD;
        }
    }

    /// <summary>
    /// Changes melee animation speed, _modifies_ it by the value given.
    /// The value given should be between MIN_ATTACK_RENDER_LENGHT and MAX_ATTACK_RENDER_LENGHT.
    /// This function also saves the changed speed modification to PlayerPrefs.
    /// </summary>
    public static void ChangeMeleeAnimationSpeed(float newAttackRenderLenght)
    {
        attackRenderLenght = newAttackRenderLenght;
        PlayerPrefs.SetFloat(PlayerSettingsPrefsConstants.MELEE_ANIMATION_SPEED_KEY, newAttackRenderLenght);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns the value of _attackRenderLenght, our global melee animation speed
    /// modification value.
    /// </summary>
    public static float GetMeleeAnimationSpeed()
    {
        return attackRenderLenght;
    }

	/// <summary>
	/// Plays the queued lunges, then refreshes invisibility (outside editor mode) and sorting every
	/// frame.
	/// </summary>
	protected virtual void Update()
    {
        if(numAttackAnimations > 0)
        {
            float distanceToAttackTarget = (transform.position - attackTargetPosition).magnitude;
            // The per-frame step scales inversely with the speed setting. With attackRenderLenght
            // 0.1 and a 0.016 s frame, dist_speed is 0.016 * 0.04 / 0.1 = 0.0064, so the body
            // moves about 0.14 units forward (x22) or 0.05 back (x8) per frame.
            float dist_speed = Time.deltaTime * (MIN_DISTANCE_TO_TARGET / attackRenderLenght);
            // Moves forward until within MIN_DISTANCE_TO_TARGET; after that the else branch
            // handles the return, and forwardAnimation stays false until home.
            if(forwardAnimation && distanceToAttackTarget > MIN_DISTANCE_TO_TARGET)
            {
                transform.position = Vector3.MoveTowards(transform.position,attackTargetPosition,dist_speed * 22f);
            }
            else
            {
                forwardAnimation = false;
                Vector3 returnTargetPosition = owner.transform.position + originalOwnerLocalPosition;
                transform.position = Vector3.MoveTowards(transform.position,returnTargetPosition, dist_speed * 8f);
                // Within 0.09 units the body snaps home, one lunge is counted done and one
                // scheduler lock is released. Any queued lunge then starts forward again toward
                // the most recently set attackTargetPosition.
                if((transform.position - returnTargetPosition).magnitude < 0.09f)
                {
                    forwardAnimation = true;
                    numAttackAnimations--;
                    transform.position = returnTargetPosition;
                    GameManager.instance.entityScheduler.UnlockShedulling(owner.GetUniqueId());
                }
            }
        }

        if (!GameManager.instance.inEditorMode)
            UpdateInvisivilityState();
        
        UpdateSortRendering();
    }

    /// <summary>
    /// Changes alpha only when the two flags change, not every frame: invisible and unsensed gives
    /// 0, invisible but sensed by the player gives 0.5, and visible gives 1. Becoming invisible
    /// resets the sensed flag, so the sensing check below can switch to 0.5 in the same call.
    /// </summary>
    protected virtual void UpdateInvisivilityState()
    {
        if (owner.IsInvisible() && !bodyRenderedInvisible)
        {
            ApplyAlpha(0);
            bodyRenderedInvisible = true;
            bodySensedAsInvisible = false;
            // The effect object is switched off with the body and back on when it reappears.
            if (fxGameObject != null)
                fxGameObject.SetActive(false);
        }
        else if (!owner.IsInvisible() && bodyRenderedInvisible)
        {
            ApplyAlpha(1.0f);
            bodyRenderedInvisible = false;
            bodySensedAsInvisible = false;
            if (fxGameObject != null)
                fxGameObject.SetActive(true);
        }

        if (bodyRenderedInvisible)
        {
            if (!bodySensedAsInvisible && GameManager.instance.player.SensedEntity(owner))
            {
                ApplyAlpha(0.5f);
                bodySensedAsInvisible = true;
            }
            else if (bodySensedAsInvisible && !GameManager.instance.player.SensedEntity(owner))
            {
                ApplyAlpha(0);
                bodySensedAsInvisible = false;
            }
        }
        CheckChampionAuraRender();
    }

    /// <summary>
    /// The champion aura follows the body. It is hidden only when the owner is invisible and not
    /// sensed, and shown otherwise; non-champions and owners without an aura are left untouched.
    /// </summary>
    protected virtual void CheckChampionAuraRender()
    {
        if (owner.championAura != null && owner is NPC && (owner as NPC).IsChampion())
        {
            if (owner.IsInvisible() && !bodySensedAsInvisible)
            {
                owner.championAura.SetActive(false);
            }
            else
            {
                owner.championAura.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets alpha, keeping RGB, on the body, the three HP bar renderers, the special icon and each
    /// body-part slot with its direct children; deeper descendants of an attached item keep their
    /// alpha.
    /// </summary>
    protected virtual void ApplyAlpha(float alphaValue)
    {
        bodyRenderer.color = new Color(bodyRenderer.color.r, bodyRenderer.color.g, bodyRenderer.color.b, alphaValue);
        hitPointBar.frame.color = new Color(hitPointBar.frame.color.r, hitPointBar.frame.color.g, hitPointBar.frame.color.b, alphaValue);
        hitPointBar.redBackground.color = new Color(hitPointBar.redBackground.color.r, hitPointBar.redBackground.color.g, hitPointBar.redBackground.color.b, alphaValue);
        hitPointBar.barRenderer.color = new Color(hitPointBar.barRenderer.color.r, hitPointBar.barRenderer.color.g, hitPointBar.barRenderer.color.b, alphaValue);
        if (specialIcon != null)
        {
            SpriteRenderer renderer = specialIcon.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, alphaValue);
            }
        }
        foreach (BodyPartStruct bodyPart in bodyParts)
        {
            SpriteRenderer renderer = bodyPart.bodyPartGO.GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, alphaValue);
            }

            foreach (Transform child in bodyPart.bodyPartGO.transform)
            {
                SpriteRenderer childRenderer = child.gameObject.GetComponent<SpriteRenderer>();
                if (childRenderer != null)
                {
                    childRenderer.color = new Color(childRenderer.color.r, childRenderer.color.g, childRenderer.color.b, alphaValue);
                }
            }
        }
    }

	/// <summary>
	/// Queues one lunge toward the target and locks the owner's scheduler entry if it is not
	/// already locked; Update releases one lock per finished lunge. Does nothing while inactive,
	/// since Update would not run to finish the lunge.
	/// </summary>
	public void DoAttackBodyMovement(Entity attackTarget)
    {
        if(gameObject.activeSelf)
        {
            numAttackAnimations ++;
            attackTargetPosition = attackTarget.transform.position + attackTarget.bodyHandler.originalOwnerLocalPosition;
            Vector3 ownerCenter = this.owner.transform.position + this.owner.bodyHandler.originalOwnerLocalPosition;
            // The vector points from this entity to the target, and 40% of it is taken off the
            // target point below. For example, owner (0,0) and target (1,0) give a lunge point of
            // (0.6,0).
            Vector3 directionFromOwnerToAttacker = (attackTargetPosition - ownerCenter);
            //we move the attacked so that he is not completely visible on the attackers sprite
            attackTargetPosition = attackTargetPosition - directionFromOwnerToAttacker * 0.4f;
            if(!GameManager.instance.entityScheduler.IsLocked(owner.GetUniqueId()))
            {
                GameManager.instance.entityScheduler.LockShedulling(owner.GetUniqueId());
            }
        }
    }

    /// <summary>
    /// Even attack numbers use the right animator and odd ones the left, so successive swings
    /// alternate. Each attack is delayed by attackRenderLenght * attackNumber * 0.25; speed 0.1 and
    /// attack 2 give 0.05 s, and attack 0 starts at once. A right animator is required even for odd
    /// attacks.
    /// </summary>
    public void AnimateAttack(Entity attackTarget, bool wasCriticalMeleeHit, int attackNumber, WeaponType.DamageType damageType, bool is2H)
    {
        if (gameObject.activeSelf && rightAttackAnimator != null)
        {
            Tile.Direction attackDirection = Tile.GetDirection(owner.tile, attackTarget.tile);
            bool attackRegularMove = attackNumber % 2 == 0;
            StartCoroutine(AnimateAttackCoroutine(attackRegularMove, attackDirection, wasCriticalMeleeHit, attackRenderLenght * attackNumber * MULTIPLE_ATTACK_LENGHT_FRACTION, damageType, is2H));
        }
    }

	/// <summary>
	/// Re-checks this object after the wait because it may have been destroyed or hidden meanwhile.
	/// The container is rotated toward the direction and the animator parameters are set before the
	/// Animate trigger fires.
	/// </summary>
	public IEnumerator AnimateAttackCoroutine(bool isRegularMove, Tile.Direction direction, bool wasCriticalMeleeHit, float delayTime, WeaponType.DamageType damageType, bool is2H)
    {
        yield return new WaitForSeconds(delayTime);
        if (this != null && this.gameObject.activeSelf)
        {
            Animator animator;
            if (isRegularMove)
            {
                animator = rightAttackAnimator;
            }
            else
            {
                animator = leftAttackAnimator;

            }
            if (animator != null)
            {
                attackAnimatorContainer.transform.localEulerAngles = atackRotationByDirection[direction];
                animator.SetBool("Crit", wasCriticalMeleeHit);
                animator.SetBool("Thrust", IsThrust(damageType));
                animator.SetBool("Claw", IsClaw(owner));
                animator.SetBool("2H", is2H);
                animator.SetTrigger("Animate");
            }
        }
    }

    /// <summary>
    /// Enlarges the body to 1.1 and adds the champion icon at double size; the aura is switched on
    /// only when specialPrefab exists.
    /// </summary>
    public void SetAsChampion()
    {
        ChangeScale(1.1f);
        if (specialPrefab != null)
        {
            specialIcon = GameObject.Instantiate(specialPrefab, specialPrefab.transform.position, Quaternion.identity, this.transform);
            specialIcon.GetComponent<SpriteRenderer>().sprite = championSprite;
            specialIcon.transform.localPosition = specialPrefab.transform.position;
            specialIcon.transform.transform.localScale *= 2f;
            if (owner.championAura != null)
            {
                owner.championAura.SetActive(true);
            }
        }
    }

    private bool IsThrust(WeaponType.DamageType damageType)
    {
        if (damageType == WeaponType.DamageType.PIERCING)
            return true;
        return false;
    }
    /// <summary>
    /// Claw animations are chosen by the owner's InAspect temporal modifier, not by the weapon.
    /// </summary>
    private bool IsClaw(Entity owner)
    {
        if (owner.HasTemporalModifier(TemporalModifierType.InAspect))
            return true;
        return false;
    }

    /// <summary>
    /// Releases scheduler locks for the owner the same way UnRender does, repeating until
    /// UnlockShedulling returns false.
    /// </summary>
    void OnDestroy()
    {
        while (GameManager.instance.entityScheduler.UnlockShedulling(owner.GetUniqueId()));
    }

    /// <summary>
    /// Restores only the facing; subclasses cast the json to their own type to read more.
    /// </summary>
    public virtual void FillFromJson(JsonBodyRender json)
    {
        if (json.facingRight)
        {
            FaceRight();
        }
        else
        {
            FaceLeft();
        }
    }

    public virtual JsonBodyRender GetJson()
    {
        JsonBodyRender json = new JsonBodyRender(this);
        return json;
    }

    /// <summary>
    /// Saved snapshot of the renderer; a null renderer leaves facingRight false.
    /// </summary>
    public class JsonBodyRender
    {
        public bool facingRight;

        public JsonBodyRender(BaseBodyRenderer br)
        {
            if (br != null)
            {
                facingRight = br.facingRight;
            }
        }
    }

    /// <summary>
    /// Visibility here follows the owner's invisibility alone; being sensed does not count.
    /// </summary>
    public virtual bool IsVisible()
    {
        return !owner.IsInvisible();
    }
}

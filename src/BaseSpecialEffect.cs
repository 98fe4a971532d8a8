/*
 * Base for in-game visual effects. PlayEffect starts the Animation, the sub-object and a randomly
 * chosen sound, then schedules the object's destruction after the longest of these. Each frame the
 * effect shows its renderers when the tile under it is visible, or always when
 * showAlsoIfNotVisible is set, and otherwise hides them after a short delay. A callback passed to
 * PlayEffect is stored and run with the game object when it is destroyed. Subclasses reuse Show,
 * Hide, DestroyFX and the volume fade, and may override FXDuration.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseSpecialEffect : MonoBehaviour, ISpecialEffect {
    public Animation effect;
    public Animator animator;
    public AudioSource soundSource;
    public GameObject subEffect;
    public AudioClip[] audioClips;
    public float graphicalSpeed;
    /// <summary>
    /// Minimum lifetime in seconds; PlayEffect and FXDuration use it as the floor for the effect's
    /// duration.
    /// </summary>
    public float maxTTL = 1f;
    public bool randomizeSoundPlay;
    /// <summary>
    /// Delay in seconds before Hide actually disables the renderers.
    /// </summary>
    protected float afterHitHideTime = 0.2f;
    public Renderer[] renderers;
    public bool doNotDestroy;
    public bool showAlsoIfNotVisible;

    public enum Id {
        DEMORALIZING_SHOUT_FX_I, DEMORALIZING_SHOUT_FX_II, DEMORALIZING_SHOUT_FX_III, COLOSSAL_STRIKE_FX, WOODEN_ARROW, POISON_FX,
        SYPHONING_BOLT, FIRST_CHARGE, PANTHER_HUNTING_CHARGE, SKELETON_WARRIOR_CAMOUFLAGE, WHIRLWIND_ATTACK, NONE, NATURE_REGENERATION_SPELL,
        NATURE_SHAPE_SHIFT, NATURE_TWISTER, SUMMON_MONSTER, THARANTUM_SUN_BOLT, ASSESIN_ENERGY_BOOST, STEEL_ARROW, MITHRIL_ARROW, MOONCRYSTAL_ARROW,
        SHADOWSTEEL_ARROW, TELEPORTATION, DETECT_TRAPS_ENCHANTMENT, PRELUDE_SOUL, FAR_TELEPORT_APPEAR, FAR_TELEPORT_DISAPPEAR, LEAP_ATTACK,
        LOCKING_SPELL, CREATE_FOOD_SPELL, MAGIC_MISIL_PROJECTIL, MAGIC_MISIL_HIT, LIGHTNING_SHOCK_I, FIRE_FLARE, ON_FIRE, STONE_SLING_SHOT, STEEL_SLING_SHOT,
        MITHRIL_SLING_SHOT, MOONCRYSTAL_SLING_SHOT, SHADOWSTEEL_SLING_SHOT, WATER_SHIELD_FX, WATER_SPLASH_FX, CHARGED_HIT, RETARGET, SHADOW_SCREAM_RAD6,
        SHADOW_STRIKE, EXPLOSIVE_SHOT, SHOCKING_SHOT, FLARE_SHOT, CREATE_AMMO, PREPARED_SHOT, DIVINE_AEGIS_FX, DIVINE_AEGIS_HIT_FX, WOODEN_BOLT,
        STEEL_BOLT, MITHRIL_BOLT, SHADOWSTEEL_BOLT, GUN_SHOT, ARCANE_EXPLOTION, PHANTOM_PRESENCE, FROST_NOVA, FROZEN_FX, FROST_BOLT, CREATE_DOOR_SPELL,
        CLEAR_PATH_SPELL, FIRE_BALL_SPELL, FIRE_EXPLOTION_SPHERE, LIGHTNING_BOLT, LIGHTNING_HIT, FALLING_BOULDER_CHARGE, SHATTERING_BOLT, SHATTERING,
        SUMMON_WATER_ELEMENTAL, SUMMON_EARTH_ELEMENTAL, SUMMON_AIR_ELEMENTAL, SUMMON_FIRE_ELEMENTAL, DIVINE_BOLT, TURN_UNDEAD, SUMMON_UNDEAD, BREW_MANA_POTION,
        ARCANE_SURGE, QUICKEN_SPELL, SIPHON_MANA, DEFAULT_STAFF_PROYECTILE, MANA_BURN, START_STEALTH, ASSASSINS_SPRINT, ASSASSINS_SPRINT_ULTIMATE, THROWN_KNIVE, CONFUSE,
        OBSERVE_VICTIM, RAPID_CUTS, FUNGAL_SPORE_GROWTH, ACID_BOLT, ACID_IMPACT, RESURRECT, SHADOW_NET_THROW, SHADOW_RAY, MAGIC_DEFLECTION_SHIELD_FX, PHYSICAL_DEFLECTION_SHIELD_FX,
        FORGE_SUCCESSFULL, SHADOW_PULL, SHADOW_BLOB_SCREAM, YAGXOR_THE_DEVOURER_GLUTTONY, STRIKE_AND_FLY_BY, INCREASE_ATTRIBUTE, DESTROY_BARREL, DESTROY_WOODEN_BOX, OPEN_CHEST, BLINK_AWAY, WORM_SPAWN, VAMPIRE_BITE, RECOVER_HP, RECOVER_MANA,
        SPAWN_SPIDERLINGS, LOCKED_DWARF_DECISION, SHADOW_CONSTRUCT_FLOOR_POUNDING, SHADOW_CONSTRUCT_HIT_AROUND, SHADOW_CONSTRUCT_HIT_AROUND_TARGET_FX, BEAR_ASPECT, HUMANOID_ASPECT, DRAKE_ASPECT,
        TIGER_ASPECT, EAGLE_ASPECT, SCORPION_ASPECT, TIGER_CHARGE, DRAKE_TAIL_SWIPE, PARALIZING_TOXIN, VINE_PULL_TO, VINE_PULL_FROM, DISARM, WIND_SHIELD_FX, DESTROY_OBJECTS_AROUND, DIRTY_SHOT_FX,
        DIRTY_SHOT_PERPETUAL_FX, CORROSIVE_SKIN_AOE, GHOUL_HUNGER, PYLON_OF_RESISTANCE_DESTRUCTION, INTERDIMENTIONAL_TEAR, MUMMY_CURSE, SUMMON_VINE, BARK_SKIN, HEZROU_STENCH, FLAMING_BOLT, SMALL_EXPLOTION,
        PYLON_OF_RESISTANCE_RAY, PYLON_OF_MANA_REGENERATION_RAY, PYLON_OF_MANA_REGENERATION_DESTRUCTION, PYLON_OF_HEALTH_REGENERATION_RAY, PYLON_OF_HEALTH_REGENERATION_DESTRUCTION, PYLON_OF_BEAMING_RAY, PYLON_OF_BEAMING_DESTRUCTION,
        PYLON_OF_BEAMING_BALL, PYLON_OF_BEAMING_DAMAGING_BEAM, OPEN_THE_SHADOW_GATE_BEAM, OPEN_THE_SHADOW_GATE_BEAM_END, TOSS_TARGET_FX, GROMS_CHARGE, PLAYER_RIP, SHADOW_ABOMINATION_SCREAM, SHADOW_PILLAR_HIT,
        ABOMINATION_SHADOW_PILLAR_CAST, ABOMINATION_TOP_LEFT_EYE_RAY, ABOMINATION_LOW_LEFT_EYE_RAY, ABOMINATION_TOP_RIGHT_EYE_RAY, ABOMINATION_LEFT_EYE_RAY, ABOMINATION_LOW_RIGHT_EYE_RAY, SHADOW_MASS_HEALING_WAVE, SHADOW_MASS_HP_EFFECT,
        POISON_EXPLOTION_RADIUS_1, CRITICAL_HIT, JUMP_OVER, FIRST_AID, INTIMIDATE, FOCUS, SIDE_STEP_MOVES_FX, FIRE_SOUL_PROC, SPEAR_OF_NUDA_FROM, SPEAR_OF_NUDA_TO, INFINITY_SWORD_COOLDOWN_RESET, PHASE_DAGGER_OF_KGNARZUL_CRIPPLE_FX, ANCIENT_STAFF_OF_QTAK_ULTIMATE_POWER, VAMPIRIC_BROAD_SWORD_TARGET, VAMPIRIC_BROAD_SWORD_SELF,
        ELUAS_GIFT, ELUAS_GIFT_ON_TICK, TRIGERS_AXE_ON_SELF, TRIGERS_AXE_ON_TARGET, LIGHNING_HIT, ANGER_OF_THE_WINDFURY_LORD, SUMMON_MAL_ROK_METEOR, ANDOR_DRAKONS_MUTATION, BONE_CRUSHER, MARKED_FOR_DEATH, SHIFTING_SANDS_SECOND_WIND,
        SNUHTK_CHAOTIC_SLING_PROC, WALKERS_OF_FORTUNE, BACKSCATTERING_HEAT_SHIELD_ON_SELF, BACKSCATTERING_HEAT_SHIELD_ON_TARGET, SPINNING_DIAMANTINE_BUCKLER_GO, SPINNING_DIAMANTINE_BUCKLER_COME, LAST_STAND_HEAL, LAST_STAND_FX,
        ALTAR_CREATE_LEGENDARY_FX, ALTAR_CREATE_RUNE_FX, COMMAND_BEAST, ARCANE_ENHANCEMENT, MIRACLE_POTION, MAGICAL_RESISTANCE_POTION, SOUL_ESSENCE_POTION, SHIELD_SPIKES, PIERCING_SHOT, PLACE_LEG_HOLD_TRAP,
        LEG_HOLD_FX, BARK, AOE_CONFUSE, INGAME_HINT

    }
    public Id id;

    /// <summary>
    /// Set by PlayEffect and called from OnDestroy; null when PlayEffect was never called or got no
    /// callback.
    /// </summary>
    private Action<GameObject> onDestroyAction;

    // Use this for initialization
    void Start () {
        
    }

    /// <summary>
    /// Null entries in renderers are skipped rather than dereferenced.
    /// </summary>
    protected void Show() {
        Renderer[] renderers = this.renderers;
        foreach (Renderer each in renderers) {
            if (each != null) {
                each.enabled = true;
            }
        }

    }

    protected void Hide()
    {
        // StartCoroutine cannot run on an inactive or disabled behaviour, so hiding is skipped
        // then and the renderers keep their current state.
        if (isActiveAndEnabled)
        {
            StartCoroutine(HideSubrutine(afterHitHideTime));
        }
    }

    protected IEnumerator HideSubrutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        HideInmediate();
    }

    /// <summary>
    /// Disables the renderers at once, without the afterHitHideTime delay.
    /// </summary>
    public void HideInmediate()
    {
        Renderer[] renderers = this.renderers;
        foreach (Renderer each in renderers)
        {
            if (each != null)
            {
                each.enabled = false;
            }
        }
    }

    protected void ReduceVolumeOverTime(float time)
    {
        StartCoroutine(ReduceVolumeOverTimeCoRoutine(time));
    }

    protected IEnumerator ReduceVolumeOverTimeCoRoutine(float time)
    {
        // Step size is fixed from the starting volume, so the fade takes about ten steps: volume
        // 0.8 over 2 s drops by 0.08 every 0.2 s. If the volume is already 0 the loop does not
        // run.
        float fxVolumeDec = this.soundSource.volume / 10f;
        float intervalSize = time / 10f;
        // The null check ends the fade if the audio source is destroyed partway through.
        while (this.soundSource != null && this.soundSource.volume > 0)
        {
            this.soundSource.volume -= fxVolumeDec;
            yield return new WaitForSeconds(intervalSize);
        }

    }

    /// <summary>
    /// Detaching from the parent keeps this effect from being destroyed along with it; it then
    /// removes itself five seconds later.
    /// </summary>
    public void OnParentAboutToBeDestroyed() {
        Debug.Log("My parent was about to be destroyed, so I moved out.");
        transform.parent = null;
        Destroy(this.gameObject, 5f);
    }    

	// Update is called once per frame
	void Update () {
        // Visibility follows the tile under the effect's world position; with no tile there the
        // effect is hidden even when showAlsoIfNotVisible is set.
        Tile fx_tile = Tile.GetFromWorldPoint(this.transform.position);
        

        if (fx_tile != null && (fx_tile.IsVisible() || this.showAlsoIfNotVisible) ) {
            Show();
        } else {
            // Runs every frame the effect is not visible, with each call starting its own delayed
            // hide.
            Hide();
        }
		
	}

    public void PlayEffect(bool ignoreSound) {
        this.PlayEffect(null, ignoreSound);
    }

    /// <summary>
    /// Duration starts at maxTTL and grows to the Animation clip length if that is longer. With an
    /// Animator assigned, the Animation is not played here, but its clip still counts toward the
    /// duration.
    /// </summary>
    public void PlayEffect(Action<GameObject> onDestroyAction, bool ignoreSound) {
        this.onDestroyAction = onDestroyAction;
        
        float duration = this.maxTTL;
        if (this.effect != null) {
            if (this.animator != null) {
                duration = Mathf.Max(this.effect.clip.length, duration);
            } else {
                this.effect.Play();
                duration = Mathf.Max(this.effect.clip.length, duration);
            }
        }

        if (this.subEffect != null) {
            this.subEffect.SetActive(true);
        }

        float soundDuration = 0f;
        if (!ignoreSound)
        {
            // Sound plays only when clips exist and the audio source is present and active;
            // ignoreSound skips it entirely.
            if (this.audioClips != null && this.audioClips.Length != 0 && this.soundSource != null && this.soundSource.isActiveAndEnabled)
            {
                // Random.Range with integer bounds excludes the upper bound, so any index in the
                // array may be picked.
                AudioClip randomSelectedAudio = this.audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
                if (randomSelectedAudio != null)
                {
                    this.soundSource.clip = randomSelectedAudio;
                    if (randomizeSoundPlay)
                    {
                        // Adds a random start delay of 0.05 to 0.2 s; this delay is not counted in
                        // soundDuration.
                        this.soundSource.PlayDelayed(UnityEngine.Random.Range(0.05f, 0.2f));
                    }
                    else
                    {
                        this.soundSource.Play();
                    }
                    soundDuration = this.soundSource.clip.length;
                }
                else
                {
                    Debug.LogError("Audio clip for effect " + this.id + " was not asigned to prefab.");
                }
            }
        }

        if (!this.doNotDestroy)
        {
            // Example: maxTTL 1, a 1.5 s clip and a 2.3 s sound give destruction after 2.31 s. The
            // extra 0.01 s keeps the time above zero, so DestroyFX takes the delayed branch even
            // when both durations are 0.
            DestroyFX(Mathf.Max(duration, soundDuration) + 0.01f);
        }
    }

    /// <summary>
    /// Zero or negative time destroys the object at the end of the frame instead of scheduling it.
    /// </summary>
    protected void DestroyFX(float time) {
        if (time > 0f) {
            Destroy(this.gameObject, time);
        } else {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The callback receives this effect's game object; Hide then runs only if the behaviour is
    /// still active and enabled.
    /// </summary>
    private void OnDestroy() {
        if (onDestroyAction != null) {
            onDestroyAction(this.gameObject);
        }
        Hide();
    }

    public Id GetId() {
        return id;
    }

    /// <summary>
    /// Returns the same value PlayEffect uses for the animation part: the longer of the Animation
    /// clip and maxTTL. Sound length is not included.
    /// </summary>
    public virtual float FXDuration() {
        return Mathf.Max(this.effect != null ? this.effect.clip.length : 0, this.maxTTL);
    }

    /// <summary>
    /// Destroys only when asked to and when the object is active in its own right, so an inactive
    /// effect is left in place.
    /// </summary>
    public void DestroyFX(bool destroy) {
        if (destroy && gameObject != null && gameObject.activeSelf) {
            Destroy(gameObject);
        }
    }
}

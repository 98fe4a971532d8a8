/*
 * Defines each creature race as a static instance built by chaining protected setters onto the
 * constructor, which registers the instance in a lookup by Id. Races marked playable are also put
 * in a set and have their got-hit sounds loaded from Resources for each gender right then, so all
 * of this runs when the class is first used. Each race carries stat additions, a metabolism,
 * optional racial talents, a multiplier for each incoming damage type, a door-opening flag, and
 * the ranges from which a new character's age, height and weight are drawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Race {
	/// <summary>
	/// Values are explicit and 22 is unused; the constructor adds each Id to byId, so one value can
	/// back at most one Race instance.
	/// </summary>
	public enum Id {
		Human = 1, Dwarf = 2, Troll = 3, Naga = 4,
		Otwok = 5, Elf = 6, Vinscian = 7, Animal = 8,
		Undead = 9, Insect = 10, Mutation = 11, VinscianNPC = 12,
		OtwokNPC = 13, GnomeNPC = 14, Elemental = 15, Shadow = 16,
		TrollNPC = 17, Dragon = 18, Harpy = 19, Object = 20,
		Insectoid = 21, Plant = 23, Elven = 24, Centaur = 25,
		Minotaour = 26, Demon = 27, Orc = 28, Pillar = 29,
		FishMan = 30
	}

	/// <summary>
	/// SetPlayable appends the Id name and the gender id to this prefix to form each Resources
	/// folder.
	/// </summary>
	private static readonly string BASE_HIT_SOUND_LOACTIONS = "Characters/Sounds/WasHit/";

	/// <summary>
	/// Seven races are playable, and each of their chains calls SetPlayable first; the last three
	/// arrays give the minimum and maximum starting age, height and weight.
	/// </summary>
	public static readonly Race Human = new Race(Race.Id.Human, "Human", Attributes.PoolAttributes(2, 2, 2, 2, 2, 2, 1)).SetPlayable().
	    WithSpecificMetabolism(Metabolism.HumanMetabolism).
	    WithRacialAbilities(new Talent[] { TalentRepository.HumanSpirit }).
        WithSpecificAgeHeightAndWeight(new int[] { 17, 25 }, new float[] { 1.55f, 1.95f }, new int[] { 120, 140 });
	public static readonly Race Dwarf = new Race(Race.Id.Dwarf, "Dwarf", Attributes.PoolAttributes(3, 3, 0, 0, 0, 0, 1)).SetPlayable().
	    WithSpecificMetabolism(Metabolism.HumanMetabolism).
	    WithRacialAbilities(new Talent[] { TalentRepository.DwarfSturdiness }).
        WithSpecificAgeHeightAndWeight(new int[] { 30, 55 }, new float[] { 1.0f, 1.4f }, new int[] { 110, 130 });
	public static readonly Race Troll = new Race(Race.Id.Troll, "Troll", Attributes.PoolAttributes(7, 7, 0, -2, 0, -2, 1)).SetPlayable().
	    WithSpecificMetabolism(Metabolism.HumanMetabolism).
	    WithRacialAbilities(new Talent[] { TalentRepository.TrollRegeneration, TalentRepository.TrollMetabolism, TalentRepository.TrollSize })
        .WithSpecificAgeHeightAndWeight(new int[] { 7, 12 }, new float[] { 2.0f, 2.5f }, new int[] { 160, 240 });
	public static readonly Race Naga = new Race(Race.Id.Naga, "Naga", Attributes.PoolAttributes(3, 0, 3, 0, 0, 3, 1)).SetPlayable().
	    WithSpecificMetabolism(Metabolism.HumanMetabolism).
	    WithRacialAbilities(new Talent[] { TalentRepository.NagasMagicalCunning, TalentRepository.NagasPhysicalCunning, TalentRepository.NagasColdVulnerability })
        .WithSpecificAgeHeightAndWeight(new int[] { 45, 80 }, new float[] { 1.45f, 1.8f }, new int[] { 125, 150 });
	public static readonly Race Otwok = new Race(Race.Id.Otwok, "Otwok", Attributes.PoolAttributes(0, 4, 0, 4, 4, 0, 1)).SetPlayable()
	    .WithSpecificMetabolism(Metabolism.OtwokMetabolism)
	    .WithRacialAbilities(new Talent[] { TalentRepository.OtwokPhotosynthesis, TalentRepository.OtwokPoisonImmunity, TalentRepository.OtwokFireVulnerability, TalentRepository.OtwokWoodenBody })
	    .WithSpecificDamageTypeResistance(WeaponType.DamageType.PIERCING, 0.5f)
        .WithSpecificAgeHeightAndWeight(new int[] { 300, 600 }, new float[] { 1.7f, 2.1f }, new int[] { 140, 180 });
	public static readonly Race Elf = new Race(Race.Id.Elf, "Elf", Attributes.PoolAttributes(0, -2, 3, 3, 3, 0, 1)).SetPlayable()
	    .WithSpecificMetabolism(Metabolism.HumanMetabolism)
	    .WithRacialAbilities(new Talent[] { TalentRepository.ElvesSight, TalentRepository.ElvesAstralConnection, TalentRepository.ElvesConstitution })
        .WithSpecificAgeHeightAndWeight(new int[] { 120, 200 }, new float[] { 1.6f, 2.0f }, new int[] { 115, 135 });
	public static readonly Race Vinscian = new Race(Race.Id.Vinscian, "Vinscian", Attributes.PoolAttributes(0, 0, 4, 2, 2, 4, 1)).SetPlayable()
	    .WithSpecificMetabolism(Metabolism.HumanMetabolism)
        .WithRacialAbilities(new Talent[] { TalentRepository.VinscianSpeed })
        .WithSpecificAgeHeightAndWeight(new int[] { 14, 23 }, new float[] { 1.6f, 2.0f }, new int[] { 120, 140 });

	/// <summary>
	/// The races from here on keep the constructor defaults: NPC metabolism, null racial abilities,
	/// every damage type at 1, age 14 to 25, height 1.5 to 1.75 and weight 120 to 140.
	/// </summary>
	public static readonly Race Animal = new Race(Race.Id.Animal, "Animal", Attributes.PoolAttributes(1, 1, 1, 1, 1, 2, 0)).DoesNotKnowHowToOpenDoors();
	public static readonly Race Undead = new Race(Race.Id.Undead, "Undead", Attributes.PoolAttributes(1, 2, 1, 1, 1, 2, 0));
	public static readonly Race Mutation = new Race(Race.Id.Mutation, "Mutation", Attributes.PoolAttributes(2, 1, 1, 1, 1, 2, 0)).DoesNotKnowHowToOpenDoors();
	public static readonly Race VinscianNPC = new Race(Race.Id.VinscianNPC, "VinscianNPC", Attributes.PoolAttributes(1, 1, 3, 1, 1, 3, 0));
	public static readonly Race OtwokNPC = new Race(Race.Id.OtwokNPC, "OtwokNPC", Attributes.PoolAttributes(1, 1, 1, 2, 2, 3, 0));
	public static readonly Race TrollNPC = new Race(Race.Id.TrollNPC, "TrollNPC", Attributes.PoolAttributes(3, 3, 1, 1, 1, 3, 0));
	public static readonly Race GnomeNPC = new Race(Race.Id.GnomeNPC, "GnomeNPC", Attributes.PoolAttributes(1, 1, 1, 1, 1, 2, 0));
	public static readonly Race Elemental = new Race(Race.Id.Elemental, "Elemental", Attributes.PoolAttributes(1, 1, 1, 1, 1, 2, 1));
	public static readonly Race Shadow = new Race(Race.Id.Shadow, "Shadow", Attributes.PoolAttributes(1, 1, 1, 2, 1, 3, 1));
	public static readonly Race Dragon = new Race(Race.Id.Dragon, "Dragon", Attributes.PoolAttributes(3, 3, 1, 2, 1, 3, 2));
	public static readonly Race Insect = new Race(Race.Id.Insect, "Insect", Attributes.PoolAttributes(1, 3, 1, 1, 1, 3, 1)).DoesNotKnowHowToOpenDoors();
	public static readonly Race Insectoid = new Race(Race.Id.Insectoid, "Insectoid", Attributes.PoolAttributes(1, 3, 1, 1, 1, 3, 1));
	public static readonly Race Harpy = new Race(Race.Id.Harpy, "Harpy", Attributes.PoolAttributes(2, 1, 2, 1, 1, 3, 0));

	public static readonly Race Object = new Race(Race.Id.Object, "Object", Attributes.PoolAttributes(1, 1, 1, 1, 1, 1, 0)).DoesNotKnowHowToOpenDoors();
	public static readonly Race Plant = new Race(Race.Id.Plant, "Plant", Attributes.PoolAttributes(0, 3, 0, 1, 1, 2, 0)).DoesNotKnowHowToOpenDoors();
	public static readonly Race ElvenNPC = new Race(Race.Id.Elven, "ElvenNPC", Attributes.PoolAttributes(1, 1, 2, 2, 1, 3, 0));
	public static readonly Race Centaur = new Race(Race.Id.Centaur, "Centaur", Attributes.PoolAttributes(1, 1, 3, 1, 1, 3, 0));
	public static readonly Race Minotaur = new Race(Race.Id.Minotaour, "Minotaour", Attributes.PoolAttributes(5, 1, 0, 0, 0, 1, 0));
	public static readonly Race Demon = new Race(Race.Id.Demon, "Demon", Attributes.PoolAttributes(4, 4, 1, 4, 2, 3, 1));
	public static readonly Race Orc = new Race(Race.Id.Orc, "Orc", Attributes.PoolAttributes(3, 2, 1, 1, 1, 3, 0));
	/// <summary>
	/// Registered under Id.Pillar with the fallback name Pillar, so GetById(Race.Id.Pillar) returns
	/// this field.
	/// </summary>
	public static readonly Race Pylon = new Race(Race.Id.Pillar, "Pillar", Attributes.PoolAttributes(1, 200, 1, 1, 1, 1, 0)).DoesNotKnowHowToOpenDoors();
	public static readonly Race FishMan = new Race(Race.Id.FishMan, "FishMan", Attributes.PoolAttributes(1, 1, 1, 2, 1, 1, 0));

	private static readonly string I18N_RACE_PREFIX = "race.";

	private bool knowsHowToOpenDoors;

	/// <summary>
	/// These statics have no initializers and are created lazily by the constructor and
	/// SetPlayable, because the Race fields above are initialized first; an initializer here would
	/// run afterwards and replace the filled collections with empty ones.
	/// </summary>
	private static Dictionary<Race.Id, Race> byId;
	private static HashSet<Race> playableRaces;
	public string name;
	public Race.Id id;
	public readonly Attributes attributeAddition;
	public Metabolism metabolism;
    private int[] ageStartingRange;
    private float[] heightRange;
    private int[] weightRange;
	protected Talent[] racialAbilities;
	/// <summary>
	/// Every damage type has an entry, starting at 1; Otwok sets piercing to 0.5.
	/// </summary>
	private Dictionary<WeaponType.DamageType, float> damageModifierByIncomingDamageType;
	/// <summary>
	/// Keyed by race Id, then by gender id; only playable races get an entry.
	/// </summary>
	private static Dictionary<Race.Id, Dictionary<Gender.Id, AudioClip[]>> playableGotHitSoundsByRaceAndGender;

	protected Race(Race.Id id, string name, Attributes attributeAddition) {
		this.id = id;
		this.name = name;
		this.attributeAddition = attributeAddition;
		if (Race.byId == null) {
			Race.byId = new Dictionary<Race.Id, Race>();
		}
		// Add throws on a repeated Id, which would abort the class's static initialization.
		Race.byId.Add(id, this);
		this.metabolism = Metabolism.NPCMetabolism;
		this.knowsHowToOpenDoors = true;
		this.damageModifierByIncomingDamageType = new Dictionary<WeaponType.DamageType, float>();
		// Filling every DamageType means the getter below never misses a key, and
		// WithSpecificDamageTypeResistance can overwrite an entry by indexer.
		foreach (WeaponType.DamageType damageType in Enum.GetValues(typeof(WeaponType.DamageType))) {
			this.damageModifierByIncomingDamageType.Add(damageType, 1f);
		}
        ageStartingRange = new int[] { 14, 25 };
        heightRange = new float[] { 1.5f, 1.75f };
        weightRange = new int[] { 120, 140 };
	}

	/// <summary>
	/// The arrays are stored as passed; each needs at least two elements, read as [0] minimum and
	/// [1] maximum by the GetRandomizedStarting methods.
	/// </summary>
	protected Race WithSpecificAgeHeightAndWeight(int[] ageStartingRange, float[] heightRange, int[] weightRange) {
        this.ageStartingRange = ageStartingRange;
        this.heightRange = heightRange;
        this.weightRange = weightRange;
		return this;
	}

	protected Race WithSpecificDamageTypeResistance(WeaponType.DamageType damageType, float damageChange) {
		this.damageModifierByIncomingDamageType[damageType] = damageChange;
		return this;
	}

	protected Race WithSpecificMetabolism(Metabolism metabolism) {
		this.metabolism = metabolism;
		return this;
	}

	protected Race DoesNotKnowHowToOpenDoors() {
		this.knowsHowToOpenDoors = false;
		return this;
	}

	protected Race WithRacialAbilities(Talent[] racialAbilities) {
		this.racialAbilities = racialAbilities;
		return this;
	}

	/// <summary>
	/// Returns null for any race that never called WithRacialAbilities, which covers every
	/// non-playable race here.
	/// </summary>
	public Talent[] GetRacialAbilities() {
		return this.racialAbilities;
	}

	protected Race SetPlayable() {
		if (Race.playableRaces == null) {
			Race.playableRaces = new HashSet<Race>();
		}
		Race.playableRaces.Add(this);
		if (Race.playableGotHitSoundsByRaceAndGender == null) {
			Race.playableGotHitSoundsByRaceAndGender = new Dictionary<Race.Id, Dictionary<Gender.Id, AudioClip[]>>();
		}
		// This Add throws if SetPlayable runs twice for one race, while the HashSet above just
		// ignores the repeat.
		Race.playableGotHitSoundsByRaceAndGender.Add(id, new Dictionary<Gender.Id, AudioClip[]>());
		foreach (Gender gender in Gender.GetGenders()) {
			// A missing folder yields an empty array, so playable races always have an array for
			// every gender that existed at load time.
			AudioClip[] gotHitSounds = Resources.LoadAll<AudioClip>(BASE_HIT_SOUND_LOACTIONS + this.id.ToString() + "/" + gender.id.ToString());
			Race.playableGotHitSoundsByRaceAndGender[id].Add(gender.id, gotHitSounds);
		}
		return this;
	}

	/// <summary>
	/// Returns the live set, so a caller that edits it changes what IsPlayableRace reports.
	/// </summary>
	public static HashSet<Race> GetPlayableRaces() {
		return Race.playableRaces;
	}

	public AudioClip[] GetGotHitSounds(Gender.Id gender) {
		// Throws KeyNotFoundException for a non-playable race or for a gender that
		// Gender.GetGenders did not return when the race was set up.
		return Race.playableGotHitSoundsByRaceAndGender[id][gender];
	}

	public bool IsPlayableRace() {
		return Race.playableRaces.Contains(this);
	}

	public static Race GetById(Race.Id id) {
		return Race.byId[id];
	}

	public override string ToString() {
		// Looks up race.<Id name>, for example race.Elven for ElvenNPC; an empty translation falls
		// back to the name field, ElvenNPC in that case.
		string translation = SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_RACE_PREFIX + this.id.ToString());
		if (string.Empty.Equals(translation)) {
			return string.Empty + name;
		}
		return translation;
	}

	public bool KnowsHowToOpenDoors() {
		return this.knowsHowToOpenDoors;
	}

	public virtual float GetDamageModifierByIncomingDamageType(WeaponType.DamageType damageType) {
		return this.damageModifierByIncomingDamageType[damageType];
	}

    public int GetRandomizedStartingAge() {
        // The int overload of Random.Range excludes its maximum, hence the + 1; Human ages fall
        // within 17 to 25 inclusive.
        return UnityEngine.Random.Range(ageStartingRange[0], ageStartingRange[1] + 1);
    }

    public float GetRandomizedStartingHeight() {
        // The float overload includes both ends, so no adjustment is needed; Human heights lie
        // between 1.55 and 1.95.
        return UnityEngine.Random.Range(heightRange[0], heightRange[1]);
    }

    public int GetRandomizedStartingWeight() {
        // The same + 1 makes the maximum reachable: Dwarf weights run from 110 to 130 inclusive.
        return UnityEngine.Random.Range(weightRange[0], weightRange[1] + 1);
    }
}

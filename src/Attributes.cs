/*
 * Holds seven integer character attributes, with arithmetic, a random pick, JSON mapping and
 * localized text built on them. Instances come from a shared static stack. The PoolAttributes
 * overloads pop a zeroed instance or build a new one. The in-place methods change the receiver and
 * mostly return it for chaining. ReleaseAttributeToPool and AddAndRelease zero an instance and
 * push it back. A holder must drop its reference once it releases an instance, because the next
 * PoolAttributes call may hand that same object to someone else.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using System;

[System.Serializable]
public class Attributes : IJsonSerializable<JsonAttributes> {

    public enum AttributeType {
        Strength = 0,
        Constitution,
        Agility,
        Intelligence,
        SpellPower,
        Perception,
        Fate
    }

    /// <summary>
    /// Built directly rather than from the pool and shared by every reader, so calling an in-place
    /// method or ReleaseAttributeToPool on it changes the value all of them see.
    /// </summary>
    public static Attributes Zero = new Attributes();
    public int strength;
	public int constitution;
	public int agility;
	public int intelligence;
	public int spellPower;
	public int perception;
	public int fate;

    private static readonly int INITIAL_POOL_CAPACITY = 150;

    /// <summary>
    /// Enum.GetValues returns the members sorted by value, so the array runs Strength (0) to Fate
    /// (6), matching the field order; caching it spares an allocation on each GetRandomAttribute
    /// call.
    /// </summary>
    public static AttributeType[] attributeTypesCache = (AttributeType[])Enum.GetValues(typeof(Attributes.AttributeType));

    /// <summary>
    /// Holds released, zeroed instances. Nothing checks for an instance pushed twice; if that
    /// happens, two later PoolAttributes calls return the same object.
    /// </summary>
    private static Stack<Attributes> attributesStackPool;

    static Attributes() {
        Attributes.attributesStackPool = new Stack<Attributes>(INITIAL_POOL_CAPACITY);
    }

    private Attributes(int strength, int constitution, int agility, int intelligence, int spellPower, int perception, int fate) {
		this.strength = strength;
		this.constitution = constitution;
		this.agility = agility;
		this.intelligence = intelligence;
		this.spellPower = spellPower;
		this.perception = perception;
		this.fate = fate;
	}

    private Attributes(Attributes copyFrom) {
        this.strength = copyFrom.strength;
        this.constitution = copyFrom.constitution;
        this.agility = copyFrom.agility;
        this.intelligence = copyFrom.intelligence;
        this.spellPower = copyFrom.spellPower;
        this.perception = copyFrom.perception;
        this.fate = copyFrom.fate;
    }

    private Attributes() : this(0, 0, 0, 0, 0, 0, 0) {
		
	}

    /// <summary>
    /// Each of these factories sets one attribute to amount and the rest to 0, so Strength(3) gives
    /// strength 3 and zeros elsewhere; the result is pooled and can go back through
    /// ReleaseAttributeToPool.
    /// </summary>
    public static Attributes Strength(int amount = 1) {
        return PoolAttributes(amount, 0, 0, 0, 0, 0, 0);
    }

    public static Attributes Constitution(int amount = 1) {
        return PoolAttributes(0, amount, 0, 0, 0, 0, 0);
    }

    public static Attributes Agility(int amount = 1) {
        return PoolAttributes(0, 0, amount, 0, 0, 0, 0);
    }

    public static Attributes Intelligence(int amount = 1) {
        return PoolAttributes(0, 0, 0, amount, 0, 0, 0);
    }

    public static Attributes SpellPower(int amount = 1) {
        return PoolAttributes(0, 0, 0, 0, amount, 0, 0);
    }

    public static Attributes Perception(int amount = 1) {
        return PoolAttributes(0, 0, 0, 0, 0, amount, 0);
    }

    public static Attributes Fate(int amount = 1) {
        return PoolAttributes(0, 0, 0, 0, 0, 0, amount);
    }

    /// <summary>
    /// Overwrites rather than adds; an enum value outside the seven members, such as
    /// (AttributeType)7, matches no case and leaves the object unchanged.
    /// </summary>
    public void SetTypeValue(AttributeType attrType, int value) {
        switch (attrType) {
            case AttributeType.Strength:
                strength = value;
                break;
            case AttributeType.Constitution:
                constitution = value;
                break;
            case AttributeType.Agility:
                agility = value;
                break;
            case AttributeType.Intelligence:
                intelligence = value;
                break;
            case AttributeType.SpellPower:
                spellPower = value;
                break;
            case AttributeType.Perception:
                perception = value;
                break;
            case AttributeType.Fate:
                fate = value;
                break;
        }
    }

	public List<int> GetValues() {
		List<int> ret = new List<int>();
		ret.Add(strength);
		ret.Add(constitution);
		ret.Add(agility);
		ret.Add(intelligence);
		ret.Add(spellPower);
		ret.Add(perception);
		ret.Add(fate);
		return ret;
	}

	/// <summary>
	/// Sorts a fresh copy ascending and takes the last entry, so values 2, 5, -1 and four zeros
	/// return 5; the list always has seven entries, and with all values negative the least negative
	/// comes back.
	/// </summary>
	public int GetHighest() {
		List<int> temp = GetValues();
		temp.Sort();
		return temp[temp.Count - 1];
	}

	public Attributes Add(Attributes a1) {
		strength += a1.strength;
		constitution += a1.constitution;
		agility += a1.agility;
		intelligence += a1.intelligence;
		spellPower += a1.spellPower;
		perception += a1.perception;
		fate += a1.fate;
		return this;
	}

    public Attributes Add(int val) {
        strength += val;
        constitution += val;
        agility += val;
        intelligence += val;
        spellPower += val;
        perception += val;
        fate += val;
        return this;
    }

    /// <summary>
    /// Same sums as Add(Attributes), after which a1 is zeroed and pushed on the pool, so the caller
    /// must not use a1 again; if a1 is this instance, it is doubled, then zeroed and pooled while
    /// still held.
    /// </summary>
    public void AddAndRelease(Attributes a1) {
        strength += a1.strength;
        constitution += a1.constitution;
        agility += a1.agility;
        intelligence += a1.intelligence;
        spellPower += a1.spellPower;
        perception += a1.perception;
        fate += a1.fate;
        ReleaseAttributeToPool(a1);
    }

	/// <summary>
	/// Each product goes through Mathf.RoundToInt, which sends halves to the even integer:
	/// multiplied by 0.5, a value of 3 becomes 2 (from 1.5) and a value of 5 also becomes 2 (from
	/// 2.5).
	/// </summary>
	public Attributes MultiplyBy(float val) {
		strength = Mathf.RoundToInt(strength * val);
		constitution = Mathf.RoundToInt(constitution * val);
		agility = Mathf.RoundToInt(agility * val);
		intelligence = Mathf.RoundToInt(intelligence * val);
		spellPower = Mathf.RoundToInt(spellPower * val);
		perception = Mathf.RoundToInt(perception * val);
		fate = Mathf.RoundToInt(fate * val);
		return this;
	}

    /// <summary>
    /// Multiplies component-wise, so a zero in val wipes that attribute: strength 2 and
    /// constitution 3 times strength 4 and constitution 0 give 8 and 0.
    /// </summary>
    public Attributes MultiplyBy(Attributes val) {
        strength *= val.strength;
        constitution *= val.constitution;
        agility *= val.agility;
        intelligence *= val.intelligence;
        spellPower *= val.spellPower;
        perception *= val.perception;
        fate *= val.fate;
        return this;
    }

    public Attributes MultiplyBy(int val) {
        strength *= val;
        constitution *= val;
        agility *= val;
        intelligence *= val;
        spellPower *= val;
        perception *= val;
        fate *= val;
        return this;
    }

	public static Attributes GetRandomAttribute() {
		// Random.Range with int bounds excludes the upper one, so the index runs 0 to 6 with each
		// attribute equally likely; since pooled instances come back zeroed, only the picked
		// attribute ends up at 1.
		AttributeType at = attributeTypesCache[UnityEngine.Random.Range(0, attributeTypesCache.Length)];
		Attributes ret = PoolAttributes();
		ret.SetTypeValue(at, 1);
		return ret;
	}

    /// <summary>
    /// The JSON names differ from the fields: fate is stored as luck, spellPower as magic and
    /// strength as strenght, and FillFromJson reads the same names back, so the two methods must
    /// change together.
    /// </summary>
    public JsonAttributes GetJson() {
        return new JsonAttributes {
            agility = this.agility,
            constitution = this.constitution,
            luck = this.fate,
            magic = this.spellPower,
            perception = this.perception,
            strenght = this.strength,
            intelligence = this.intelligence
        };
    }

    public void FillFromJson(JsonAttributes jsonA) {
        this.strength = jsonA.strenght;
        this.constitution = jsonA.constitution;
        this.agility = jsonA.agility;
        this.intelligence = jsonA.intelligence;
        this.spellPower = jsonA.magic;
        this.perception = jsonA.perception;
        this.fate = jsonA.luck;
    }

    public override string ToString() {
		return "[Str: " + strength
				+ ", Cons: " + constitution
				+ ", Agl: " + agility
				+ ", Int: " + intelligence
				+ ", Mag: " + spellPower
				+ ", Per: " + perception
				+ ", Lck: " + fate + "]";
	}

	/// <summary>
	/// Lists each non-zero attribute as a signed value and its translated name; positives get "+"
	/// and negatives already print "-". Strength 2 and agility -1 give "+2 " with the strength
	/// name, then ", -1 " with the agility name. The trailing ", " is cut, and when all values are
	/// zero the length check leaves the empty string alone.
	/// </summary>
	public string GetTranslatedDescription() {
		var lm = LanguageManager.Instance;
		string toRet = string.Empty;
		if(strength != 0) {
			toRet += (strength > 0 ? "+" : string.Empty) + strength + " " + lm.GetTextValue(TranslateUtils.I18N_STRENGTH) + ", ";
		}
		if(constitution != 0) {
			toRet += (constitution > 0 ? "+" : string.Empty) + constitution + " " + lm.GetTextValue(TranslateUtils.I18N_CONSTITUTION) + ", ";
		}
		if(agility != 0) {
			toRet += (agility > 0 ? "+" : string.Empty) + agility + " " + lm.GetTextValue(TranslateUtils.I18N_AGILITY) + ", ";
		}
		if(intelligence != 0) {
			toRet += (intelligence > 0 ? "+" : string.Empty) + intelligence + " " + lm.GetTextValue(TranslateUtils.I18N_INTELLIGENCE) + ", ";
		}
		if(spellPower != 0) {
			toRet += (spellPower > 0 ? "+" : string.Empty) + spellPower + " " + lm.GetTextValue(TranslateUtils.I18N_SPELL_POWER) + ", ";
		}
		if(perception != 0) {
			toRet += (perception > 0 ? "+" : string.Empty) + perception + " " + lm.GetTextValue(TranslateUtils.I18N_PERCEPTION) + ", ";
		}
		if(fate != 0) {
			toRet += (fate > 0 ? "+" : string.Empty) + fate + " " + lm.GetTextValue(TranslateUtils.I18N_FATE) + ", ";
		}
		if(toRet.Length >= 2) {
			toRet = toRet.Remove(toRet.Length - 2);
		}
		return toRet;
	}

	/// <summary>
	/// Joins the translated names of non-zero attributes with ", ", except the last pair, which
	/// gets the translated "and": strength, agility and fate non-zero give three names with "and"
	/// before the last, one gives just its name, none gives an empty string.
	/// </summary>
	public string GetAttributesWithNonZeroValueTranslatedList() {
		var lm = LanguageManager.Instance;
		string toRet = string.Empty;
		int attrCounter = 0;
		if(strength != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_STRENGTH) + ", ";
			++attrCounter;
		}
		if(constitution != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_CONSTITUTION) + ", ";
			++attrCounter;
		}
		if(agility != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_AGILITY) + ", ";
			++attrCounter;
		}
		if(intelligence != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_INTELLIGENCE) + ", ";
			++attrCounter;
		}
		if(spellPower != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_SPELL_POWER) + ", ";
			++attrCounter;
		}
		if(perception != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_PERCEPTION) + ", ";
			++attrCounter;
		}
		if(fate != 0) {
			toRet += lm.GetTextValue(TranslateUtils.I18N_FATE) + ", ";
			++attrCounter;
		}
		if(attrCounter > 0) {
			toRet = toRet.Remove(toRet.Length - 2);
			if(attrCounter >= 2) {
				// This finds the separator before the last name only as long as that translated
				// name itself contains no ", ".
				int idx = toRet.LastIndexOf(", ");
				toRet = toRet.Remove(idx, ", ".Length);
				toRet = toRet.Insert(idx, " " + TranslateUtils.And() + " ");
			}
		}
		return toRet;
	}

	public void ClearValues() {
		this.agility = 0;
		this.strength = 0;
		this.constitution = 0;
		this.intelligence = 0;
		this.spellPower = 0;
		this.perception = 0;
		this.fate = 0;
	}

    public static Attributes PoolAttributes() {
        if (attributesStackPool.Count > 0) {
            return Attributes.attributesStackPool.Pop();
        }
        return new Attributes();
    }

    /// <summary>
    /// Every value is copied onto the popped instance; withThisValues is neither changed nor
    /// released.
    /// </summary>
    public static Attributes PoolAttributes(Attributes withThisValues) {
        if (attributesStackPool.Count > 0) {
            Attributes ret = Attributes.attributesStackPool.Pop();
            ret.agility = withThisValues.agility;
            ret.strength = withThisValues.strength;
            ret.constitution = withThisValues.constitution;
            ret.intelligence = withThisValues.intelligence;
            ret.spellPower = withThisValues.spellPower;
            ret.perception = withThisValues.perception;
            ret.fate = withThisValues.fate;
            return ret;
        }
        return new Attributes(withThisValues);
    }

    /// <summary>
    /// A call with no arguments binds to the parameterless overload, because C# prefers a candidate
    /// that needs no default values; a named argument such as fate: 2 selects this one.
    /// </summary>
    public static Attributes PoolAttributes(int strength = 0, int constitution = 0, int agility = 0, int intelligence = 0, int spellPower = 0, int perception = 0, int fate = 0) {
        if (attributesStackPool.Count > 0) {
            Attributes ret = Attributes.attributesStackPool.Pop();
            ret.agility = agility;
            ret.strength = strength;
            ret.constitution = constitution;
            ret.intelligence = intelligence;
            ret.spellPower = spellPower;
            ret.perception = perception;
            ret.fate = fate;
            return ret;
        }
        return new Attributes(strength, constitution, agility, intelligence, spellPower, perception, fate);
    }

    /// <summary>
    /// Zeroes the instance and pushes it without checking for duplicates or for Zero, so the caller
    /// must keep no further reference to it.
    /// </summary>
    public static void ReleaseAttributeToPool(Attributes attributes) {
        attributes.ClearValues();
        attributesStackPool.Push(attributes);
    }

}

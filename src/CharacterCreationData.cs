/*
 * Holds a new character's name, class, race, gender, difficulty, base attributes and game version.
 * It works out starting HP, mana, attributes and arcane thread values by passing the work to the
 * chosen class, the race and Formulas.
 */
using UnityEngine;
using Newtonsoft.Json;

public class CharacterCreationData
{
    public Race race;
    public EntityClass characterClass;
    public Gender gender;
    public Difficulty difficulty;
    public Attributes baseAttributes;
    public string name;
    public string gameVersion;

    public CharacterCreationData(string name, EntityClass entityClass, Race race)
    {
        this.characterClass = entityClass;
        this.race = race;
        // These stay the defaults until changed: Difficulty.PreludeMedium, Gender.MALE and the
        // current save version.
        this.difficulty = Difficulty.PreludeMedium;
        this.gender = Gender.MALE;
        this.name = name;
        this.gameVersion = GameSaver.CURRENT_GAME_VERSION;
    }

    public int GetInitialHp()
    {
        // Passes null for the attributes argument that GetInitialMana fills in.
        int hp = Formulas.GetRawHitPointsInc(null, characterClass.initialHPDices, 1);
        return hp;
    }

    public int GetInitialMana(Attributes attributes)
    {
        int mp = Formulas.GetManaInc(attributes, characterClass.initialManaDices, 1);
        return mp;
    }

    public Attributes GetInitialAttributes()
    {
        // Starts from a pooled Attributes built from the race's attribute addition, then adds the
        // class's BuildInitialAttributes result through AddAndRelease.
        var attributes = Attributes.PoolAttributes(race.attributeAddition);
        attributes.AddAndRelease(characterClass.BuildInitialAttributes());
        return attributes;
    }

    public int GetMaxArcaneThreadStrength(){
        return characterClass.GetArcaneThreadStrength();
    }

    public int GetArcaneThreadStrengthRecoverRate(){
        return characterClass.GetArcaneThreadStrengthRecoverRate();
    }

    public void ApplyClassSpecifics(Entity e)
    {
        characterClass.ApplyOnCharacterCreation(e, race);
    }

}

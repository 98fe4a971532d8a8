/*
 * Defines a fixed set of music moods as static instances, each pairing an Id enum value with a
 * resource path string, plus a registry that turns an Id back into its instance. Each static
 * field's initializer calls the private constructor, which appends the instance to a list and to
 * an Id-keyed dictionary. GetMoods returns that list in declaration order, and GetById looks up
 * the dictionary, falling back to General. Equals and GetHashCode are not overridden, so code that
 * keys dictionaries by MusicMood matches instances by reference.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicMood
{
    /// <summary>
    /// GetById needs a matching static instance for an Id. PreludeFirstBossEntrance and
    /// PreludeFirstBossFight have none, so looking them up logs an error and returns General.
    /// </summary>
    public enum Id {
        General,
        LevelUp,
        PreludeFirstBossEntrance,
        PreludeFirstBossFight,
        PreludeStoryPointFirst,
        PreludeStoryPointSecond,
        PreludeStoryPointThird,
        PreludeStoryPointForth,
        PreludeSecondBossFight,
        PreludeStoryPointFifth,
        Home,
        FimtarWoods,
        Arensal,
        Ambush,
        WorldMap,
        ShadowArcherXindi,
        VoidWarlockLuxkes,
        TowerOfTheSages,
        KruztumShadowTowerBoss,
        MainMenu,
        ElvenShadowBoss,
        ArmyEncampment,
        ShadowGate,
        ShadowFortressEntrance,
        CuddlefTown,
        ShadowFortress,
        ChamberOfReflection,
        FinalBossFirstPhase,
        FinalBossSecondPhase,
        JoinTheShadowEnding,
        DisruptTheShadowEnding,
        InterruptTheShadowEnding,
        ShadowTookOver
    };

    /// <summary>
    /// Left without an initializer because the constructor fills these while the static instances
    /// are being initialized. The first constructor call creates both collections.
    /// </summary>
    private static List<MusicMood> moods;
    private static Dictionary<Id, MusicMood> musicMoodById;

    /// <summary>
    /// Static initializers run in declaration order, so General is registered first. Each Id must
    /// appear once, or Dictionary.Add throws during type initialization and the whole class becomes
    /// unusable.
    /// </summary>
    public static readonly MusicMood General = new MusicMood(Id.General, "/Music/general");
    public static readonly MusicMood LevelUp = new MusicMood(Id.LevelUp, "/Music/levelUp");
    public static readonly MusicMood PreludeStoryPointFirst = new MusicMood(Id.PreludeStoryPointFirst, "/Music/Story/Prelude1");
    public static readonly MusicMood PreludeStoryPointSecond = new MusicMood(Id.PreludeStoryPointSecond, "/Music/Story/Prelude2");
    public static readonly MusicMood PreludeStoryPointThird = new MusicMood(Id.PreludeStoryPointThird, "/Music/Story/Prelude3");
    public static readonly MusicMood PreludeStoryPointForth = new MusicMood(Id.PreludeStoryPointForth, "/Music/Story/Prelude4");
    public static readonly MusicMood PreludeSecondBossFight = new MusicMood(Id.PreludeSecondBossFight, "/Music/PreludeSecondBossFight");
    public static readonly MusicMood PreludeStoryPointFifth = new MusicMood(Id.PreludeStoryPointFifth, "/Music/Story/Prelude5");
    public static readonly MusicMood Home = new MusicMood(Id.Home, "/Music/Home");
    public static readonly MusicMood WorldMap = new MusicMood(Id.WorldMap, "/Music/WorldMap");
    public static readonly MusicMood FimtarWoods = new MusicMood(Id.FimtarWoods, "/Music/FimtarWoods");
    public static readonly MusicMood Arensal = new MusicMood(Id.Arensal, "/Music/Arensal");
    public static readonly MusicMood Ambush = new MusicMood(Id.Ambush, "/Music/Ambush");
    public static readonly MusicMood ShadowArcherXindi = new MusicMood(Id.ShadowArcherXindi, "/Music/ShadowArcherXindiBoss");
    public static readonly MusicMood VoidWarlockLuxkes = new MusicMood(Id.VoidWarlockLuxkes, "/Music/VoidWarlockLuxkes");
    public static readonly MusicMood TowerOfTheSages = new MusicMood(Id.TowerOfTheSages, "/Music/TowerOfTheSages");
    public static readonly MusicMood KruztumShadowTowerBoss = new MusicMood(Id.KruztumShadowTowerBoss, "/Music/KruztumShadowTowerBoss");
    public static readonly MusicMood MainMenu = new MusicMood(Id.MainMenu, "/Music/MainMenu");
    public static readonly MusicMood ElvenShadowBoss = new MusicMood(Id.ElvenShadowBoss, "/Music/ElvenShadowBoss");
    public static readonly MusicMood ArmyEncampment = new MusicMood(Id.ArmyEncampment, "/Music/ArmyEncampment");
    public static readonly MusicMood ShadowGate = new MusicMood(Id.ShadowGate, "/Music/ShadowGate");
    public static readonly MusicMood ShadowFortressEntrance = new MusicMood(Id.ShadowFortressEntrance, "/Music/ShadowFortressEntrance");
    public static readonly MusicMood CuddlefTown = new MusicMood(Id.CuddlefTown, "/Music/CuddlefTown");
    public static readonly MusicMood ShadowFortress = new MusicMood(Id.ShadowFortress, "/Music/ShadowFortress");
    public static readonly MusicMood ChamberOfReflection = new MusicMood(Id.ChamberOfReflection, "/Music/ChamberOfReflection");
    public static readonly MusicMood FinalBossFirstPhase = new MusicMood(Id.FinalBossFirstPhase, "/Music/FinalBossFirstPhase");
    public static readonly MusicMood FinalBossSecondPhase = new MusicMood(Id.FinalBossSecondPhase, "/Music/FinalBossSecondPhase");
    public static readonly MusicMood JoinTheShadowEnding = new MusicMood(Id.JoinTheShadowEnding, "/Music/JoinTheShadow");
    public static readonly MusicMood DisruptTheShadowEnding = new MusicMood(Id.DisruptTheShadowEnding, "/Music/DisruptTheShadow");
    public static readonly MusicMood InterruptTheShadowEnding = new MusicMood(Id.InterruptTheShadowEnding, "/Music/InterruptTheShadow");
    public static readonly MusicMood ShadowTookOver = new MusicMood(Id.ShadowTookOver, "/Music/ShadowTookOver");

    public Id id;
    public readonly string resourceForderLocation;

    /// <summary>
    /// Private so the static fields are the only instances, which keeps reference comparisons valid
    /// for the audio manager's lookups.
    /// </summary>
    private MusicMood(Id id,string resourceForderLocation) {
        this.resourceForderLocation = resourceForderLocation;
        this.id = id;
        // Both collections are created together, so checking one is enough.
        if (moods == null) {
            musicMoodById = new Dictionary<Id, MusicMood>();
            moods = new List<MusicMood>();
        }
        moods.Add(this);
        musicMoodById.Add(id,this);
    }

    public static List<MusicMood> GetMoods() {
        return moods;
    }

    /// <summary>
    /// Callers never get null as long as General is registered. An unmatched Id logs an error and
    /// yields General.
    /// </summary>
    public static MusicMood GetById(Id id) {
        if (musicMoodById.ContainsKey(id)) {
            return musicMoodById[id];
        }
        Debug.LogError("MusicMood " + id + " was not properly defined. Check enum and static definition! \n Defaulting to general music.");
        return MusicMood.musicMoodById[Id.General];
    }

    /// <summary>
    /// Returns just the enum name, for example "Home", which is what the audio manager's log
    /// messages print.
    /// </summary>
    public override string ToString() {
        return id.ToString();
    }

    
}

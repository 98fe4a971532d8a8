/*
 * Defines the warrior character class. Shared static dice templates and a favored-item list feed a
 * constructor that passes the templates to EntityClass, adds the talent pool, builds the id/level
 * lookup and registers the instance in byType under Id.Warrior. It reports one-handed weapons,
 * two-handed weapons and shields as favored. Warrior has no ApplyOnCharacterCreation or
 * CanLearnSpellsFromSchoolType override, so it keeps EntityClass's versions of both.
 */
using UnityEngine;

public class Warrior : EntityClass
{
    private static readonly AttributesTemplate WARRIOR_INIT_ATTR_TEMPLATE = new AttributesTemplate(		    
        new Dice[]{Dice.d5, Dice.d4, Dice.d4},
        new Dice[]{Dice.d5, Dice.d4, Dice.d4},							
        Dice.d4.X(3),																								
        new Dice[]{Dice.d4, Dice.d4, Dice.d3},							
        Dice.d3.X(2),					
        new Dice[]{Dice.d4, Dice.d4, Dice.d3, Dice.d2},							
        Dice.d6.X(2)
    );
    
    private static readonly AttributesTemplate WARRIOR_LVL_UP_ATTR_TEMPLATE = new AttributesTemplate(
            Dice.d2.X(1),
            Dice.d3.X(1),
            Dice.d3.X(1),
            Dice.d2.X(1),
            Dice.d2.X(1),
            Dice.d2.X(1),
            Dice.d2.X(1)
        );
 
    private static readonly ItemType[] FAVORED_ITEM_TYPES = new ItemType[] {ItemType.OneHandedWeapon, 
																																						ItemType.TwoHandedWeapon,
																																						ItemType.Shield};
        
    public Warrior() : base("Warrior", Dice.d3.X(10), Dice.d4.X(4), Dice.d2.X(2), new[]{Dice.d3}, 
			 									 WARRIOR_INIT_ATTR_TEMPLATE, WARRIOR_LVL_UP_ATTR_TEMPLATE)
    {
			// These are the same eight shared talents Mage adds, each passed this with a warrior
			// rarity. JumpOver and SideStepMoves are COMMON here but UNCOMMON for Mage,
			// SummonMerchant is UNCOMMON instead of COMMON, and HeavyLifter is UNCOMMON instead of
			// RARE.
			AddTalent(TalentRepository.FirstAid.WithRarity(this, TalentRarity.COMMON));
						
			AddTalent(TalentRepository.JumpOver.WithRarity(this, TalentRarity.COMMON));
						
			AddTalent(TalentRepository.Intimidate.WithRarity(this, TalentRarity.COMMON));
						
			AddTalent(TalentRepository.Focus.WithRarity(this, TalentRarity.COMMON));
				
			AddTalent(TalentRepository.HeavyLifter.WithRarity(this, TalentRarity.UNCOMMON));
				
			AddTalent(TalentRepository.SummonMerchant.WithRarity(this, TalentRarity.UNCOMMON));
		
			AddTalent(TalentRepository.SideStepMoves.WithRarity(this, TalentRarity.COMMON));
		
			AddTalent(TalentRepository.ThoroughCorpseLooter.WithRarity(this, TalentRarity.UNCOMMON));
			
			AddTalent(TalentRepository.ShieldBashI.WithRarity(TalentRarity.COMMON));
			AddTalent(TalentRepository.ShieldBashII.WithRarity(TalentRarity.UNCOMMON));
			
			AddTalent(TalentRepository.LeapAttackI);
			AddTalent(TalentRepository.LeapAttackII);
			AddTalent(TalentRepository.LeapAttackIII);
			
			// ShieldBashIII and the three shouts each get an action derived from TalentAction with
			// an energy requirement of 1000. Their threat is TALENT_BASE_THREAD scaled by 3 for
			// the bash and 2.5 for the shouts, so a base of 10 would give 30 and 25.
			AddTalent(new ShieldBashIII(ActionType.TalentAction.WithNewEnergyRequirment(1000))
				.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 3f).WithRarity(TalentRarity.RARE));
			
			AddTalent(new DemoralizingShoutI(ActionType.TalentAction.WithNewEnergyRequirment(1000))
				.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f).WithRarity(TalentRarity.COMMON));
			
			AddTalent(new DemoralizingShoutII(ActionType.TalentAction.WithNewEnergyRequirment(1000))
				.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f).WithRarity(TalentRarity.UNCOMMON));
			
			AddTalent(new DemoralizingShoutIII(ActionType.TalentAction.WithNewEnergyRequirment(1000))
				.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f).WithRarity(TalentRarity.RARE));
			
			AddTalent(TalentRepository.ColossalStrikeI.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f));
			AddTalent(TalentRepository.ColossalStrikeII.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f));
			AddTalent(TalentRepository.ColossalStrikeIII.WithSpecificThreatGenerated(ThreatDefines.TALENT_BASE_THREAD * 2.5f));
			
			AddTalent(TalentRepository.WhirlwindAttackI.WithRarity(TalentRarity.UNCOMMON));
			AddTalent(TalentRepository.WhirlwindAttackII.WithRarity(TalentRarity.LEGENDARY));
			
			// FocusHit is built from BaseRetarget with TalentId.FOCUS_HIT and the plain
			// TalentAction rather than the 1000-energy variant used above.
			AddTalent(new BaseRetarget(TalentRepository.TalentId.FOCUS_HIT, "FocusHit", 
			"UI/Talents/FocusHit", ActionType.TalentAction, 1)
				.WithRetargetConfig(10, 0.08f, 0.12f, 1.25f, 0.3f).WithRarity(TalentRarity.LEGENDARY));
			
			AddTalent(new ShieldPositioningI().WithRarity(TalentRarity.COMMON));
                        
			AddTalent(new ShieldPositioningII().WithRarity(TalentRarity.UNCOMMON));
                        
			AddTalent(new HardenedShieldI().WithRarity(TalentRarity.UNCOMMON)
				.WithSpecificTalentDependencies(new[]{TalentRepository.TalentId.SHIELD_POSITIONING}));
                        
			AddTalent(new HardenedShieldII().WithRarity(TalentRarity.UNCOMMON));
			
			AddTalent(TalentRepository.WarriorsVengeance);
			
			AddTalent(new StudyTargetI().WithRarity(TalentRarity.COMMON));
			
			AddTalent(new StudyTargetII().WithRarity(TalentRarity.RARE));
			
			AddTalent(TalentRepository.GreatStrengthI);
			AddTalent(TalentRepository.GreatStrengthII);
			AddTalent(TalentRepository.GreatStrengthIII);
			
			AddTalent(TalentRepository.GreatConstitutionI);
			AddTalent(TalentRepository.GreatConstitutionII);
			AddTalent(TalentRepository.GreatConstitutionIII);
			
			AddTalent(TalentRepository.TwoHandedWeaponsSpecializationI.WithRarity(TalentRarity.UNCOMMON));
			AddTalent(TalentRepository.TwoHandedWeaponsSpecializationII.WithRarity(TalentRarity.RARE));
			
			AddTalent(TalentRepository.OneHandedWeaponsSpecializationI.WithRarity(TalentRarity.UNCOMMON));
			AddTalent(TalentRepository.OneHandedWeaponsSpecializationII.WithRarity(TalentRarity.RARE));
			
			AddTalent(TalentRepository.PhasedShieldCoating.WithRarity(TalentRarity.RARE));
			
			AddTalent(BasePhysicalCritChangeIncrease.GetWarriorOrganTargeting().WithRarity(TalentRarity.LEGENDARY));
			
			AddTalent(new OrganProtection().WithRarity(TalentRarity.LEGENDARY));
			
			AddTalent(new ShieldPolishingI().WithRarity(TalentRarity.UNCOMMON)
				.WithSpecificTalentDependencies(new[]{TalentRepository.TalentId.SHIELD_POSITIONING}));
			
			AddTalent(new ShieldPolishingII().WithRarity(TalentRarity.UNCOMMON));
			
			AddTalent(TalentRepository.WarriorsResistanceTrainingI.WithRarity(TalentRarity.RARE));
			AddTalent(TalentRepository.WarriorsResistanceTrainingII.WithRarity(TalentRarity.LEGENDARY));
			
			AddTalent(new ArmorPerfectionistI().WithRarity(TalentRarity.RARE));
			AddTalent(new ArmorPerfectionistII().WithRarity(TalentRarity.RARE));
			AddTalent(new ArmorPerfectionistIII().WithRarity(TalentRarity.LEGENDARY));
			
			AddTalent(new TrapPreparedArmorI().WithTrapsEffectsReductionModifier(0.6f).WithRarity(TalentRarity.COMMON));
			AddTalent(new TrapPreparedArmorII().WithTrapsEffectsReductionModifier(0.2f).WithRarity(TalentRarity.RARE));
			
			// Same ordering as in Mage: the lookup is built after the last AddTalent, and id is
			// set before byType.Add uses it as the key.
			BuildTalentsByIdAndLvlMap();
			
			this.id = Id.Warrior;
			byType.Add(id, this);
    }
    
    /// <summary>
    /// Returns the shared static array itself, so every caller gets the same three entries and must
    /// not write into it.
    /// </summary>
    public override ItemType[] GetFavoredItemTypes()
    {
    	return FAVORED_ITEM_TYPES;
    }
}

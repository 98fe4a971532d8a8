/*
 * Defines the mage character class. Static dice templates and a favored-item list are built once
 * and shared by every Mage. The constructor passes the templates to EntityClass, adds the class's
 * talent pool one AddTalent call at a time, builds the id/level lookup, and registers the instance
 * in byType under Id.Mage. At character creation the base setup runs first; then a starting spell
 * is picked by race and, for players, every known spell is placed on the active action bar.
 */
using UnityEngine;

public class Mage : EntityClass
{
    /// <summary>
    /// Static readonly, so these dice arrays are created once and the same template object goes to
    /// every Mage through the base constructor.
    /// </summary>
    private static readonly AttributesTemplate MAGE_INIT_ATTR_TEMPLATE = new AttributesTemplate(
        new Dice[]{Dice.d2, Dice.d2, Dice.d2},	
        new Dice[]{Dice.d3, Dice.d2, Dice.d2},	
        Dice.d2.X(3),																									
        new Dice[]{Dice.d6, Dice.d5, Dice.d5},													
        Dice.d4.X(3),
        Dice.d3.X(5),																									
        Dice.d6.X(2)													
    );

    private static readonly AttributesTemplate MAGE_LVL_UP_ATTR_TEMPLATE = new AttributesTemplate(
            Dice.d2.X(1),
            Dice.d2.X(1),
            Dice.d2.X(1),
            Dice.d3.X(1),
            Dice.d3.X(1),
            Dice.d3.X(1),
            Dice.d2.X(1)
        );
    
    /// <summary>
    /// GetFavoredItemTypes returns this array itself, not a copy, so every caller sees the same two
    /// entries and a write into it would show for all Mages.
    /// </summary>
    private static readonly ItemType[] FAVORED_ITEM_TYPES = new ItemType[] {ItemType.Staff, 
																																						ItemType.SpellBook};    
    public Mage() : base("Mage", Dice.d2.X(8), new Dice[]{Dice.d3, Dice.d3}, Dice.d5.X(6), Dice.d3.X(3), MAGE_INIT_ATTR_TEMPLATE, MAGE_LVL_UP_ATTR_TEMPLATE)
    {
				AddTalent(new MasterOfSummons("MasterOfSummons", "UI/Talents/Mage/MasterOfSummons")
					 .SetTotalAdditionalSummons(1).WithRarity(TalentRarity.RARE));
											
				AddTalent(new FreezeMastery("FreezeMastery", "UI/Talents/Mage/FreezeMastery")
					.SetMasterySpecifics(1, 1.2f).WithRarity(TalentRarity.RARE));

			  AddTalent(new LightningMastery("LightningMastery", "UI/Talents/Mage/LightningMastery")
					.SetMasterySpecifics(1.4f, 1.3f).WithRarity(TalentRarity.RARE));
				
				AddTalent(new SeekerOfKnowledge("SeekerOfKnowledgeI", "UI/Talents/Mage/SeekerOfKnowledgeI")
					 .SetChanceToLearnNewSpell(0.25f).WithRarity(TalentRarity.UNCOMMON));
											
			  AddTalent(new SeekerOfKnowledge("SeekerOfKnowledgeII", "UI/Talents/Mage/SeekerOfKnowledgeII", 2)
					 .SetChanceToLearnNewSpell(0.6f).WithRarity(TalentRarity.LEGENDARY));
				
				AddTalent(new ArcaneThreadsCoupling("CoupleArcaneThreadsI", "UI/Talents/Mage/CoupleArcaneThreadsI")
					 .SetIncreasedSpellCriticalChance(1.5f).WithRarity(TalentRarity.COMMON));
				
			  AddTalent(new ArcaneThreadsCoupling("CoupleArcaneThreadsII", "UI/Talents/Mage/CoupleArcaneThreadsII", 2)
					 .SetIncreasedSpellCriticalChance(1.5f).WithRarity(TalentRarity.RARE));
				
				AddTalent(new IncreasedArcaneFlow("IncreasedArcaneFlowI", "UI/Talents/Mage/IncreasedArcaneFlowI")
					 .SetManaRegenModifier(1.2f).WithRarity(TalentRarity.COMMON));
				
				AddTalent(new IncreasedArcaneFlow("IncreasedArcaneFlowII", "UI/Talents/Mage/IncreasedArcaneFlowII", 2)
					 .SetManaRegenModifier(1.5f).WithRarity(TalentRarity.UNCOMMON));
									
				// Unlike the freshly constructed talents above, these come ready-made from
				// TalentRepository and only get a rarity here, rising from COMMON to UNCOMMON to
				// RARE with tier.
				AddTalent(TalentRepository.ManaCompressionI.WithRarity(TalentRarity.COMMON));
				AddTalent(TalentRepository.ManaCompressionII.WithRarity(TalentRarity.UNCOMMON));				
				AddTalent(TalentRepository.ManaCompressionIII.WithRarity(TalentRarity.RARE));
				
				AddTalent(TalentRepository.StaffDamageEnchantments.WithRarity(TalentRarity.UNCOMMON));
				
				AddTalent(TalentRepository.StaffRangeEnchantment.WithRarity(TalentRarity.UNCOMMON));
				
				AddTalent(TalentRepository.GreatSpellPowerI.WithRarity(TalentRarity.COMMON));
				AddTalent(TalentRepository.GreatSpellPowerII.WithRarity(TalentRarity.UNCOMMON));
				AddTalent(TalentRepository.GreatSpellPowerIII.WithRarity(TalentRarity.RARE));
				
				AddTalent(TalentRepository.GreatIntelligenceI.WithRarity(TalentRarity.COMMON));
				AddTalent(TalentRepository.GreatIntelligenceII.WithRarity(TalentRarity.UNCOMMON));
				AddTalent(TalentRepository.GreatIntelligenceIII.WithRarity(TalentRarity.RARE));
				
				AddTalent(new QuickStudy("QuickStudyI", "UI/Talents/Mage/QuickStudyI")
					.SetLearningModifier(0.25f).WithRarity(TalentRarity.COMMON));
				
				AddTalent(new QuickStudy("QuickStudyII", "UI/Talents/Mage/QuickStudyII", 2)
					.SetLearningModifier(0.5f).WithRarity(TalentRarity.UNCOMMON));	
				
				AddTalent(TalentRepository.EnhancedArcaneWeaveI.WithRarity(TalentRarity.COMMON));
				AddTalent(TalentRepository.EnhancedArcaneWeaveII.WithRarity(TalentRarity.UNCOMMON));
				AddTalent(TalentRepository.EnhancedArcaneWeaveIII.WithRarity(TalentRarity.RARE));
				
				AddTalent(new ExtremeArcaneThreadsRegeneration("ExtremeArcaneThreadsRegeneration", "UI/Talents/Mage/ExtremeArcaneThreadsRegeneration")
					 .SetTotalArcaneThreadRegeneration(1).WithRarity(TalentRarity.LEGENDARY));
				
				// The same eight shared talents appear in Warrior with some rarities changed
				// (HeavyLifter is RARE here and UNCOMMON there). These calls pass this along with
				// the rarity, unlike the mage-only repository talents above.
				AddTalent(TalentRepository.FirstAid.WithRarity(this, TalentRarity.COMMON));
						
				AddTalent(TalentRepository.JumpOver.WithRarity(this, TalentRarity.UNCOMMON));
						
				AddTalent(TalentRepository.Intimidate.WithRarity(this, TalentRarity.COMMON));
						
				AddTalent(TalentRepository.Focus.WithRarity(this, TalentRarity.COMMON));
				
				AddTalent(TalentRepository.HeavyLifter.WithRarity(this, TalentRarity.RARE));
				
				AddTalent(TalentRepository.SummonMerchant.WithRarity(this, TalentRarity.COMMON));
		
				AddTalent(TalentRepository.SideStepMoves.WithRarity(this, TalentRarity.UNCOMMON));
		
				AddTalent(TalentRepository.ThoroughCorpseLooter.WithRarity(this, TalentRarity.UNCOMMON));				
				
				// The item array and the weight array pair by position: MinorManaPotion 0.3,
				// SmallManaPotion 0.4 and RegularManaPotion 0.3, summing to 1.0. Mathf.RoundToInt
				// rounds a day and a half of ticks to the nearest int and sends an exact .5 to the
				// even neighbour, so 7 ticks a day would give 10.5 and store 10.
				AddTalent(new BaseCreateItem(
					 new[]{ItemRepository.MinorManaPotion, ItemRepository.SmallManaPotion, ItemRepository.RegularManaPotion},
					 new[]{0.3f, 0.4f, 0.3f},
					 Mathf.RoundToInt(TalentRepository.TICKS_IN_A_DAY * 1.5f),
					 TalentRepository.TalentId.BREW_MANA_POTION,
					 "BrewManaPotionI",
					 "UI/Talents/Mage/BrewManaPotionI", 1, BaseSpecialEffect.Id.BREW_MANA_POTION)
					.SetInfluencedByFate().WithRarity(TalentRarity.RARE));
				
				// Tier II shifts to stronger mana potions and appends seven permanent-attribute
				// potions, so there are ten items and ten weights. The three mana weights share
				// 1.0, and the seven rare weights add 0.023 on top. All three brew tiers share
				// both BREW_MANA_POTION ids and differ by name, icon path and the trailing 1, 2 or
				// 3.
				AddTalent(new BaseCreateItem(
					 new[]{ItemRepository.SmallManaPotion, ItemRepository.RegularManaPotion, ItemRepository.SuperiorManaPotion,
					 			 ItemRepository.PermanentlyIncreaseStrengthPotion, ItemRepository.PermanentlyIncreaseAgilityPotion,
					 			 ItemRepository.PermanentlyIncreaseConstitutionPotion, ItemRepository.PermanentlyIncreaseFatePotion,
					 			 ItemRepository.PermanentlyIncreasePerceptionPotion, ItemRepository.PermanentlyIncreaseSpellPowerPotion,
					 			 ItemRepository.PermanentlyIncreaseIntelligencePotion},
					 new[]{0.33f, 0.34f, 0.33f, 0.001f, 0.001f, 0.004f, 0.003f, 0.004f, 0.005f, 0.005f},
					 Mathf.RoundToInt(TalentRepository.TICKS_IN_A_DAY * 1.5f),
					 TalentRepository.TalentId.BREW_MANA_POTION,
					 "BrewManaPotionII",
					 "UI/Talents/Mage/BrewManaPotionII", 2, BaseSpecialEffect.Id.BREW_MANA_POTION)
					.SetInfluencedByFate().WithRarity(TalentRarity.RARE));
				
				// Tier III puts the largest mana weight (0.5) on UltraManaPotion and raises the
				// seven permanent potions to a combined 0.044, again added to the 1.0 of the mana
				// potions.
				AddTalent(new BaseCreateItem(
					 new[]{ItemRepository.RegularManaPotion, ItemRepository.SuperiorManaPotion, ItemRepository.UltraManaPotion,
					 			 ItemRepository.PermanentlyIncreaseStrengthPotion, ItemRepository.PermanentlyIncreaseAgilityPotion,
					 			 ItemRepository.PermanentlyIncreaseConstitutionPotion, ItemRepository.PermanentlyIncreaseFatePotion,
					 			 ItemRepository.PermanentlyIncreasePerceptionPotion, ItemRepository.PermanentlyIncreaseSpellPowerPotion,
					 			 ItemRepository.PermanentlyIncreaseIntelligencePotion},
					 new[]{0.2f, 0.3f, 0.5f, 0.002f, 0.008f, 0.006f, 0.006f, 0.006f, 0.008f, 0.008f},
					 Mathf.RoundToInt(TalentRepository.TICKS_IN_A_DAY * 1.5f),
					 TalentRepository.TalentId.BREW_MANA_POTION,
					 "BrewManaPotionIII",
					 "UI/Talents/Mage/BrewManaPotionIII", 3, BaseSpecialEffect.Id.BREW_MANA_POTION)
					.SetInfluencedByFate().WithRarity(TalentRarity.RARE));
				
				AddTalent(new ArcaneSurge("ArcaneSurgeI", "UI/Talents/Mage/ArcaneSurgeI", 1, 1f)
					 .WithSpecificCoolDown(10).WithRarity(TalentRarity.UNCOMMON));
									
				AddTalent(new ArcaneSurge("ArcaneSurgeII", "UI/Talents/Mage/ArcaneSurgeII", 2, 2f)
					 .WithSpecificCoolDown(8).WithRarity(TalentRarity.RARE));
				
				AddTalent(new QuickenSpell("QuickenSpell", "UI/Talents/Mage/QuickenSpell")
					 .WithSpecificCoolDown(3).WithRarity(TalentRarity.LEGENDARY));
				
				// All three siphon tiers keep a cooldown of 5, and each later tier raises the
				// three numeric config values. Only GreaterSiphonMana passes the extra true flag.
				AddTalent(new SiphonMana("SiphonManaI", "UI/Talents/Mage/SiphonManaI")
					 .WithSpecificConfig(3, 0.05f, 0.15f).WithSpecificCoolDown(5).WithRarity(TalentRarity.COMMON));
				
				AddTalent(new SiphonMana("SiphonManaII", "UI/Talents/Mage/SiphonManaII", 2)
					 .WithSpecificConfig(4, 0.1f, 0.25f).WithSpecificCoolDown(5).WithRarity(TalentRarity.RARE));
				
				AddTalent(new SiphonMana("GreaterSiphonMana", "UI/Talents/Mage/GreaterSiphonMana", 3)
					 .WithSpecificConfig(5, 0.2f, 0.5f, true).WithSpecificCoolDown(5).WithRarity(TalentRarity.LEGENDARY));
      
      // Runs after the last AddTalent so every talent above exists when the lookup is built; new
      // talents belong above this line.
      BuildTalentsByIdAndLvlMap();
      
			// id has to be assigned before byType.Add, which reads it as the key. Because
			// registration happens in the constructor, each new Mage() adds itself under Id.Mage
			// again.
			this.id = Id.Mage;
      byType.Add(id, this);
    }

	/// <summary>
	/// The base setup runs before the race spell is added. Humans and Naga get FireFlare, Dwarves
	/// and Vinscians get LightningShock, and Elves, Otwoks and Trolls get WaterSplash. Any other
	/// race gets no starting spell from this method.
	/// </summary>
	public override void ApplyOnCharacterCreation(Entity e, Race r)
	{
		base.ApplyOnCharacterCreation(e, r);
		
		if (r == Race.Human) {
			e.AddSpell(SpellRepository.FireFlare);
		}
		
		else if (r == Race.Dwarf) {
		  e.AddSpell(SpellRepository.LightningShock);
		}
		
		else if (r == Race.Elf) {
		  e.AddSpell(SpellRepository.WaterSplash);
		}
		
		else if (r == Race.Naga) {
		  e.AddSpell(SpellRepository.FireFlare);	
		}
		
		else if (r == Race.Otwok) {
		  e.AddSpell(SpellRepository.WaterSplash);
		}
		
		else if (r == Race.Troll) {
		  e.AddSpell(SpellRepository.WaterSplash);
		}
		
		else if (r == Race.Vinscian) {
		  e.AddSpell(SpellRepository.LightningShock);
		}
		
		// Runs after the race spell is added, so the new spell gets mapped too. It walks every
		// known spell, not just that one, and calls MapUsable once for each slot a spell reports,
		// so a spell reporting no slots stays off the bar. Non-player entities skip this step.
		if (e is Player) {
	   		Player p = e as Player;
	   		foreach (var kS in p.knownSpells) {
	   			foreach (int i in kS.GetActionBarSlotsUsed()) {
	   				GameManager.instance.GetCurrentlyActiveActionBar().MapUsable(kS, i);
	   			}
	   		}
		}
	}
	
	public override ItemType[] GetFavoredItemTypes()
	{
		return FAVORED_ITEM_TYPES;
	}
	
	/// <summary>
	/// The school type is never read, so a Mage accepts spells from every school.
	/// </summary>
	public override bool CanLearnSpellsFromSchoolType(SpellTemplate.SchoolType schoolType)
	{
		return true;
	}
}

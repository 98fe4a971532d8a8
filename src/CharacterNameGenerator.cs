/*
 * Keeps a lazily built static table of character names, indexed first by gender and then by race,
 * and hands out a random entry from it. GenerateName is the only public entry point: on its first
 * call it triggers CheckStructure, which builds an empty list for every gender and playable race
 * pair and then fills lists through RegisterName. After that, every call reads the same shared
 * table and picks an index with Unity's random generator. Nothing ever removes a name, so one name
 * can be returned many times. The table is public, so other code can read or replace it between
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Helper class which generates names based on sex/gender and race.
 * It stores a bunch of names and returns them.
 */ 
public class CharacterNameGenerator {
    /// <summary>
    /// Shared table, gender to race to names. It stays null until the first GenerateName call.
    /// Lookups use the Gender and Race objects' own equality, so a key passed in must match one of
    /// the objects that GetGenders and GetPlayableRaces returned when the table was built.
    /// </summary>
    public static Dictionary<Gender, Dictionary<Race, List<string>>> namesAvailable;

    /// <summary>
    /// Returns one name at random for the given gender and race. A pair missing from the table
    /// makes the dictionary indexer throw KeyNotFoundException rather than returning null.
    /// </summary>
    public static string GenerateName(Gender characterGender, Race characterRace)
    {
        // The table is built only when this null check fails. CheckStructure is therefore called
        // at most once per null table, and its registrations are not repeated.
        if(namesAvailable == null)
        {
            CheckStructure();
        }
        // Both indexers throw if the gender or the race was not a key when the table was built. An
        // example is a race that is not in GetPlayableRaces.
        List<string> availableNames = namesAvailable[characterGender][characterRace];
        // Random.Range with integer bounds excludes the maximum, so the index runs from 0 to Count
        // minus 1. For the male Human list of 23 names the index is in 0..22, and a roll of 3
        // gives "Roc". A pair whose list got no names makes Range(0, 0) return 0, and indexing the
        // empty list then throws ArgumentOutOfRangeException.
        return availableNames[Random.Range(0, availableNames.Count)];
    }

    /// <summary>
    /// Appends one name to the list for a gender and race pair. It assumes CheckStructure has
    /// already created both dictionary levels. The list does not check for duplicates, so a name
    /// registered twice for the same pair is twice as likely to be picked.
    /// </summary>
    private static void RegisterName(Gender characterGender, Race characterRace, string name)
    {
        // Throws KeyNotFoundException if the gender or race has no entry, for example a race left
        // out of GetPlayableRaces.
        namesAvailable[characterGender][characterRace].Add(name);
    }

    /// <summary>
    /// Creates the nested table when it is null, with one empty list for each gender and playable
    /// race pair. It then registers the fixed name set below.
    /// </summary>
    private static void CheckStructure()
    {
        // A table that already exists is left as it is. The registrations that follow the if still
        // run, though, and they append to whatever lists are already there.
        if (namesAvailable == null)
        {
            // The outer map gets exactly the genders returned by Gender.GetGenders(). Any gender
            // that gets no names below keeps empty inner lists.
            namesAvailable = new Dictionary<Gender, Dictionary<Race, List<string>>>();

            // Each gender gets its own inner dictionary and its own lists. Changing one gender's
            // lists therefore never affects another gender's lists, even where the names are the
            // same.
            foreach (Gender gender in Gender.GetGenders())
            {
                namesAvailable.Add(gender, new Dictionary<Race, List<string>>());
                // Only races returned by GetPlayableRaces get a list. Registering or asking for
                // any other race throws.
                foreach (Race race in Race.GetPlayableRaces())
                {
                    // An initial capacity of 40 is above the largest group registered below, which
                    // has 34 names. None of these lists has to grow during setup.
                    namesAvailable[gender].Add(race, new List<string>(40));
                }

                
            }
        }
        // Male Human names, 23 entries covering indexes 0 to 22. The order of registration sets
        // each name's index in its list, but every index is equally likely to be picked.
        RegisterName(Gender.MALE, Race.Human, "Jackloc");
        RegisterName(Gender.MALE, Race.Human, "Tachard");
        RegisterName(Gender.MALE, Race.Human, "Ferumtom");
        RegisterName(Gender.MALE, Race.Human, "Roc");
        RegisterName(Gender.MALE, Race.Human, "Chaelber");
        RegisterName(Gender.MALE, Race.Human, "Hildiloc");
        RegisterName(Gender.MALE, Race.Human, "Mas");
        RegisterName(Gender.MALE, Race.Human, "Rocfrith");
        RegisterName(Gender.MALE, Race.Human, "Leofmar");
        RegisterName(Gender.MALE, Race.Human, "Lescome");
        RegisterName(Gender.MALE, Race.Human, "Hewdoswith");
        RegisterName(Gender.MALE, Race.Human, "Sylcan");
        RegisterName(Gender.MALE, Race.Human, "Velldoc");
        RegisterName(Gender.MALE, Race.Human, "Cardon");
        RegisterName(Gender.MALE, Race.Human, "Garven");
        RegisterName(Gender.MALE, Race.Human, "Riven");
        RegisterName(Gender.MALE, Race.Human, "Ferthlen");
        RegisterName(Gender.MALE, Race.Human, "Sigtom");
        RegisterName(Gender.MALE, Race.Human, "Macbeorth");
        RegisterName(Gender.MALE, Race.Human, "Ferumsung");
        RegisterName(Gender.MALE, Race.Human, "Rahfrith");
        RegisterName(Gender.MALE, Race.Human, "Theodtine");
        RegisterName(Gender.MALE, Race.Human, "Acarmeri");
        // Male Dwarf names, 19 entries.
        RegisterName(Gender.MALE, Race.Dwarf, "Mosorg");
        RegisterName(Gender.MALE, Race.Dwarf, "Kondar");
        RegisterName(Gender.MALE, Race.Dwarf, "Gardur");
        RegisterName(Gender.MALE, Race.Dwarf, "Dringril");
        RegisterName(Gender.MALE, Race.Dwarf, "Arggo");
        RegisterName(Gender.MALE, Race.Dwarf, "Thic");
        RegisterName(Gender.MALE, Race.Dwarf, "Argthor");
        RegisterName(Gender.MALE, Race.Dwarf, "Linthic");
        RegisterName(Gender.MALE, Race.Dwarf, "Gugimthi");
        RegisterName(Gender.MALE, Race.Dwarf, "Rukgil");
        RegisterName(Gender.MALE, Race.Dwarf, "Mekbul");
        RegisterName(Gender.MALE, Race.Dwarf, "Zadyur");
        RegisterName(Gender.MALE, Race.Dwarf, "Thorkjal");
        RegisterName(Gender.MALE, Race.Dwarf, "Moithu");
        RegisterName(Gender.MALE, Race.Dwarf, "Tybthu");
        RegisterName(Gender.MALE, Race.Dwarf, "Ragar");
        RegisterName(Gender.MALE, Race.Dwarf, "Muthor");
        RegisterName(Gender.MALE, Race.Dwarf, "Rukdro");
        RegisterName(Gender.MALE, Race.Dwarf, "Duumkhar");
        // Male Troll names, 20 entries.
        RegisterName(Gender.MALE, Race.Troll, "Huthang");
        RegisterName(Gender.MALE, Race.Troll, "Chophelm");
        RegisterName(Gender.MALE, Race.Troll, "Wolfratthe");
        RegisterName(Gender.MALE, Race.Troll, "Targror");
        RegisterName(Gender.MALE, Race.Troll, "Cynthor");
        RegisterName(Gender.MALE, Race.Troll, "Thrythtor");
        RegisterName(Gender.MALE, Race.Troll, "Aldkrom");
        RegisterName(Gender.MALE, Race.Troll, "Takfledhrun");
        RegisterName(Gender.MALE, Race.Troll, "Wiggradwolf");
        RegisterName(Gender.MALE, Race.Troll, "Freyathang");
        RegisterName(Gender.MALE, Race.Troll, "Takguth");
        RegisterName(Gender.MALE, Race.Troll, "Kromsig");
        RegisterName(Gender.MALE, Race.Troll, "Neonferth");
        RegisterName(Gender.MALE, Race.Troll, "Wigcro");
        RegisterName(Gender.MALE, Race.Troll, "Krotheod");
        RegisterName(Gender.MALE, Race.Troll, "Coordrak");
        RegisterName(Gender.MALE, Race.Troll, "Carefled");
        RegisterName(Gender.MALE, Race.Troll, "Ferthlaf");
        RegisterName(Gender.MALE, Race.Troll, "Thundrargto");
        RegisterName(Gender.MALE, Race.Troll, "Fridbur");
        // Male Vinscian names, 31 entries. The female Vinscian group below repeats these same 31
        // strings in the same order, so both genders draw from identical pools.
        RegisterName(Gender.MALE, Race.Vinscian, "Flameglider");
        RegisterName(Gender.MALE, Race.Vinscian, "Moonrage");
        RegisterName(Gender.MALE, Race.Vinscian, "Hawktree");
        RegisterName(Gender.MALE, Race.Vinscian, "Leafmight");
        RegisterName(Gender.MALE, Race.Vinscian, "Huntoak");
        RegisterName(Gender.MALE, Race.Vinscian, "Silvereyes");
        RegisterName(Gender.MALE, Race.Vinscian, "Bushjaw");
        RegisterName(Gender.MALE, Race.Vinscian, "Mournthunder");
        RegisterName(Gender.MALE, Race.Vinscian, "Mournefall");
        RegisterName(Gender.MALE, Race.Vinscian, "Wulfspear");
        RegisterName(Gender.MALE, Race.Vinscian, "Hearthair");
        RegisterName(Gender.MALE, Race.Vinscian, "Sandsun");
        RegisterName(Gender.MALE, Race.Vinscian, "Chaseshine");
        RegisterName(Gender.MALE, Race.Vinscian, "Thunderrage");
        RegisterName(Gender.MALE, Race.Vinscian, "Mazeglider");
        RegisterName(Gender.MALE, Race.Vinscian, "Stormrunner");
        RegisterName(Gender.MALE, Race.Vinscian, "Moonseeker");
        RegisterName(Gender.MALE, Race.Vinscian, "Swordancer");
        RegisterName(Gender.MALE, Race.Vinscian, "Lipsmaw");
        RegisterName(Gender.MALE, Race.Vinscian, "Falconpicker");
        RegisterName(Gender.MALE, Race.Vinscian, "Dragoneyes");
        RegisterName(Gender.MALE, Race.Vinscian, "Rainscape");
        RegisterName(Gender.MALE, Race.Vinscian, "Forgeheart");
        RegisterName(Gender.MALE, Race.Vinscian, "Shieldpaw");
        RegisterName(Gender.MALE, Race.Vinscian, "Starborn");
        RegisterName(Gender.MALE, Race.Vinscian, "Darkarrow");
        RegisterName(Gender.MALE, Race.Vinscian, "Tallfur");
        RegisterName(Gender.MALE, Race.Vinscian, "Hunterglaze");
        RegisterName(Gender.MALE, Race.Vinscian, "Springfur");
        RegisterName(Gender.MALE, Race.Vinscian, "Firechase");
        RegisterName(Gender.MALE, Race.Vinscian, "Yellowbitter");
        // Male Elf names, 17 entries, the smallest male group.
        RegisterName(Gender.MALE, Race.Elf, "Galadel");
        RegisterName(Gender.MALE, Race.Elf, "Lesedhel");
        RegisterName(Gender.MALE, Race.Elf, "Dhonae");
        RegisterName(Gender.MALE, Race.Elf, "Dalul");
        RegisterName(Gender.MALE, Race.Elf, "Tyhirgal");
        RegisterName(Gender.MALE, Race.Elf, "Mondol");
        RegisterName(Gender.MALE, Race.Elf, "Dagrin");
        RegisterName(Gender.MALE, Race.Elf, "Finran");
        RegisterName(Gender.MALE, Race.Elf, "Lalad");
        RegisterName(Gender.MALE, Race.Elf, "Thadhros");
        RegisterName(Gender.MALE, Race.Elf, "Ildath");
        RegisterName(Gender.MALE, Race.Elf, "Gordhal");
        RegisterName(Gender.MALE, Race.Elf, "Hirfin");
        RegisterName(Gender.MALE, Race.Elf, "Drelrandir");
        RegisterName(Gender.MALE, Race.Elf, "Thalal");
        RegisterName(Gender.MALE, Race.Elf, "Quenam");
        RegisterName(Gender.MALE, Race.Elf, "Valad");
        // Male Naga names, 20 entries.
        RegisterName(Gender.MALE, Race.Naga, "Lithdoom");
        RegisterName(Gender.MALE, Race.Naga, "Retharg");
        RegisterName(Gender.MALE, Race.Naga, "Sucgor");
        RegisterName(Gender.MALE, Race.Naga, "Neusarg");
        RegisterName(Gender.MALE, Race.Naga, "Skelorg");
        RegisterName(Gender.MALE, Race.Naga, "Thildvaror");
        RegisterName(Gender.MALE, Race.Naga, "Fronsilam");
        RegisterName(Gender.MALE, Race.Naga, "Raumver");
        RegisterName(Gender.MALE, Race.Naga, "Varorbub");
        RegisterName(Gender.MALE, Race.Naga, "Moyent");
        RegisterName(Gender.MALE, Race.Naga, "Shaver");
        RegisterName(Gender.MALE, Race.Naga, "Alriax");
        RegisterName(Gender.MALE, Race.Naga, "Krul");
        RegisterName(Gender.MALE, Race.Naga, "Lordrac");
        RegisterName(Gender.MALE, Race.Naga, "Aro");
        RegisterName(Gender.MALE, Race.Naga, "Xymali");
        RegisterName(Gender.MALE, Race.Naga, "Gruktalor");
        RegisterName(Gender.MALE, Race.Naga, "Ganorsto");
        RegisterName(Gender.MALE, Race.Naga, "Gaash");
        RegisterName(Gender.MALE, Race.Naga, "Rargmo");
        // Male Otwok names, 34 entries. This is the largest group, and it is still under the list
        // capacity of 40. The female Otwok group repeats the same strings.
        RegisterName(Gender.MALE, Race.Otwok, "Beardthorn");
        RegisterName(Gender.MALE, Race.Otwok, "Elmfoot");
        RegisterName(Gender.MALE, Race.Otwok, "Herbleaf");
        RegisterName(Gender.MALE, Race.Otwok, "Herblimb");
        RegisterName(Gender.MALE, Race.Otwok, "Honeyrowan");
        RegisterName(Gender.MALE, Race.Otwok, "Lowthorn");
        RegisterName(Gender.MALE, Race.Otwok, "Oakskin");
        RegisterName(Gender.MALE, Race.Otwok, "Quickbeam");
        RegisterName(Gender.MALE, Race.Otwok, "Winterholly");
        RegisterName(Gender.MALE, Race.Otwok, "Woodlimb");
        RegisterName(Gender.MALE, Race.Otwok, "Baldherb");
        RegisterName(Gender.MALE, Race.Otwok, "Birchmane");
        RegisterName(Gender.MALE, Race.Otwok, "Cedarfoot");
        RegisterName(Gender.MALE, Race.Otwok, "Elmstaff");
        RegisterName(Gender.MALE, Race.Otwok, "Farwillow");
        RegisterName(Gender.MALE, Race.Otwok, "Faryew");
        RegisterName(Gender.MALE, Race.Otwok, "Skinberry");
        RegisterName(Gender.MALE, Race.Otwok, "Smilemoss");
        RegisterName(Gender.MALE, Race.Otwok, "Strangerowan");
        RegisterName(Gender.MALE, Race.Otwok, "Weedbone");
        RegisterName(Gender.MALE, Race.Otwok, "Winteryew");
        RegisterName(Gender.MALE, Race.Otwok, "Beardstaff");
        RegisterName(Gender.MALE, Race.Otwok, "Bloomskin");
        RegisterName(Gender.MALE, Race.Otwok, "Branchmane");
        RegisterName(Gender.MALE, Race.Otwok, "Brownroot");
        RegisterName(Gender.MALE, Race.Otwok, "Elmthicket");
        RegisterName(Gender.MALE, Race.Otwok, "Footseed");
        RegisterName(Gender.MALE, Race.Otwok, "Legvine");
        RegisterName(Gender.MALE, Race.Otwok, "Legwood");
        RegisterName(Gender.MALE, Race.Otwok, "Shrubmarrow");
        RegisterName(Gender.MALE, Race.Otwok, "Skinbush");
        RegisterName(Gender.MALE, Race.Otwok, "Springbraid");
        RegisterName(Gender.MALE, Race.Otwok, "Weedmane");
        RegisterName(Gender.MALE, Race.Otwok, "Youngoak");
        // Female names start here. The female Human group has 16 entries. "Riven" appears in both
        // the male and female Human lists, so either gender can get it.
        RegisterName(Gender.FEMALE, Race.Human, "Riven");
        RegisterName(Gender.FEMALE, Race.Human, "Leofmeri");
        RegisterName(Gender.FEMALE, Race.Human, "Oni");
        RegisterName(Gender.FEMALE, Race.Human, "Nichell");
        RegisterName(Gender.FEMALE, Race.Human, "Beorthphia");
        RegisterName(Gender.FEMALE, Race.Human, "Riebri");
        RegisterName(Gender.FEMALE, Race.Human, "Serephia");
        RegisterName(Gender.FEMALE, Race.Human, "Lika");
        RegisterName(Gender.FEMALE, Race.Human, "Thora");
        RegisterName(Gender.FEMALE, Race.Human, "Chela");
        RegisterName(Gender.FEMALE, Race.Human, "Edge");
        RegisterName(Gender.FEMALE, Race.Human, "Thoa");
        RegisterName(Gender.FEMALE, Race.Human, "Bririd");
        RegisterName(Gender.FEMALE, Race.Human, "Rialdi");
        RegisterName(Gender.FEMALE, Race.Human, "Hese");
        RegisterName(Gender.FEMALE, Race.Human, "Everleofu");
        // Female Dwarf names, 13 entries.
        RegisterName(Gender.FEMALE, Race.Dwarf, "Grimgnau");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Gadi");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Umda");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Mebrand");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Gasbrand");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Ami");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Franthau");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Yurga");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Harnu");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Indar");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Thadra");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Musdu");
        RegisterName(Gender.FEMALE, Race.Dwarf, "Darli");
        // Female Troll names, 16 entries.
        RegisterName(Gender.FEMALE, Race.Troll, "Thakkra");
        RegisterName(Gender.FEMALE, Race.Troll, "Thakthak");
        RegisterName(Gender.FEMALE, Race.Troll, "Rinarga");
        RegisterName(Gender.FEMALE, Race.Troll, "Kaburi");
        RegisterName(Gender.FEMALE, Race.Troll, "Hildekrumme");
        RegisterName(Gender.FEMALE, Race.Troll, "Warcea");
        RegisterName(Gender.FEMALE, Race.Troll, "Crofrita");
        RegisterName(Gender.FEMALE, Race.Troll, "Anvora");
        RegisterName(Gender.FEMALE, Race.Troll, "Granda");
        RegisterName(Gender.FEMALE, Race.Troll, "Grunkilda");
        RegisterName(Gender.FEMALE, Race.Troll, "Laka");
        RegisterName(Gender.FEMALE, Race.Troll, "Hrunva");
        RegisterName(Gender.FEMALE, Race.Troll, "Se");
        RegisterName(Gender.FEMALE, Race.Troll, "Cwen");
        RegisterName(Gender.FEMALE, Race.Troll, "Awaruwen");
        RegisterName(Gender.FEMALE, Race.Troll, "Wirak");
        // Female Vinscian names: the same 31 strings as the male Vinscian group, registered into
        // this gender's own separate list.
        RegisterName(Gender.FEMALE, Race.Vinscian, "Flameglider");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Moonrage");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Hawktree");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Leafmight");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Huntoak");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Silvereyes");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Bushjaw");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Mournthunder");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Mournefall");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Wulfspear");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Hearthair");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Sandsun");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Chaseshine");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Thunderrage");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Mazeglider");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Stormrunner");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Moonseeker");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Swordancer");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Lipsmaw");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Falconpicker");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Dragoneyes");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Rainscape");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Forgeheart");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Shieldpaw");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Starborn");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Darkarrow");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Tallfur");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Hunterglaze");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Springfur");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Firechase");
        RegisterName(Gender.FEMALE, Race.Vinscian, "Yellowbitter");
        // Female Elf names, 12 entries, the smallest group of all. Random.Range(0, 12) picks among
        // them.
        RegisterName(Gender.FEMALE, Race.Elf, "Amthirda");
        RegisterName(Gender.FEMALE, Race.Elf, "Drielrien");
        RegisterName(Gender.FEMALE, Race.Elf, "Malgriel");
        RegisterName(Gender.FEMALE, Race.Elf, "Lindrel");
        RegisterName(Gender.FEMALE, Race.Elf, "Uilosiel");
        RegisterName(Gender.FEMALE, Race.Elf, "Leberien");
        RegisterName(Gender.FEMALE, Race.Elf, "Uilha");
        RegisterName(Gender.FEMALE, Race.Elf, "Ingana");
        RegisterName(Gender.FEMALE, Race.Elf, "Gnorvariel");
        RegisterName(Gender.FEMALE, Race.Elf, "Tehelien");
        RegisterName(Gender.FEMALE, Race.Elf, "Imdurien");
        RegisterName(Gender.FEMALE, Race.Elf, "Riamariel");
        // Female Naga names, 16 entries.
        RegisterName(Gender.FEMALE, Race.Naga, "Ila");
        RegisterName(Gender.FEMALE, Race.Naga, "Eu");
        RegisterName(Gender.FEMALE, Race.Naga, "Ulasa");
        RegisterName(Gender.FEMALE, Race.Naga, "Amdreal");
        RegisterName(Gender.FEMALE, Race.Naga, "Balla");
        RegisterName(Gender.FEMALE, Race.Naga, "Ubia");
        RegisterName(Gender.FEMALE, Race.Naga, "Sothsau");
        RegisterName(Gender.FEMALE, Race.Naga, "Talorra");
        RegisterName(Gender.FEMALE, Race.Naga, "Sarothu");
        RegisterName(Gender.FEMALE, Race.Naga, "Nockka");
        RegisterName(Gender.FEMALE, Race.Naga, "Mene");
        RegisterName(Gender.FEMALE, Race.Naga, "Vaimil");
        RegisterName(Gender.FEMALE, Race.Naga, "Rukula");
        RegisterName(Gender.FEMALE, Race.Naga, "Ulfcthu");
        RegisterName(Gender.FEMALE, Race.Naga, "Santhra");
        RegisterName(Gender.FEMALE, Race.Naga, "Sothctha");
        // Female Otwok names: the same 34 strings as the male Otwok group. This is the last
        // registration, so both genders' lists for all seven races are filled once this block
        // finishes.
        RegisterName(Gender.FEMALE, Race.Otwok, "Beardthorn");
        RegisterName(Gender.FEMALE, Race.Otwok, "Elmfoot");
        RegisterName(Gender.FEMALE, Race.Otwok, "Herbleaf");
        RegisterName(Gender.FEMALE, Race.Otwok, "Herblimb");
        RegisterName(Gender.FEMALE, Race.Otwok, "Honeyrowan");
        RegisterName(Gender.FEMALE, Race.Otwok, "Lowthorn");
        RegisterName(Gender.FEMALE, Race.Otwok, "Oakskin");
        RegisterName(Gender.FEMALE, Race.Otwok, "Quickbeam");
        RegisterName(Gender.FEMALE, Race.Otwok, "Winterholly");
        RegisterName(Gender.FEMALE, Race.Otwok, "Woodlimb");
        RegisterName(Gender.FEMALE, Race.Otwok, "Baldherb");
        RegisterName(Gender.FEMALE, Race.Otwok, "Birchmane");
        RegisterName(Gender.FEMALE, Race.Otwok, "Cedarfoot");
        RegisterName(Gender.FEMALE, Race.Otwok, "Elmstaff");
        RegisterName(Gender.FEMALE, Race.Otwok, "Farwillow");
        RegisterName(Gender.FEMALE, Race.Otwok, "Faryew");
        RegisterName(Gender.FEMALE, Race.Otwok, "Skinberry");
        RegisterName(Gender.FEMALE, Race.Otwok, "Smilemoss");
        RegisterName(Gender.FEMALE, Race.Otwok, "Strangerowan");
        RegisterName(Gender.FEMALE, Race.Otwok, "Weedbone");
        RegisterName(Gender.FEMALE, Race.Otwok, "Winteryew");
        RegisterName(Gender.FEMALE, Race.Otwok, "Beardstaff");
        RegisterName(Gender.FEMALE, Race.Otwok, "Bloomskin");
        RegisterName(Gender.FEMALE, Race.Otwok, "Branchmane");
        RegisterName(Gender.FEMALE, Race.Otwok, "Brownroot");
        RegisterName(Gender.FEMALE, Race.Otwok, "Elmthicket");
        RegisterName(Gender.FEMALE, Race.Otwok, "Footseed");
        RegisterName(Gender.FEMALE, Race.Otwok, "Legvine");
        RegisterName(Gender.FEMALE, Race.Otwok, "Legwood");
        RegisterName(Gender.FEMALE, Race.Otwok, "Shrubmarrow");
        RegisterName(Gender.FEMALE, Race.Otwok, "Skinbush");
        RegisterName(Gender.FEMALE, Race.Otwok, "Springbraid");
        RegisterName(Gender.FEMALE, Race.Otwok, "Weedmane");
        RegisterName(Gender.FEMALE, Race.Otwok, "Youngoak");
    }
}

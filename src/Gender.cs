/*
 * Two fixed genders, each registered on construction in an Id map and a set; ById and GetGenders
 * read those, and ToString gives the localized name from the prefix plus the enum name.
 */
using System.Collections.Generic;
using SmartLocalization;

public class Gender {

	private static readonly string I18N_GENDER_PREFIX = "game.mainMenu.chooseGender.";
	
	public enum Id {
		Male = 0,
		Female  = 1
	}

	public static Gender MALE = new Gender(Id.Male);
	public static Gender FEMALE = new Gender(Id.Female);

	public Id id;

	static Dictionary<Id,Gender> byId;
	static HashSet<Gender> availableGenders;

	/// <summary>
	/// Creates the collections lazily; a duplicate Id throws from Dictionary.Add.
	/// </summary>
	public Gender(Id id) {
		this.id = id;
		if (byId == null) {
			byId = new Dictionary<Id, Gender>();
		}
		byId.Add(this.id, this);
		if (availableGenders == null) {
			availableGenders = new HashSet<Gender>();
		}
		availableGenders.Add(this);
	}

    public static Gender ById(Id id) {
		return byId[id];
	}

	public static HashSet<Gender> GetGenders(){
		return availableGenders;
	}

	public override string ToString() {
        return LanguageManager.Instance.GetTextValue(I18N_GENDER_PREFIX + id.ToString());
	}
}

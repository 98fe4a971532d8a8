/*
 * Keeps a registry of the three temperatures with one instance for each Id, and groups them into
 * arrays. The constructor adds each instance to a static dictionary and list, creating both on
 * first use; GetById and AllTemperatures read them.
 */
using System.Collections.Generic;

/// <summary>
/// The temperature of a map tile.
/// </summary>
public class Temperature {

    public enum Id{Cold, Temperate, Hot}

    public struct IdEnumComparer : IEqualityComparer<Id> {
        public bool Equals(Id x, Id y){
            return x == y;
        }

        public int GetHashCode(Id obj){
            return (int)obj;
        }
    }
    
    public static readonly Temperature Cold = new Temperature(Id.Cold);
    public static readonly Temperature Temperate = new Temperature(Id.Temperate);
    public static readonly Temperature Hot = new Temperature(Id.Hot);


    /// <summary>
    /// Lists Hot, Temperate, Cold, the reverse of the construction order that AllTemperatures
    /// returns.
    /// </summary>
    public static readonly Temperature[] ALL_WM_TEMPERATURES = {Hot,Temperate,Cold};

    public static readonly Temperature[] HOT = {Hot};
    public static readonly Temperature[] TEMPERATE = {Temperate};
    public static readonly Temperature[] COLD = {Cold};

    /// <summary>
    /// Must stay without an initializer: it is declared after the instances, so an initializer
    /// would run after them and replace the filled dictionary, making GetById throw.
    /// </summary>
    private static Dictionary<Id, Temperature> byId;
    private static List<Temperature> allTemeratures;

   
    /// <summary>
    /// The temperature's id
    /// </summary>
    public Id id;

    

    public Temperature(Id id){
        this.id = id;
        if(byId == null){
            byId = new Dictionary<Id, Temperature>(default(IdEnumComparer));
					allTemeratures = new List<Temperature>();
				}
        // Throws ArgumentException if the same id is constructed twice.
        byId.Add(id,this);
		allTemeratures.Add(this);
    }

    public static Temperature GetById(Id id){
        return byId[id];
    }

	public static List<Temperature> AllTemperatures() {
		return allTemeratures;
	}
}

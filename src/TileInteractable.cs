/*
 * Base for objects placed on a tile. SetUp binds the object to a tile and a type id and parents it
 * there. The virtual members default to no persistence and no interaction, and subclasses override
 * what they need. Descriptions and text-to-id parsing both go through the Id enum names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SmartLocalization;

public class TileInteractable : MonoBehaviour, IDescribable
{
    protected static readonly string I18N_INTERACTABLE_DESCRIPTION_PREFIX = "interactable.desc.";


    public enum Id { None, OrbOfFate,
        ShadowFieldedTandor, ShadowFieldedLuminthal, ShadowFieldedPrrunsen, ShadowFieldedWuthurr,ShadowFieldedKruztum,
        CheapRiverFerry, FairRiverFerry, ExpensiveRiverFerry, Shelter, InsectoidThrone, Forge,
        DoorOpeningLever, WoodenChest, GoldenChest, OpenTheShadowGate, FinalPortalShadowPillar,
        AncientAltarOfTheArcane, AncientAltarOfTheWarrior, AncientAltarOfTheNimble};

    protected Tile location;
    protected Id id;
    public bool wasExploredFlag;

    public Id GetInteractableId()
    {
        return id;
    }

    
    public virtual void SetUp(Tile location, Id type)
    {
        this.location = location;
        id = type;
        wasExploredFlag = false;
        // Parenting and then zeroing the local position place the object exactly on its tile.
        gameObject.transform.SetParent(location.gameObject.transform);
        gameObject.transform.localPosition = new Vector3(0,0,0);
    }

    public virtual string Describe(Entity actor)
    {
        // The key is the prefix plus the enum name, for example interactable.desc.Forge.
        return  LanguageManager.Instance.GetTextValue( I18N_INTERACTABLE_DESCRIPTION_PREFIX + id.ToString());
    }

    protected static Dictionary<string, Id> typeByLabel;
    /// <summary>
    /// The label table is built once from every Id name; unknown labels throw KeyNotFoundException.
    /// </summary>
    public static Id GetByIdText(string typeLabel)
    {
        if (typeByLabel == null)
        {
            typeByLabel = new Dictionary<string, Id>();
            foreach (Id type in System.Enum.GetValues(typeof(Id)))
            {
                typeByLabel.Add(type.ToString(), type);
            }
        }
        return typeByLabel[typeLabel];
    }


    public virtual object GetPersistantInformation()
    {
        // Null means there is nothing to save; Shelter overrides this pair.
        return null;
    }

    public virtual void SetUpPersistantInformation(object persistentInformation)
    { }

    public virtual bool CanInteract(Entity actor, bool informWhenCantInteract)
    {
        return false;
    }

    public virtual bool Interact(Entity e)
    
    {
        return false;
    }



}

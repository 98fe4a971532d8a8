/*
 * A world-map shelter that fully restores a player who walks into it. Its sprite is loaded from
 * Resources by the shelterLocation enum name, both when the property is set and again in Start.
 * Only that enum is saved and restored as persistent information, and restoring it goes through
 * the setter, so reloading a shelter also reloads its sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Shelter : TileInteractable
{
    
    private static readonly string I18N_APROACH_SHELTER = "interactable.shelter.aproach";

    public SpriteRenderer shelterRenderer;
    private static readonly string SHELTER_SPRITE_LOCATION_BASE = "Interactable/WorldMap/Shelters/shelter_";

    public enum ShelterLocation { snow, plains, desert, forest };
    private ShelterLocation _shelterLocation;


    public ShelterLocation shelterLocation
    {
        get { return _shelterLocation; }
        set {
            // The path is the base plus the enum name, for example shelter_desert; the value is
            // stored even when the load fails.
            shelterRenderer.sprite = Resources.Load<Sprite>(SHELTER_SPRITE_LOCATION_BASE + value.ToString());
            if(shelterRenderer.sprite == null)
            {
                Debug.LogError("Could not load sprite for shelter at: " + SHELTER_SPRITE_LOCATION_BASE + value.ToString());
            }
            _shelterLocation = value; 
        }
    }

    


    private void Start()
    {
        // Loads for whatever value is current, which is snow (the first enum member) if nothing
        // was set.
        shelterRenderer.sprite = Resources.Load<Sprite>(SHELTER_SPRITE_LOCATION_BASE + shelterLocation.ToString());
        if (shelterRenderer.sprite == null) {
            Debug.LogError("Could not load sprite for shelter at: " + SHELTER_SPRITE_LOCATION_BASE + shelterLocation.ToString());
        }
        SortingLayersHelper.UpdateSortingLayers(shelterRenderer.gameObject, transform.position, SortingLayersHelper.INTERACTABLE_PRIORITY);
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D entityCollider)
    {
        Entity e = entityCollider.gameObject.GetComponent<Entity>();
        if (e != null && e is Player)
        {
            float currentFood = e.GetCurrentFoodLevel();
            // The target is one below the maximum food value of the Satiated level. If that
            // maximum is 100, a player at 40 receives 59 and ends at 99.
            float foodForFull = e.race.metabolism.GetMaximumFoodValueForHungryLevel(Metabolism.HungerLevel.Satiated) - 1;

            bool somethingChanged = false;
            if (currentFood < foodForFull)
            {                
                e.ChangeFoodLevel(foodForFull - currentFood, false);
                somethingChanged = true;
            }
            if (e.hitPoints < e.maxHitPoints)
            {
                e.hitPoints = e.maxHitPoints;
                somethingChanged = true;
            }
            // The message appears only when food or hit points actually changed, so a healthy, fed
            // player gets no text.
            if (somethingChanged) {
                e.uiDynamicWorldTextGroup.GenericInform(I18N_APROACH_SHELTER);
            }
        }
    }


    public override object GetPersistantInformation()
    {
        PersistentInfo info = new PersistentInfo();
        info.shelterLocation = shelterLocation;
        return info;
    }

    public override void SetUpPersistantInformation(object persistentInformation)
    {
        shelterLocation = (persistentInformation as PersistentInfo).shelterLocation;
    }

    public class PersistentInfo
    {
        public ShelterLocation shelterLocation;
    }


    protected static Dictionary<string, ShelterLocation> shelterTypeByLabel;
    /// <summary>
    /// The table is built once from the enum names; lookup is case-sensitive and an unknown label
    /// throws KeyNotFoundException.
    /// </summary>
    public static ShelterLocation GetLocationByText( string typeLabel) {
        if (shelterTypeByLabel == null)
        {
            shelterTypeByLabel = new Dictionary<string, ShelterLocation>();
            foreach (ShelterLocation type in System.Enum.GetValues(typeof(ShelterLocation)))
            {
                shelterTypeByLabel.Add(type.ToString(), type);
            }
        }
        return shelterTypeByLabel[typeLabel];
    }
}

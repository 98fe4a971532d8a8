/*
 * Creates tile interactables from prefabs and serves chest settings. Inspector arrays are turned
 * into dictionaries keyed by type: prefabs in Awake, and chest configurations lazily, so
 * GetChestConfig also works if it runs before Awake. CreateNewInteractable instantiates the prefab
 * for an Id and calls SetUp to attach it to its tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TileInteractableManager : MonoBehaviour {
    [System.Serializable]
    public struct TileInteractablePrefabDef
    {
        public TileInteractable.Id type;
        public GameObject prefab;
    }
    public TileInteractablePrefabDef[] interactablePrefabs;

    
    private Dictionary<TileInteractable.Id, GameObject> prefabsByType;

    [System.Serializable]
    public struct ChestConfig
    {
        public Chest.ChestType chestType;
        public float unlockingDificultyModifier;
        public Key.KeyType[] keyTypes;
        public Sprite closedSprite;
        public Sprite openedSprite;
        public AudioClip lockAudio;
        public int minPlusItemLvl;
        public int maxPlusItemLvl;
        public int minPlusModLvl;
        public int maxPlusModLvl;
    }
    public ChestConfig[] possibleConfigurations;
    private Dictionary<Chest.ChestType, ChestConfig> configurationsByChestType;


    private void Awake()
    {
        prefabsByType = new Dictionary<TileInteractable.Id, GameObject>();
        foreach (TileInteractablePrefabDef tipd in interactablePrefabs)
        {
            // Two entries with the same type make Add throw; the same holds for the chest table
            // below.
            prefabsByType.Add(tipd.type, tipd.prefab);
        }

        CheckChestConfigStatus();
    }

    public ChestConfig GetChestConfig(Chest.ChestType chestType)
    {
        CheckChestConfigStatus();
        // A chest type with no configuration throws KeyNotFoundException.
        return configurationsByChestType[chestType];
    }

    private void CheckChestConfigStatus() {
        if (configurationsByChestType == null)
        {
            configurationsByChestType = new Dictionary<Chest.ChestType, ChestConfig>();
            foreach (ChestConfig config in possibleConfigurations)
            {
                configurationsByChestType.Add(config.chestType, config);
            }
        }
    }


    public TileInteractable CreateNewInteractable(Tile location, TileInteractable.Id interactableType)
    {
        // An Id without a prefab throws KeyNotFoundException. The prefab must carry a
        // TileInteractable component or a subclass of it, and that subclass's SetUp override then
        // runs.
        GameObject forPrefab = prefabsByType[interactableType];
        GameObject newThing = GameObject.Instantiate(forPrefab);
        TileInteractable newInteractable = newThing.GetComponent<TileInteractable>();
        newInteractable.SetUp(location, interactableType);
        return newInteractable;
    }
}

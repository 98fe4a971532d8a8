/*
 * Builds the supporters credit grid when the window wakes. Awake indexes the inspector-set
 * configurations by supporter type. It then adds one UISupporter tile per hard-coded name, and
 * each tile takes the frame sprite and localized tooltip of its type. Tiles are created in call
 * order, and that order is the order they are parented into the container.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine.UI;

public class UISupportersWindow : MonoBehaviour {

    /// <summary>
    /// Each type used in Awake needs a matching SupporterConfiguration entry, otherwise the
    /// dictionary lookup throws KeyNotFoundException.
    /// </summary>
    public enum SupporterType {
        Tipper,
        EpicHelper,
        KickStarter,
        Patreon
    }

    /// <summary>
    /// Serializable so the array can be filled in the inspector. i18nToolTipKey is a localization
    /// key resolved in AddSupporter, not the text that is displayed.
    /// </summary>
    [System.Serializable]
    public struct SupporterConfiguration {
        public SupporterType supporterType;
        public Sprite sprite;
        public string i18nToolTipKey;
    }

    public GameObject uiSupporterPrefab;
    public GameObject supporterContainer;
    public SupporterConfiguration[] supporterConfigurations;

    /// <summary>
    /// Built in Awake. Dictionary.Add throws when two configurations share a supporterType, so each
    /// type may appear only once in supporterConfigurations.
    /// </summary>
    private Dictionary<SupporterType, SupporterConfiguration> configsBySupporterType;

    private List<GameObject> supporters; 

    public GridLayoutGroup container;

	// Use this for initialization
	void Awake () {
        configsBySupporterType = new Dictionary<SupporterType, SupporterConfiguration>();
		foreach(SupporterConfiguration sc in supporterConfigurations) {
            configsBySupporterType.Add(sc.supporterType, sc);
        }


        // Every lookup needs a configuration for that type. If one is missing, Awake stops at that
        // call with an exception and no later tiles are created.
        AddSupporter("Backer 01", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 02", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 03", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 04", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 05", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 06", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 07", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 08", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 09", configsBySupporterType[SupporterType.Tipper]);

        AddSupporter("Backer 10", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 11", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 12 ", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 13", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 14", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 15", configsBySupporterType[SupporterType.Tipper]);

        AddSupporter("Backer 16", configsBySupporterType[SupporterType.EpicHelper]);
        AddSupporter("Backer 17", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 18", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 19", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 20", configsBySupporterType[SupporterType.EpicHelper]);

        AddSupporter("Backer 21", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 22", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 23", configsBySupporterType[SupporterType.EpicHelper]);

        AddSupporter("Backer 24", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 25", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 26", configsBySupporterType[SupporterType.Patreon]);

        AddSupporter("Backer 27", configsBySupporterType[SupporterType.EpicHelper]);

        AddSupporter("Backer 28", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 29", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 30", configsBySupporterType[SupporterType.Tipper]);

        AddSupporter("Backer 31", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 32", configsBySupporterType[SupporterType.Patreon]);
        AddSupporter("Backer 33", configsBySupporterType[SupporterType.Patreon]);

        // A name may be added more than once with different types, and each call creates its own
        // tile.
        AddSupporter("Backer 12", configsBySupporterType[SupporterType.EpicHelper]);

        AddSupporter("Backer 34", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 35", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 36", configsBySupporterType[SupporterType.Tipper]);
        AddSupporter("Backer 37", configsBySupporterType[SupporterType.Tipper]);

        AddSupporter("Backer 38", configsBySupporterType[SupporterType.EpicHelper]);
    }
	

    void Start() {

    }

    /// <summary>
    /// Instantiates the prefab, parents it into supporterContainer, and resets local scale after
    /// reparenting. It then hands the tile the type's sprite and the tooltip text looked up from
    /// the key through LanguageManager.
    /// </summary>
    private void AddSupporter(string name, SupporterConfiguration sc) {
        GameObject go = Instantiate<GameObject>(uiSupporterPrefab);
        go.transform.SetParent(supporterContainer.transform);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.GetComponent<UISupporter>().SetUp(name, sc.sprite, LanguageManager.Instance.GetTextValue(sc.i18nToolTipKey));
    }
}

/*
 * Drives the row of status icons. It shows per-effect icons according to effect counts, icons
 * switched by explicit calls, a terrain icon and a road icon chosen from the current world map
 * tile, and flag icons for location and movement states. BuildStructureIfNeeded turns the
 * inspector arrays into lookup dictionaries once; Awake calls it, and several entry points call it
 * again so they work even before Awake has run. VisualyTick blinks an effect's icon in a
 * coroutine, and currentBlinks keeps one flag per effect so that only one blink runs per icon at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStatusEffectsGroup : MonoBehaviour
{

    private static readonly string I18N_ON_ROAD_PREFIX = "on.road.prefix";
    private static readonly string I18N_ON_ROAD_SUFIX = "on.road.sufix";

    /// <summary>
    /// Inspector pairing of an effect id with its icon, used for both the counted list and the
    /// manually switched list.
    /// </summary>
    [System.Serializable]
    public struct UIStatusEffectStruct
    {
        public StatusEffect.Id statusEffectId;
        public UIStatusEffect uiStatusEffect;
    }

    public UIStatusEffectStruct[] uiStatusEffects;
#pragma warning disable 0414
    private Dictionary<StatusEffect.Id, UIStatusEffect> uiStatusEffectsById;
    public UIStatusEffectStruct[] manuallySwitched;
    private Dictionary<StatusEffect.Id, UIStatusEffect> uiManuallySwitchedById;

    [System.Serializable]
    public struct UIWorldMapTerrainStruct
    {
        public FloorConfiguration.Id floorType;
        public Temperature.Id temperature;
        public Sprite icon;
        public string i18nTooltipKey;
    }

    public UIWorldMapTerrainStruct[] uiWorldMapTerrainIcons;
    /// <summary>
    /// Maps floor type, then temperature, to the entry for that pair; it is built from
    /// uiWorldMapTerrainIcons.
    /// </summary>
    private Dictionary<FloorConfiguration.Id, Dictionary<Temperature.Id, UIWorldMapTerrainStruct>> uiWorldMapTerrainStructByFloorAndTemperature;

    public GameObject uiWorldMapTerrainStatus;
    public ToolTip uiWorldMapTerrainStatusToolTip;
    public GameObject uiWorldMapRoadStatus;
    public ToolTip uiWorldMapRoadStatusToolTip;
    public GameObject uiInsideYagxsorTheDevourerStatus;
    public GameObject continuesMove;

    public GameObject uiInsideShadowLandStatus;

    /// <summary>
    /// True while a blink coroutine runs for that effect; while the dictionary is null, the effect
    /// lookups have not been built yet.
    /// </summary>
    private Dictionary<StatusEffect.Id, bool> currentBlinks;
#pragma warning restore 0414

    public void InformInWorldMap()
    {
        uiWorldMapTerrainStatus.SetActive(true);
    }

    /// <summary>
    /// Hides both the terrain and road icons, whereas InformInWorldMap shows only the terrain icon
    /// and leaves the road icon to InformTileChange.
    /// </summary>
    public void InformInDungeon()
    {
        uiWorldMapTerrainStatus.SetActive(false);
        uiWorldMapRoadStatus.SetActive(false);
    }

    public void InformInsideYagxsorTheDevourer()
    {
        uiInsideYagxsorTheDevourerStatus.SetActive(true);
    }

    public void InformOutsideYagxsorTheDevourer()
    {
        uiInsideYagxsorTheDevourerStatus.SetActive(false);
    }

    public void ManuallyOn(StatusEffect.Id id)
    {
        // Relies on the lookup built in Awake. An id absent from manuallySwitched throws
        // KeyNotFoundException here, while the array overload skips such ids.
        uiManuallySwitchedById[id].gameObject.SetActive(true);
    }

    public void ManuallyOff(StatusEffect.Id id)
    {
        uiManuallySwitchedById[id].gameObject.SetActive(false);
    }

    public void ManuallyOff(StatusEffect.Id[] ids)
    {
        foreach (StatusEffect.Id id in ids)
        {
            if (uiManuallySwitchedById.ContainsKey(id))
            {
                ManuallyOff(id);
            }
        }
    }

    public void InformAboutToDoContinusMove()
    {
        continuesMove.SetActive(true);
    }

    public void InformNotAboutToDoContinusMove()
    {
        continuesMove.SetActive(false);
    }

    public void InformInsideShadowLand()
    {
        uiInsideShadowLandStatus.SetActive(true);
    }

    public void InformOutsideShadowLand()
    {
        uiInsideShadowLandStatus.SetActive(false);
    }

    /// <summary>
    /// A world map tile sets the terrain icon, its tooltip and the road icon from the tile's floor
    /// type and temperature; any other tile counts as a dungeon and hides both icons.
    /// </summary>
    public void InformTileChange(Tile tile)
    {
        if (tile is WorldMapTile)
        {
            BuildStructureIfNeeded();

            FloorConfiguration.Id floorTypeId = tile.tileFloor.floorConfigId;
            Temperature.Id temperatureTypeId = tile.tileFloor.floorTemperatureId;
            try
            {
                UIWorldMapTerrainStruct uiWorldMapTerrainStruct = uiWorldMapTerrainStructByFloorAndTemperature[floorTypeId][temperatureTypeId];
                uiWorldMapTerrainStatus.GetComponent<Image>().sprite = uiWorldMapTerrainStruct.icon;
                uiWorldMapTerrainStatusToolTip.SetTooltipText(SmartLocalization.LanguageManager.Instance.GetTextValue(uiWorldMapTerrainStruct.i18nTooltipKey));


                if (((WorldMapTile)tile).HasRoad())
                {
                    uiWorldMapRoadStatus.SetActive(true);
                }
                else
                {
                    uiWorldMapRoadStatus.SetActive(false);
                }
            }
            catch (System.Collections.Generic.KeyNotFoundException)
            {
                // A floor and temperature pair missing from uiWorldMapTerrainIcons, including a
                // known floor with an unknown temperature, only logs this warning and leaves the
                // previous icon, tooltip and road state.
                Debug.LogWarning("Could not find floortype[" + floorTypeId + "] + temperature[" + temperatureTypeId + "] combination!");
            }
        }
        else
        {
            InformInDungeon();
        }
    }

    void Awake()
    {
        BuildStructureIfNeeded();
        // The road tooltip shows the energy saved on roads: a modifier of 0.75 would be formatted
        // as the percentage of 1 - 0.75 = 0.25.
        uiWorldMapRoadStatusToolTip.SetTooltipText(SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ON_ROAD_PREFIX) + TranslateUtils.FormatAsPercentage(1f - Formulas.TERRAIN_ROAD_ENERGY_USE_MODIFIER) + SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_ON_ROAD_SUFIX));
    }

    void BuildStructureIfNeeded()
    {
        // Each lookup is built only once, behind its own null check; a duplicate effect id in
        // either inspector array makes Dictionary.Add throw ArgumentException.
        if (currentBlinks == null)
        {
            currentBlinks = new Dictionary<StatusEffect.Id, bool>();
            uiStatusEffectsById = new Dictionary<StatusEffect.Id, UIStatusEffect>(new StatusEffect.IdEnumComparer());
            foreach (UIStatusEffectStruct pair in uiStatusEffects)
            {
                uiStatusEffectsById.Add(pair.statusEffectId, pair.uiStatusEffect);
                currentBlinks.Add(pair.statusEffectId, false);
            }
        }
        if (uiManuallySwitchedById == null)
        {
            uiManuallySwitchedById = new Dictionary<StatusEffect.Id, UIStatusEffect>(new StatusEffect.IdEnumComparer());
            foreach (UIStatusEffectStruct pair in manuallySwitched)
            {
                uiManuallySwitchedById.Add(pair.statusEffectId, pair.uiStatusEffect);
            }
        }

        if (uiWorldMapTerrainStructByFloorAndTemperature == null)
        {
            uiWorldMapTerrainStructByFloorAndTemperature = new Dictionary<FloorConfiguration.Id, Dictionary<Temperature.Id, UIWorldMapTerrainStruct>>(new FloorConfiguration.IdEnumComparer());
            foreach (UIWorldMapTerrainStruct terrainIconInfo in uiWorldMapTerrainIcons)
            {
                if (!uiWorldMapTerrainStructByFloorAndTemperature.ContainsKey(terrainIconInfo.floorType))
                {
                    uiWorldMapTerrainStructByFloorAndTemperature.Add(terrainIconInfo.floorType, new Dictionary<Temperature.Id, UIWorldMapTerrainStruct>(new Temperature.IdEnumComparer()));
                }
                // Entries that share a floor type go into one inner dictionary keyed by
                // temperature, and a repeated floor and temperature pair throws.
                uiWorldMapTerrainStructByFloorAndTemperature[terrainIconInfo.floorType].Add(terrainIconInfo.temperature, terrainIconInfo);
            }
        }
    }

    /// <summary>
    /// Ids not in uiStatusEffects throw KeyNotFoundException, and a tick that arrives while the
    /// same effect is still blinking is ignored.
    /// </summary>
    public void VisualyTick(StatusEffect.Id statusEffectId)
    {
        UIStatusEffect uiStatusEffect = uiStatusEffectsById[statusEffectId];
        Image image = uiStatusEffect.gameObject.GetComponent<Image>();

        if (!currentBlinks[statusEffectId])
        {
            StartCoroutine(BlinkImage(statusEffectId, image));
        }
    }

    IEnumerator BlinkImage(StatusEffect.Id statusEffectId, Image image)
    {
        currentBlinks[statusEffectId] = true;
        // Dims the icon through 1, 0.85, 0.7 and 0.55, then brightens it through 0.5, 0.65, 0.8
        // and 0.95, waiting 0.02 seconds per step, so the flag clears after about 0.16 seconds.
        for (float f = 1f; f >= 0.5f; f -= 0.15f)
        {
            image.color = new Color(f, f, f);
            yield return new WaitForSeconds(.02f);
        }
        for (float f = .5f; f <= 1f; f += 0.15f)
        {
            image.color = new Color(f, f, f);
            yield return new WaitForSeconds(.02f);
        }
        currentBlinks[statusEffectId] = false;
    }

    public void InformStatusEffects(Dictionary<StatusEffect.Id, int> currentAmountsOfStatusEffects)
    {
        BuildStructureIfNeeded();
        foreach (UIStatusEffectStruct pair in uiStatusEffects)
        {
            // An effect that is missing from the dictionary, or whose count is zero or less, is
            // hidden; effects in the dictionary without a configured icon are ignored.
            if (currentAmountsOfStatusEffects.ContainsKey(pair.statusEffectId) && currentAmountsOfStatusEffects[pair.statusEffectId] > 0)
            {
                InformStatusEffectStarted(pair.statusEffectId);
            }
            else
            {
                InformStatusEffectStoped(pair.statusEffectId);
            }
        }
    }

    private void InformStatusEffectStarted(StatusEffect.Id statusEffectId)
    {
        BuildStructureIfNeeded();
        UIStatusEffect uiStatusEffect = uiStatusEffectsById[statusEffectId];
        uiStatusEffect.gameObject.SetActive(true);
    }

    private void InformStatusEffectStoped(StatusEffect.Id statusEffectId)
    {
        BuildStructureIfNeeded();
        UIStatusEffect uiStatusEffect = uiStatusEffectsById[statusEffectId];
        uiStatusEffect.gameObject.SetActive(false);
    }

}

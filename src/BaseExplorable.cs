/*
 * Abstract base for world-map events explorable on a tile. Each event holds a numeric id, a
 * relative frequency, the terrain and temperature sets it may appear in, and a localization key
 * suffix. Its setters return the same instance, so a definition is built as one chained expression
 * ending with Register, which passes it to ExplorationRepository. Title and description keys are
 * formed by prefixing the suffix with fixed roots. Subclasses supply the effect and the impact
 * lines shown to the player.
 */
using System.Collections.Generic;
using UnityEngine;



public abstract class BaseExplorable : IExplorable
{
    private static readonly string I18N_TITLE = "event.tilte.";
    private static readonly string I18N_DESCRIPTION = "event.description.";
    public ExplorationRepository.ExplorableType explorableType;
    public HashSet<FloorConfiguration> terrainTypesItAppears;
    public HashSet<Temperature> temperatureItAppears;
    protected string i18nForWhenDiscovered;
    public float avgRelativeAmountInAnyGivenTile;
    private int id;
    public BaseExplorable(int id, float averageAmountInAnyGivenTile){
        explorableType = ExplorationRepository.ExplorableType.NonUnique;
        // Each instance gets its own sets copied from the full lists, so by default it may appear
        // in every terrain and temperature.
        terrainTypesItAppears = new HashSet<FloorConfiguration>(FloorConfiguration.ALL_MAP_TERRAINS);
        temperatureItAppears = new HashSet<Temperature>(Temperature.ALL_WM_TEMPERATURES);
        this.avgRelativeAmountInAnyGivenTile = averageAmountInAnyGivenTile;
        this.id = id;
    }

    public BaseExplorable SetUnique(){
        explorableType = ExplorationRepository.ExplorableType.Unique;
        return this;
    }

    public BaseExplorable Register(){
        ExplorationRepository.RegisterExplorable(this);
        return this;
    }

    public BaseExplorable SetAppearsIn(FloorConfiguration[] terrainTypes, Temperature[] temperatures){
        // Replaces both sets outright rather than adding to them.
        terrainTypesItAppears = new HashSet<FloorConfiguration>(terrainTypes);
        temperatureItAppears = new HashSet<Temperature>(temperatures);
        return this;
    }

    public virtual BaseExplorable SetI18NForWhenDiscovered(string i18nForWhenDiscovered){
        this.i18nForWhenDiscovered = i18nForWhenDiscovered;
        return this;
    }

    #region IExplorable implementation

    public int GetId(){
        return id;
    }

    public string GetTranslatedTitle(){
        // The key is the title root plus the suffix; if SetI18NForWhenDiscovered was never called,
        // the suffix is null and only the root is looked up.
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_TITLE + i18nForWhenDiscovered);
    }

    public string GetTranslatedDescription(){
        return SmartLocalization.LanguageManager.Instance.GetTextValue(I18N_DESCRIPTION + i18nForWhenDiscovered);
    }

    #endregion

    public abstract void ApplyAndInformUI(Tile wmTile, Player actor);

    public abstract List<ImpactDescription> GetImpactDescriptions();

    /// <summary>
    /// Pairs an icon with text that is already translated, ready for display.
    /// </summary>
    public class ImpactDescription {
        public Sprite icon;
        public string translatedDescription;
        public ImpactDescription(Sprite icon, string translatedDescription){
            this.icon = icon;
            this.translatedDescription = translatedDescription;
        }
    }
}

/*
 * Sets a scene Light's color and intensity from the level theme and the time of day. Outdoor
 * themes blend linearly between six fixed keyframes across the day. Other themes get one constant
 * dungeon light. Every result is then capped for volcano themes and scaled by a per-theme
 * multiplier. The multiplier table is built lazily on first use by CheckStructure.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralLightManager {

    /// <summary>
    /// Filled by CheckStructure and read unconditionally at the end of SetLighting.
    /// </summary>
    private static Dictionary<DungeonGenerationTheme, float> intensityMultiplierByTheme;

    /// <summary>
    /// Value pair used both as a keyframe and as the fixed indoor light.
    /// </summary>
    public struct LightStructure {
        public Color color;
        public float lightIntensity;

        public LightStructure(Color color, float lightIntensity) {
            this.color = color;
            this.lightIntensity = lightIntensity;
        }
    }

    /// <summary>
    /// Used for every theme whose isOutdoors is false, whatever the time.
    /// </summary>
    private static LightStructure DungeonLighting = new LightStructure(new Color(1f, 1f, 1f), 2.0f);

    /// <summary>
    /// Times are counted in minutes since midnight. MIDNIGHT sits at 1440 as the end keyframe and
    /// also serves as the start colour at minute 0.
    /// </summary>
    private static float MIDNIGHT_STANDARIZED_TIME = 24f * 60;
    private static LightStructure MIDNIGHT = new LightStructure(new Color(0.0f, 0.0f, 1.0f), 0.75f);

    private static float FIFE_AM_STANDARIZED_TIME = 5f * 60;
    private static LightStructure FIVE_AM = new LightStructure(new Color(0.8f, 0.8f, 1.0f), 0.95f);

    private static float SEVEN_AM_STANDARIZED_TIME = 7f * 60;
    private static LightStructure SEVEN_AM = new LightStructure(new Color(1.0f, 1.0f, 0f), 1.1f);

    private static float MIDDAY_STANDARIZED_TIME = 12f * 60;
    private static LightStructure MIDDAY = new LightStructure(new Color(1.0f, 1.0f, 0.9f), 1.9f);

    private static float SIX_PM_STANDARIZED_TIME = 18f * 60;
    private static LightStructure SIX_PM = new LightStructure(new Color(1.0f, 1.0f, 0f), 1.1f);

    private static float EIGHT_PM_STANDARIZED_TIME = 20f * 60;
    private static LightStructure EIGHT_PM = new LightStructure(new Color(0.8f, 0.8f, 1.0f), 0.95f);

    /// <summary>
    /// Builds the table only while it is null, so later calls cost one comparison. A theme missing
    /// from this list makes the final lookup in SetLighting throw KeyNotFoundException.
    /// </summary>
    private static void CheckStructure() {
        if(intensityMultiplierByTheme == null) {
            intensityMultiplierByTheme = new Dictionary<DungeonGenerationTheme, float>();
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.COLD, 0.6f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.DESERT, 0.7f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.GRASSLANDS, 0.8f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.DUNGEON, 1f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.JUNGLE, 1.1f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.SHADOW_FORMING_DUNGEON, 1.25f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.SMALL_TOWN, 1f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.ANCIENT_RUINS, 0.8f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.STONE_DUNGEON, 1.2f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.VOLCANO, 2.55f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.WORLD_MAP, 0.9f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.HOT_DUNGEON, 1.35f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.SHADOW, 0.85f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.DESERT_TOWN, 0.75f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.FUNGAL_OUTDOORS, 0.8f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.FUNGAL_CAVE, 0.8f);
            intensityMultiplierByTheme.Add(DungeonGenerationTheme.CAVE, 0.8f);
        }
    }

    /// <summary>
    /// The usual lighting is computed by GameManager.RenderLighting.
    /// </summary>
    public static void SetUsualGameLighting() {
        GameManager.instance.RenderLighting();
    }

    /// <summary>
    /// Noon is 720 minutes, which falls in the seven-to-midday segment with fraction 1. That gives
    /// exactly the MIDDAY color and intensity 1.9 before the multiplier; for GRASSLANDS, 1.9 * 0.8
    /// = 1.52.
    /// </summary>
    public static void SetBrightestGameLighting() {
        CheckStructure();
        SetLighting(GameManager.instance.generalLight, GameManager.instance.GetCurrentLevel().GetTheme(), 12, 0);
    }

    /// <summary>
    /// Writes light.color and light.intensity directly.
    /// </summary>
    public static void SetLighting(Light light, DungeonGenerationTheme dungeonTheme, int hoursInDay, int minutesInHour) {
        CheckStructure();
        if (dungeonTheme.isOutdoors) {
            // For example, 6:00 gives 360 minutes, which lands in the 300–420 segment with
            // fraction 60/120 = 0.5. Intensity is then 0.95 * 0.5 + 1.1 * 0.5 = 1.025, and the
            // color is the average of the two keyframes.
            float standarizedTime = hoursInDay*60 + minutesInHour;
            // The bounds are inclusive, so a keyframe time belongs to the segment that ends there,
            // with fraction 1.
            if(standarizedTime <= FIFE_AM_STANDARIZED_TIME) {
                float fraction = ((float)standarizedTime)/FIFE_AM_STANDARIZED_TIME;
                light.color = MIDNIGHT.color*(1f-fraction) + FIVE_AM.color*(fraction);
                light.intensity = MIDNIGHT.lightIntensity*(1f-fraction) + FIVE_AM.lightIntensity*(fraction);
            } else if(standarizedTime <= SEVEN_AM_STANDARIZED_TIME) {
                float fraction = (standarizedTime - FIFE_AM_STANDARIZED_TIME) / (SEVEN_AM_STANDARIZED_TIME - FIFE_AM_STANDARIZED_TIME);
                light.color = FIVE_AM.color * (1f - fraction) + SEVEN_AM.color * (fraction);
                light.intensity = FIVE_AM.lightIntensity * (1f - fraction) + SEVEN_AM.lightIntensity * (fraction);
            } else if (standarizedTime <= MIDDAY_STANDARIZED_TIME) {
                float fraction = (standarizedTime - SEVEN_AM_STANDARIZED_TIME) / (MIDDAY_STANDARIZED_TIME - SEVEN_AM_STANDARIZED_TIME);
                light.color = SEVEN_AM.color * (1f - fraction) + MIDDAY.color * (fraction);
                light.intensity = SEVEN_AM.lightIntensity * (1f - fraction) + MIDDAY.lightIntensity * (fraction);
            } else if (standarizedTime <= SIX_PM_STANDARIZED_TIME) {
                float fraction = (standarizedTime - MIDDAY_STANDARIZED_TIME) / (SIX_PM_STANDARIZED_TIME - MIDDAY_STANDARIZED_TIME);
                light.color = MIDDAY.color * (1f - fraction) + SIX_PM.color * (fraction);
                light.intensity = MIDDAY.lightIntensity * (1f - fraction) + SIX_PM.lightIntensity * (fraction);
            } else if(standarizedTime <= EIGHT_PM_STANDARIZED_TIME) {
                float fraction = (standarizedTime - SIX_PM_STANDARIZED_TIME) / (EIGHT_PM_STANDARIZED_TIME - SIX_PM_STANDARIZED_TIME);
                light.color = SIX_PM.color * (1f - fraction) + EIGHT_PM.color * (fraction);
                light.intensity = SIX_PM.lightIntensity * (1f - fraction) + EIGHT_PM.lightIntensity * (fraction);
            } else {
                // Covers 20:00 to 24:00. At 22:00 the fraction is 120/240 = 0.5, giving intensity
                // (0.95 + 0.75) / 2 = 0.85.
                float fraction = (standarizedTime - EIGHT_PM_STANDARIZED_TIME) / (MIDNIGHT_STANDARIZED_TIME - EIGHT_PM_STANDARIZED_TIME);
                light.color = EIGHT_PM.color * (1f - fraction) + MIDNIGHT.color * (fraction);
                light.intensity = EIGHT_PM.lightIntensity * (1f - fraction) + MIDNIGHT.lightIntensity * (fraction);
            }
        } else {
            light.color = DungeonLighting.color;
            light.intensity = DungeonLighting.lightIntensity;
        }

        // The cap is applied before the theme multiplier. An indoor volcano goes from 2.0 to 1,
        // then 1 * 2.55 = 2.55.
        if(dungeonTheme.themeId == DungeonGenerationTheme.Id.VOLCANO) {
            light.intensity = Mathf.Min(light.intensity, 1f);
        }

        light.intensity *= intensityMultiplierByTheme[dungeonTheme];
    }
}

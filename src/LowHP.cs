/*
 * Pulses the alpha of a low-HP overlay image along a sine wave, with the range and speed chosen by
 * HP level. The level-to-config table is static and is built once from the first configurations
 * array that gets set up. Enable switches the active config and shows the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LowHP : MonoBehaviour {
    public enum Level {
        NONE,
        LOW,
        VERY_LOW
    }

    [Serializable]
    public struct Config {
        public Level level;
        public float alphaMaxIntensity;
        public float alphaMinIntensity;
        public float intensityChangeSpeed;
    }

    public Image lowHPImage;

    Config currentConfig;

    public Config[] configurations;

    static Dictionary<Level, Config> configurationsByLevel = null;

    static float currentMinMaxDiff;
    
    void Start() {
        if (configurationsByLevel == null)
            Setup();
    }

    void Setup() {
        configurationsByLevel = new Dictionary<Level, Config>();
        foreach(var c in configurations) {
            // Add throws if two entries share a level.
            configurationsByLevel.Add(c.level, c);
        }

        // The starting config is the NONE entry, which must exist or this lookup throws.
        currentConfig = configurationsByLevel[Level.NONE];
        currentMinMaxDiff = currentConfig.alphaMaxIntensity - currentConfig.alphaMinIntensity;
    }

    void Update() {
        // Alpha runs from alphaMinIntensity to alphaMaxIntensity; for example, min 0.2 and max 0.6
        // give alpha 0.2 + (1 + sin)·0.2.
        var alpha = currentConfig.alphaMinIntensity + (1 + Mathf.Sin(currentConfig.intensityChangeSpeed * Time.time)) * currentMinMaxDiff / 2;
        lowHPImage.color = new Color(lowHPImage.color.r, lowHPImage.color.g, lowHPImage.color.b, alpha);
    }

    public void Enable(Level level) {
        if (configurationsByLevel == null)
            Setup();

        currentConfig = configurationsByLevel[level];
        currentMinMaxDiff = currentConfig.alphaMaxIntensity - currentConfig.alphaMinIntensity;
        gameObject.SetActive(true);
    }

    public void Disable() {
        gameObject.SetActive(false);
    }
}

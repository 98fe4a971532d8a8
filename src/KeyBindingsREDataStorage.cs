using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Rewired.Data;
using UnityEngine;

/// <summary>
/// Rewired user data store that keeps the player's keyboard bindings in PlayerPrefs, one row per
/// binding: map category, action id, key and the three modifiers.
/// </summary>
public class KeyBindingsREDataStorage : UserDataStore
{
    private static readonly string PREFS_KEY = "keyBindings";

    public override void Save()
    {
        List<string> rows = new List<string>();
        foreach (ControllerMap map in ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps())
        {
            foreach (ActionElementMap aem in map.GetElementMaps())
            {
                rows.Add(map.categoryId + "," + aem.actionId + "," + aem.keyboardKeyCode + "," + aem.modifierKey1 + "," + aem.modifierKey2 + "," + aem.modifierKey3);
            }
        }
        PlayerPrefs.SetString(PREFS_KEY, string.Join(";", rows));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Without saved bindings the maps keep the default key table.
    /// </summary>
    public override void Load()
    {
        if (!PlayerPrefs.HasKey(PREFS_KEY))
        {
            return;
        }
        string[][] rows = PlayerPrefs.GetString(PREFS_KEY).Split(';').Select(row => row.Split(',')).ToArray();
        foreach (ControllerMap map in ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps())
        {
            map.ClearElementMaps();
            foreach (string[] row in rows.Where(row => row[0] == map.categoryId.ToString()))
            {
                map.CreateElementMap(int.Parse(row[1]), Enum.Parse<KeyboardKeyCode>(row[2]),
                    Enum.Parse<ModifierKey>(row[3]), Enum.Parse<ModifierKey>(row[4]), Enum.Parse<ModifierKey>(row[5]));
            }
        }
    }

    /// <summary>
    /// Forgets the saved bindings, so the default key table is what is loaded from now on.
    /// </summary>
    public static void ResetToDefault()
    {
        PlayerPrefs.DeleteKey(PREFS_KEY);
        PlayerPrefs.Save();
    }
}

/*
 * Parses a line typed into an in-game console and runs it: "create <name>" drops a templated item
 * on the player's tile, "lang en|es" switches the localization language, "mem"/"memory" logs heap
 * sizes, "ca" unloads unused assets and "cgc" forces garbage collection. OnSubmit is the single
 * entry point: it reads the Text component, dispatches by prefix or exact match, then clears and
 * refocuses the input field. The player reference is cached in Start, so a submission before Start
 * runs finds it unset.
 */
using System;
using System.Linq;
using System.Resources;
using UnityEngine;
using UnityEngine.Profiling;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{
    /// <summary>
    /// Multiplying a byte count by this gives megabytes, e.g. 2097152 bytes times it is 2 MB.
    /// </summary>
    public static readonly float MB_DENOMINATOR = 9.536743E-7f; // 1/(1024*1024)

    public Text text;
    public InputField inputField;
    public GameObject contentOutput;
    public GameObject textItemPrefab;

    /// <summary>
    /// Taken from GameManager in Start; the create command places items on this player's current
    /// tile.
    /// </summary>
    private Player player;

    // Use this for initialization
    void Start()
    {
        player = GameManager.instance.player;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnSubmit()
    {
        if (gameObject.activeSelf)
        {
            // The command is read from the Text component, not from inputField.text, which is
            // cleared afterwards.
            string consoleCommand = (string)text.text.Clone();
            if (consoleCommand.StartsWith("create "))
            {
                // Strips the prefix so the remainder is the item name looked up in ItemRepository,
                // e.g. "create Dagger" becomes "Dagger".
                consoleCommand = consoleCommand.Replace("create ", String.Empty);
                Item itemToCreate = ItemRepository.GetItemByName(consoleCommand);
                if (itemToCreate != null)
                {
                    // The new item is generated from the template, scaled by the current level's
                    // dungeon danger level.
                    Item item = GameManager.instance.ig.CreateNewItemFromTemplate(itemToCreate,
                        GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().dungeonDangerLevel);
                    player.tile.AddItem(item);
                    // Only a successful create echoes the command into the output list, by
                    // parenting a new text prefab under contentOutput.
                    GameObject outputTextObject = Instantiate(textItemPrefab);
                    Text outputText = outputTextObject.GetComponent<Text>();
                    outputText.text = (string)text.text.Clone();
                    outputTextObject.transform.SetParent(contentOutput.transform);
                }
                else
                {
                    Debug.LogWarning("Could not find item '" + consoleCommand + "' in repository");
                }
            }
            else if (consoleCommand.StartsWith("lang "))
            {
                consoleCommand = consoleCommand.Replace("lang ", String.Empty);
                // Only "en" and "es" are accepted; anything else is logged as a warning.
                if (consoleCommand.Equals("en"))
                {
                    SmartLocalization.LanguageManager.Instance.ChangeLanguage("en");
                }
                else if (consoleCommand.Equals("es"))
                {
                    SmartLocalization.LanguageManager.Instance.ChangeLanguage("es");
                }
                else
                {
                    Debug.LogWarning("Could not change to language '" + consoleCommand + "'.");
                }
            }
            else if (consoleCommand.Equals("mem") || consoleCommand.Equals("memory"))
            {
                MeasureMemory();
            }
            else if (consoleCommand.Equals("ca"))
            {
                UnloadUnusedAssets();
            }
            else if (consoleCommand.Equals("cgc"))
            {
                GarbageCollectorCollect();
            }
            else
            {
                Debug.LogWarning("Invalid command!");
            }

            // Input is cleared only while the console is active, after any command, valid or not.
            inputField.text = String.Empty;
        }

        // Focus returns to the input field on every submit, so the next command can be typed
        // without clicking.
        inputField.ActivateInputField();
        inputField.Select();
    }

    private void MeasureMemory()
    {
        // Passing true lets the runtime collect before reporting, so the Mono figure reflects live
        // objects; the Unity figure comes from the profiler's used heap size.
        Debug.Log("Mono Memory Used: " + GC.GetTotalMemory(true) * MB_DENOMINATOR + " MB.");
        Debug.Log("Unity Memory Used: " + Profiler.usedHeapSizeLong * MB_DENOMINATOR + " MB.");
    }

    private void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }

    private void GarbageCollectorCollect()
    {
        GC.Collect();
    }
}

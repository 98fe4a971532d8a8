/*
 * Drives the game headlessly from a text script. Run reads the options, sets the data and asset
 * folders, installs the scene builder and loads the first scene, then passes each script line to
 * Execute. Execute acts on the UI, mouse, keyboard or chat. It then calls Settle, which steps
 * Engine frames through Frame until Busy has reported the game idle for enough frames in a row,
 * wires new instances and calls Watcher.Report. Status, Show, ActionBar and Sight build the text
 * reports, reading some of the game's private fields by reflection through Private. Every command
 * is echoed, and the output is flushed after each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rewired;
using TwitchChatter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the player loop and reads one command a line: a Rewired action name presses it for a frame; the other
/// commands click, type, move the mouse, wait, chat, or print the status. After each command it runs frames
/// until the game waits for input again.
/// </summary>
public static class Host
{
    /// <summary>
    /// Simulated seconds passed to Engine.RunFrame for each frame; at 30 frames a second, "wait"
    /// with no number needs 90 quiet frames, which is three seconds of game time.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Caps Settle at 900 frames, thirty simulated seconds, so a game that never goes quiet still
    /// hands control back to the script.
    /// </summary>
    const int MaxFramesPerCommand = 900;
    /// <summary>
    /// Set by Run and written to by the report commands; the Watcher is given the same writer.
    /// </summary>
    static TextWriter output;

    /// <summary>
    /// Returns 2 after printing usage on any unknown or incomplete option. Otherwise it returns 0
    /// once the input ends or the game has asked to quit.
    /// </summary>
    public static int Run(string[] args, TextReader input, TextWriter output)
    {
        Host.output = output;
        string scene = "splash", assets = null;
        // The default data folder sits under the user's local application data; --data replaces it
        // with a full path.
        Application.persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-host");
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                // The when guards send an option that has no value to the usage branch, so a
                // trailing "--data" exits with 2. A --scene name not in Scenes.names, such as
                // "--scene foo", does the same.
                case "--data" when i + 1 < args.Length: Application.persistentDataPath = Path.GetFullPath(args[++i]); break;
                case "--editor": Application.isEditor = true; break;
                case "--assets" when i + 1 < args.Length: assets = Path.GetFullPath(args[++i]); break;
                case "--scene" when i + 1 < args.Length && Scenes.names.Contains(args[i + 1]): scene = args[++i]; break;
                default:
                    output.WriteLine("usage: host [--data DIR] [--assets DIR] [--editor] [--scene splash|mainMenu|main|editor] < commands");
                    return 2;
            }
        }
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        // Without --assets, FindSourceFolder searches for the src folder.
        Application.dataPath = assets ?? FindSourceFolder();
        // These hooks are set before LoadScene so that the first scene is built through
        // Scenes.Build and the Watcher has its writer before the first report.
        ReInput.userDataStore = new KeyBindingsREDataStorage();
        Watcher.output = output;
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene(scene);
        // The splash counts as busy, so this runs until the starting scene waits for input or the
        // frame cap is reached, and the script starts from a settled screen.
        Settle();

        string line;
        // The loop ends when the input runs out or once the game has asked to quit, as it does
        // after a "quit" command.
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are script comments; they are neither echoed
            // nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            output.WriteLine("> " + line);
            try
            {
                if (!Execute(line)) output.WriteLine("error: unknown command: " + line);
            }
            catch (CommandException e)
            {
                output.WriteLine("error: " + e.Message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Settle();
            }
            output.Flush();
        }
        // If the script ended without quitting, the quit happens here; PlayerPrefs is saved either
        // way.
        if (!Application.quitRequested) Application.Quit();
        PlayerPrefs.Save();
        output.Flush();
        return 0;
    }

    /// <summary>The game's Assets folder: src/ beside the host project, looked for upwards from the program and from here.</summary>
    static string FindSourceFolder()
    {
        // Checks every ancestor of the program's folder, then of the working folder, for
        // src/Game.csproj. If none has it, the result is src under the working folder, whether or
        // not that folder exists.
        foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) return Path.Combine(d.FullName, "src");
        return Path.GetFullPath("src");
    }

    /// <summary>A command the host cannot carry out: the line is reported and the next one read.</summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }

    /// <summary>
    /// Throws a CommandException instead of indexing past the end, so "mouse 10" reports a missing
    /// argument rather than crashing.
    /// </summary>
    static string Arg(string[] words, int i) => i < words.Length ? words[i] : throw new CommandException("missing argument in: " + string.Join(' ', words));

    /// <summary>
    /// Uses int.TryParse with the current culture, so negative numbers are accepted.
    /// </summary>
    static int Number(string[] words, int i) => int.TryParse(Arg(words, i), out int n) ? n : throw new CommandException("not a number: " + words[i]);

    /// <summary>
    /// Matches the enum name ignoring case, so "key a" and "key A" name the same key.
    /// </summary>
    static E Name<E>(string word) where E : struct, Enum => Enum.TryParse(word, true, out E e) ? e : throw new CommandException("no " + typeof(E).Name + " " + word);

    /// <summary>Carries out one command; an exception from the game (a button's handler, say) is logged, as the engine logs it.</summary>
    static bool Execute(string line)
    {
        // Words are split on spaces with empty entries dropped, and rest keeps everything after
        // the command word for names that contain spaces. Run never passes an empty line, so
        // words[0] always exists.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "key":
                // Every word after the key name is read as a ModifierKey, so "key S LeftControl"
                // presses S with that modifier.
                ReInput.PressKey(Name<KeyboardKeyCode>(Arg(words, 1)), words.Skip(2).Select(Name<ModifierKey>).ToArray());
                break;
            case "click":
                EventSystem.current.Click(Ui.Find<Selectable>(rest, true).gameObject);
                break;
            case "doubleclick":
            {
                GameObject target = Ui.Find<Selectable>(rest, true).gameObject;
                // A frame runs between the two clicks so that each lands on a frame of its own.
                EventSystem.current.Click(target);
                Frame();
                EventSystem.current.Click(target);
                break;
            }
            case "type":
            {
                (InputField field, string text) = Ui.FindByPrefix<InputField>(words.Skip(1).ToArray(), 0);
                field.ActivateInputField();
                field.text = text;
                field.DeactivateInputField();
                break;
            }
            case "toggle":
            {
                (Toggle toggle, string state) = Ui.FindByPrefix<Toggle>(words.Skip(1).ToArray(), 1);
                // Clicks only when the toggle differs from the wanted state, so "on" for a toggle
                // that is already on does nothing. Any word other than "on" means off.
                if (toggle.isOn != (state == "on")) EventSystem.current.Click(toggle.gameObject);
                break;
            }
            case "slider":
            {
                (Slider slider, string value) = Ui.FindByPrefix<Slider>(words.Skip(1).ToArray(), 1);
                // Parsed with the invariant culture, so "0.5" uses a dot as the decimal separator
                // whatever the system locale is.
                slider.value = float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : throw new CommandException("not a number: " + value);
                break;
            }
            case "dropdown":
            {
                (Dropdown dropdown, string choice) = Ui.FindByPrefix<Dropdown>(words.Skip(1).ToArray(), 1);
                // A number is taken as the option index; anything else must match an option's text
                // exactly, and FindIndex's -1 for no match becomes the error below.
                int index = int.TryParse(choice, out int i) ? i : dropdown.options.FindIndex(o => o.text == choice);
                if (index < 0) throw new CommandException("no option " + choice);
                // The dropdown is opened by a click as a user would open it. The value is set only
                // if the dropdown actually expanded, and it is hidden afterwards either way.
                EventSystem.current.Click(dropdown.gameObject);
                if (dropdown.IsExpanded) dropdown.value = index;
                dropdown.Hide();
                break;
            }
            case "mouse":
                EventSystem.current?.PointAt(null);
                Input.mousePosition = new Vector3(Number(words, 1), Number(words, 2), 0);
                break;
            case "tile":
                PointAtTile(Number(words, 1), Number(words, 2));
                break;
            case "clicktile":
            {
                PointAtTile(Number(words, 1), Number(words, 2));
                // A fourth word "right" uses mouse button 1; anything else, or no fourth word,
                // uses the left button 0.
                int button = words.Length > 3 && words[3] == "right" ? 1 : 0;
                // The button is held for exactly one frame, so the game sees the press and the
                // release on separate frames.
                Input.SetMouseButton(button, true);
                Frame();
                Input.SetMouseButton(button, false);
                break;
            }
            case "clicktiles":
                // Each tile of the rectangle from (x0,y0) to (x1,y1) clicked in turn, column by column, as one sweep of the mouse.
                for (int x = Number(words, 1); x <= Number(words, 3); x++)
                    for (int y = Number(words, 2); y <= Number(words, 4); y++)
                    {
                        // Each tile gets one frame down and one frame up. A rectangle with x1
                        // below x0 or y1 below y0 clicks nothing.
                        PointAtTile(x, y);
                        Input.SetMouseButton(0, true);
                        Frame();
                        Input.SetMouseButton(0, false);
                        Frame();
                    }
                break;
            case "press":
            case "release":
                // Only changes the button state; the Settle at the end runs the frames in which
                // the game sees it.
                Input.SetMouseButton(words.Length > 1 && words[1] == "right" ? 1 : 0, words[0] == "press");
                break;
            case "drag":
            {
                // "drag A onto B" allows names with spaces; without " onto ", the first two words
                // are the source and the target.
                string[] ends = rest.Contains(" onto ") ? rest.Split(" onto ", 2) : new[] { Arg(words, 1), Arg(words, 2) };
                EventSystem.current.DragAndDrop(Ui.FindObject(ends[0].Trim(), typeof(IDragHandler)), Ui.FindObject(ends[1].Trim(), typeof(IDropHandler)));
                break;
            }
            case "wait":
                // "wait N" runs exactly N frames and reports, whether or not the game is quiet; it
                // returns early to skip the final Settle. A bare "wait" settles until 90 frames in
                // a row are quiet.
                if (words.Length > 1)
                {
                    for (int i = Number(words, 1); i > 0; i--) Frame();
                    Prefabs.WireInstances();
                    Watcher.Report();
                    return true;
                }
                Settle(90);
                return true;
            case "chat":
                // The second word becomes the first argument, and the rest of the line after it
                // becomes the message text.
                TwitchChatClient.Receive(Arg(words, 1), rest.Substring(words[1].Length).Trim());
                break;
            case "status":
                // The report commands return before Settle, so they run no frames.
                output.WriteLine(Status());
                return true;
            case "show":
                output.WriteLine(Show(Number(words, 1), Number(words, 2)));
                return true;
            case "bar":
                output.WriteLine(ActionBar());
                return true;
            case "quit":
                Application.Quit();
                // One frame lets the quit request take effect; Run's loop then stops reading.
                Frame();
                Watcher.Report();
                return true;
            default:
                // A single word that names a Rewired action presses it. Anything else is reported
                // by Run as an unknown command.
                if (words.Length > 1 || ReInput.mapping.GetAction(words[0]) == null) return false;
                ReInput.Press(words[0]);
                break;
        }
        // Every acting command ends here, so the next line always finds the game idle or at the
        // frame cap.
        Settle();
        return true;
    }

    /// <summary>
    /// Every frame a command runs passes through here, so the Watcher polls once after each engine
    /// frame.
    /// </summary>
    static void Frame()
    {
        Engine.RunFrame(FrameTime);
        Watcher.Poll();
    }

    /// <summary>
    /// Runs frames until the game has waited for input for quietFrames frames in a row (half a second by default, which
    /// a menu's opening takes), or a cap, then reports.
    /// </summary>
    static void Settle(int quietFrames = 15)
    {
        // quiet counts idle frames in a row, and one busy frame resets it to 0. For example, with
        // quietFrames 15, 20 busy frames followed by idle ones run 35 frames.
        int quiet = 0;
        for (int i = 0; i < MaxFramesPerCommand && quiet < quietFrames && !Application.quitRequested; i++)
        {
            Frame();
            quiet = Busy() ? 0 : quiet + 1;
        }
        // Wires the buttons of anything instantiated during these frames before the next command
        // can click it.
        Prefabs.WireInstances();
        Watcher.Report();
    }

    /// <summary>
    /// A scene still to load or the splash playing; in the game scene: a move animating, a revival under way, a lock held (but for the
    /// level-up window's, which waits for input), another entity's turn, or a window that does not take input (a
    /// story card opening or fading out).
    /// </summary>
    static bool Busy()
    {
        if (Engine.ActiveScene == "" || Engine.ActiveScene == "splash") return true;
        GameManager gm = GameManager.instance;
        // Once loaded, any scene other than main counts as idle, as does main before a GameManager
        // exists.
        if (gm == null || Engine.ActiveScene != "main") return false;
        if (gm.EntitiesStillMoving()) return true;
        EntityScheduler scheduler = gm.entityScheduler;
        // With no scheduler or player, with the player dead and not reviving, or with the manager
        // disabled, no turns are running, so the game is idle.
        if (scheduler == null || gm.player == null || gm.player.IsDead() && !gm.player.IsRessurecting() || !gm.enabled) return false;
        if (gm.stateInputHandler.GetCurrentGameState() == GameState.LevelingUp) return false;
        if (scheduler.IsLocked()) return true;
        // The scheduler's entity list and turn index are private fields, read by name; if either
        // is renamed, GetField returns null and Private throws.
        var entities = (IList)Private(scheduler, "entities");
        int current = (int)Private(scheduler, "current");
        // It is the player's turn when nothing is scheduled, or when the current entity is the
        // Player and has energy left. For example, index 2 of 5 holding an NPC means the game is
        // busy.
        bool playersTurn = entities.Count == 0 || current < entities.Count && entities[current] is Player && gm.player.energy > 0;
        UIStoryPoint story = gm.storyManager != null ? gm.storyManager.uiStoryWindow : null;
        // A visible story window counts as busy for its first second after opening and for as long
        // as it is closing.
        bool storyOpening = story != null && story.gameObject.activeInHierarchy && ((float)Private(story, "timeSinceOpened") <= 1f || (bool)Private(story, "closing"));
        return !playersTurn || storyOpening;
    }

    /// <summary>
    /// Looks the field up on the object's runtime type with any visibility; private fields declared
    /// only on a base class are not found this way.
    /// </summary>
    static object Private(object o, string field) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

    /// <summary>
    /// Tile x,y is treated as the world point (x, y, 0), and the main camera turns it into the
    /// screen position given to the mouse.
    /// </summary>
    static void PointAtTile(int x, int y)
    {
        EventSystem.current?.PointAt(null);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    static string Status()
    {
        GameManager gm = GameManager.instance;
        Level level = gm != null ? gm.GetCurrentLevel() : null;
        // Outside a level the status is only the scene name. Inside one, it is a line of state,
        // place, player figures, time, effects and hourglass, followed by Sight's line when there
        // is a player.
        if (level == null) return "scene " + Engine.ActiveScene;
        string line = "scene " + Engine.ActiveScene + ", state " + gm.stateInputHandler.GetCurrentGameState() + ", at " + level.levelId + " (" + level.width + "x" + level.height
            + ", " + level.GetNPCs().Count + " NPCs)";
        Player p = gm.player;
        if (p != null)
            line += ", tile " + (p.tile == null ? "-" : p.tile.x + "," + p.tile.y) + ", HP " + p.hitPoints + "/" + p.maxHitPoints
                + ", mana " + p.mana + "/" + p.maxMana + ", level " + p.level + ", xp " + p.currentXP
                + (p.targetedTile != null && p.targetedTile.targetSquare.activeSelf ? ", target " + p.targetedTile.x + "," + p.targetedTile.y : "");
        // The "00" format pads to two digits, so hour 9 and minute 5 print as 09:05.
        line += ", time " + gm.hoursInDay.ToString("00") + ":" + gm.minutesInHour.ToString("00") + " day " + gm.daysInMonth;
        // The status-effect icons the top bar shows.
        List<string> effects = p == null ? new List<string>() : gm.uiHandler.uiTopGameGUI.currentStatusEffects.GetComponentsInChildren<UIStatusEffect>().Select(e => e.statusEffectId.ToString()).ToList();
        if (effects.Count > 0) line += ", effects " + string.Join(" ", effects);
        if (gm.uiHandler.uiTimedGame.isActiveAndEnabled)
            line += ", hourglass " + new[] { "Resting", "Full", "Half", "Low", "Empty" }.First(s => gm.uiHandler.uiTimedGame.hourGlasses.GetCurrentAnimatorStateInfo(0).IsName(s)).ToLower();
        return p == null ? line : line + "\n" + Sight(level, p);
    }

    /// <summary>
    /// What one tile of the level shows, as the level editor draws it: its floor, wall or fence, decoration, door, exit,
    /// creature, items, object, trap, river and road.
    /// </summary>
    static string Show(int x, int y)
    {
        Level level = GameManager.instance != null ? GameManager.instance.GetCurrentLevel() : null;
        // Tiles are indexed [x][y], so x is checked against the number of columns and y against
        // that column's length. A coordinate out of range, or a null tile, becomes a command
        // error.
        Tile t = level != null && x >= 0 && y >= 0 && x < level.tiles.Length && y < level.tiles[x].Length ? level.tiles[x][y] : null;
        if (t == null) throw new CommandException("no tile " + x + "," + y);
        // An unexplored tile reports nothing else, as the screen hides it.
        if (t.unexploredRender != null && t.unexploredRender.enabled) return "tile " + x + "," + y + ": unexplored";
        var parts = new List<string>();
        if (t.tileFloor != null) parts.Add("floor " + t.tileFloor.floorGraphicalId);
        // The obstruction's type name is lowercased, so a Wall component reads "wall".
        if (t.obstruction != null && t.obstruction.gameObject.activeSelf) parts.Add(t.obstruction.GetType().Name.ToLower() + (t.obstruction.isIndestructibleInGame ? " (indestructible)" : ""));
        // A decoration counts only if it is active, sits under this tile and has a sprite. Unity's
        // "(Clone)" suffix is removed from its name.
        foreach (GameObject d in new[] { t.decoration, t.specialDecoration })
            if (d != null && d.activeInHierarchy && d.transform.IsChildOf(t.transform) && d.GetComponent<SpriteRenderer>() != null) parts.Add(d.name.Replace("(Clone)", ""));
        if (t.HasDoor()) parts.Add(t.door.doorGraphics + " door, " + t.door.doorState);
        if (t.HasLevelChange()) parts.Add("exit to " + t.levelChange.targetLevelId);
        if (t.HasEntity()) parts.Add((t._entity is NPC npc ? npc.GetTranslatedName() : "player") + " level " + t._entity.level);
        // Each item is shown by the first line of its ToString, and a null string becomes empty.
        if (t.HasAnyItem()) parts.Add(string.Join(", ", t.GetItemBag().ListAll().Select(i => (i.ToString() ?? "").Split('\n')[0])));
        if (t.HasInteractable()) parts.Add(t.interactable.GetType().Name);
        if (t.HasTrap()) parts.Add("trap");
        if (t is WorldMapTile m)
        {
            if (m.riverId != WorldMapRiver.Id.NoRiver) parts.Add("river " + m.riverId);
            if (m.roadId != WorldMapRoad.Id.NoRoad) parts.Add("road " + m.roadId);
            if (m.explorationAmountGO.activeSelf) parts.Add("explored " + m.explorationAmountGO.GetComponentInChildren<Text>().text);
            if (m.HasShadowSpace()) parts.Add("shadow");
        }
        return "tile " + x + "," + y + ": " + string.Join("; ", parts);
    }

    /// <summary>The active action bar as its icons show it: each mapped slot's key, what it holds, and its cooldown or count.</summary>
    static string ActionBar()
    {
        GameManager gm = GameManager.instance;
        if (gm == null || gm.actionBars == null) return "no action bar";
        var slots = new List<string>();
        foreach (UIActionBarSlot slot in gm.GetCurrentlyActiveActionBar().actionButtons)
        {
            // The slot's usable is private and read by reflection; slots holding nothing are
            // skipped.
            if (!(Private(slot, "usable") is IUsable u)) continue;
            string name = u is Spell s ? s.GetName() : u is Talent t ? t.GetTalentTranslatedName() : u.ToString().Split('\n')[0];
            // A shown cooldown overlay with text reads as "cooldown N", and one without text reads
            // as "disabled".
            string state = slot.onCooldown.activeSelf ? " (" + (slot.onCooldownValue.text.Length > 0 ? "cooldown " + slot.onCooldownValue.text : "disabled") + ")" : "";
            slots.Add(slot.hotKeyText.text + " " + name + state + (slot.amountText.text.Length > 0 ? " " + slot.amountText.text : ""));
        }
        // The bar index is stored from zero and printed from one.
        return "action bar " + (gm.currentlyActiveActionBarIndex + 1) + ": " + (slots.Count == 0 ? "empty" : string.Join("; ", slots));
    }

    /// <summary>What the screen shows around the player: how many tiles are lit and out of the fog, and the creatures, exits, doors,
    /// quest signs, objects and items on the tiles in view.</summary>
    static string Sight(Level level, Player p)
    {
        var seen = new List<string>();
        int lit = 0, explored = 0;
        // The creatures the player sees or senses, as the screen marks them, also on tiles out of sight.
        foreach (Entity e in p.entitiesInView)
            if (e is NPC sensed && sensed.tile != null && sensed.tile.visibleState != TileVisibilityState.VISIBLE && !sensed.IsDead())
                seen.Add((p.IsEnemy(sensed) ? "enemy " : "npc ") + sensed.GetTranslatedName() + " " + sensed.tile.x + "," + sensed.tile.y);
        // Every tile counts as explored unless it is UNEXPLORED, and as lit only when VISIBLE.
        // Only lit tiles list their contents, so an NPC listed by the pass above, which is never
        // on a visible tile, is not listed twice.
        foreach (Tile[] column in level.tiles)
            foreach (Tile t in column)
            {
                if (t != null && t.visibleState != TileVisibilityState.UNEXPLORED) explored++;
                if (t == null || t.visibleState != TileVisibilityState.VISIBLE) continue;
                lit++;
                string at = " " + t.x + "," + t.y;
                if (t._entity is NPC npc && !npc.IsDead()) seen.Add((p.IsEnemy(npc) ? "enemy " : "npc ") + npc.GetTranslatedName() + at);
                if (t.levelChange != null) seen.Add("exit to " + t.levelChange.targetLevelId + at);
                if (t is WorldMapTile m && m.questIcon != null && m.questIcon.gameObject.activeSelf) seen.Add("quest sign" + at);
                if (t.door != null) seen.Add((t.door.IsLocked() ? "locked door" : t.door.IsOpenOrBroken() ? "open door" : "door") + at);
                if (t.interactable != null) seen.Add(t.interactable.GetType().Name + at);
                // Traps appear only once the player has discovered them or they have gone off.
                if (t.trap != null && (t.trap.WasDiscoveredBy(p) || t.trap.WasTriggered())) seen.Add((t.trap.WasTriggered() ? "sprung trap" : "trap") + at);
                if (t.GetItemBag() != null && t.GetItemBag().ListAll().Count > 0) seen.Add(string.Join(", ", t.GetItemBag().ListAll().Select(i => (i.ToString() ?? "").Split('\n')[0])) + at);
            }
        return "in view (" + lit + " tiles lit, " + explored + " explored): " + (seen.Count == 0 ? "nothing" : string.Join("; ", seen));
    }
}

// Stand-in for Rewired's Player: buttons read by action name from what the host pressed, through the enabled maps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Host presses wait in a pending frame until the first button read of a Unity frame makes them
    /// that frame's input; the frame before is kept only if it was the immediately previous one, so
    /// Down and Up compare consecutive frames. An action is held if pressed by name and in an
    /// enabled map, or if a pressed key matches an element map bound to it in an enabled map.
    /// </summary>
    public class PlayerHelper
    {
        private readonly List<Player> players = new List<Player> { new Player(0) };

        internal PlayerHelper() { }

        public Player GetPlayer(int playerId) => players.Find(p => p.id == playerId);
    }

    public class ControllerHelper
    {
        public MapHelper maps { get; } = new MapHelper();
    }

    public class MapHelper
    {
        private readonly List<ControllerMap> maps = new List<ControllerMap>();

        internal MapHelper()
        {
            foreach (var (map, _) in DefaultKeys.Maps)
                maps.Add(new ControllerMap(ReInput.mapping.CategoryId(map), map != DefaultKeys.StartDisabledMap));
            LoadDefaultMaps(ControllerType.Keyboard);
        }

        public IEnumerable<ControllerMap> GetAllMaps() => maps.ToArray();

        public void SetMapsEnabled(bool state, string categoryName)
        {
            foreach (ControllerMap map in maps)
                if (ReInput.mapping.CategoryName(map.categoryId) == categoryName)
                    map.enabled = state;
        }

        /// <summary>Puts the default key table back into the maps; each map keeps its enabled state.</summary>
        public void LoadDefaultMaps(ControllerType controllerType)
        {
            for (int i = 0; i < maps.Count; i++)
            {
                maps[i].ClearElementMaps();
                foreach (string binding in DefaultKeys.Maps[i].bindings.Split(' '))
                {
                    string[] parts = binding.Split('=', '+');
                    maps[i].CreateElementMap(ReInput.mapping.GetAction(parts[0]).id, Enum.Parse<KeyboardKeyCode>(parts[^1]),
                        parts[1..^1].Select(Enum.Parse<ModifierKey>).ToArray());
                }
            }
        }
    }

    public class Player
    {
        /// <summary>What was pressed for one frame: actions by name, and keys with their modifiers.</summary>
        private class Frame
        {
            public int number = -1;
            public HashSet<string> actions = new HashSet<string>();
            public List<(KeyboardKeyCode key, ModifierKey[] modifiers)> keys = new List<(KeyboardKeyCode, ModifierKey[])>();
        }

        private Frame pending = new Frame(), current = new Frame(), previous = new Frame();

        internal int id { get; }
        public ControllerHelper controllers { get; } = new ControllerHelper();

        internal Player(int id)
        {
            this.id = id;
        }

        internal void Press(string actionName) => pending.actions.Add(actionName);

        internal void PressKey(KeyboardKeyCode key, ModifierKey[] modifiers) => pending.keys.Add((key, modifiers));

        public bool GetButton(string actionName) => Held(Advance(), actionName);

        public bool GetButtonDown(string actionName) => Held(Advance(), actionName) && !Held(previous, actionName);

        public bool GetButtonUp(string actionName) => !Held(Advance(), actionName) && Held(previous, actionName);

        /// <summary>On the first read of a frame, what was pressed since the last read becomes that frame's input.</summary>
        private Frame Advance()
        {
            if (current.number != Time.frameCount)
            {
                previous = current.number == Time.frameCount - 1 ? current : new Frame();
                current = pending;
                current.number = Time.frameCount;
                pending = new Frame();
            }
            return current;
        }

        private bool Held(Frame frame, string actionName)
        {
            IEnumerable<ControllerMap> enabled = controllers.maps.GetAllMaps().Where(m => m.enabled);
            return (frame.actions.Contains(actionName) && enabled.Any(m => m.ContainsAction(actionName)))
                || enabled.SelectMany(m => m.GetElementMaps()).Any(e => frame.keys.Any(k => e.Matches(k.key, k.modifiers))
                    && ReInput.mapping.GetAction(e.actionId).name == actionName);
        }
    }
}

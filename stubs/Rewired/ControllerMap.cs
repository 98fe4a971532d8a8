// Stand-in for Rewired's controller maps: one keyboard map per category, binding actions to keys.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class ActionElementMap
    {
        public int actionId { get; internal set; }
        public KeyboardKeyCode keyboardKeyCode { get; internal set; }
        public ModifierKey modifierKey1 { get; internal set; }
        public ModifierKey modifierKey2 { get; internal set; }
        public ModifierKey modifierKey3 { get; internal set; }
        public bool hasModifiers => modifierKey1 != ModifierKey.None || modifierKey2 != ModifierKey.None || modifierKey3 != ModifierKey.None;
        public ControllerMap controllerMap { get; internal set; }
        /// <summary>
        /// Always Positive in this stub, which binds keys only; Rewired reports each binding's own
        /// range, which can also be Full or Negative.
        /// </summary>
        public AxisRange axisRange => AxisRange.Positive;

        internal void SetKey(KeyboardKeyCode key, ModifierKey[] modifiers)
        {
            ModifierKey[] m = modifiers.Where(x => x != ModifierKey.None).Concat(new ModifierKey[3]).ToArray();
            keyboardKeyCode = key;
            (modifierKey1, modifierKey2, modifierKey3) = (m[0], m[1], m[2]);
        }

        /// <summary>True when this is the key pressed with exactly these modifiers held.</summary>
        internal bool Matches(KeyboardKeyCode key, ModifierKey[] modifiers) =>
            key == keyboardKeyCode && new HashSet<ModifierKey>(modifiers) { ModifierKey.None }
                .SetEquals(new[] { ModifierKey.None, modifierKey1, modifierKey2, modifierKey3 });
    }

    public class ControllerMap
    {
        private readonly List<ActionElementMap> elementMaps = new List<ActionElementMap>();
        public int categoryId { get; }
        internal bool enabled { get; set; }
        internal bool isProtected => ReInput.mapping.CategoryName(categoryId) == DefaultKeys.ProtectedMap;

        internal ControllerMap(int categoryId, bool enabled)
        {
            this.categoryId = categoryId;
            this.enabled = enabled;
        }

        public bool ContainsAction(string actionName) =>
            elementMaps.Any(e => ReInput.mapping.GetAction(e.actionId)?.name == actionName);

        public IEnumerable<ActionElementMap> GetElementMaps() => elementMaps.ToArray();

        public void ClearElementMaps() => elementMaps.Clear();

        public ActionElementMap CreateElementMap(int actionId, KeyboardKeyCode key, params ModifierKey[] modifiers)
        {
            ActionElementMap aem = new ActionElementMap { actionId = actionId, controllerMap = this };
            aem.SetKey(key, modifiers);
            elementMaps.Add(aem);
            return aem;
        }

        internal void DeleteElementMap(ActionElementMap aem) => elementMaps.Remove(aem);
    }
}

// Stand-in for Rewired's action mapping: actions and categories, read from the game's attributed action constants.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired.Dev;

namespace Rewired
{
    public class InputAction
    {
        public int id { get; }
        public string name { get; }
        public int categoryId { get; }

        internal InputAction(int id, string name, int categoryId)
        {
            this.id = id;
            this.name = name;
            this.categoryId = categoryId;
        }
    }

    public class InputCategory
    {
        public string name { get; internal set; }
    }

    public class InputMapCategory
    {
        public int id { get; internal set; }
    }

    public class ElementAssignmentConflictInfo
    {
        public InputAction action => ReInput.mapping.GetAction(elementMap.actionId);
        internal readonly ActionElementMap elementMap;

        internal ElementAssignmentConflictInfo(ActionElementMap elementMap)
        {
            this.elementMap = elementMap;
        }
    }

    /// <summary>
    /// Action and map categories share names and ids, numbered as they first appear in action id order.
    /// </summary>
    public class MappingHelper
    {
        private readonly List<InputAction> actions = new List<InputAction>();
        private readonly List<string> categories = new List<string>();

        internal MappingHelper()
        {
            var found = new List<(string name, int id, string category)>(DefaultKeys.OwnActions);
            string rewired = typeof(ActionIdFieldInfoAttribute).Assembly.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!assembly.GetReferencedAssemblies().Any(a => a.Name == rewired))
                    continue;
                foreach (Type type in assembly.GetTypes())
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
                    {
                        var info = field.GetCustomAttribute<ActionIdFieldInfoAttribute>();
                        if (info != null && field.IsLiteral && field.FieldType == typeof(int))
                            found.Add((field.Name, (int)field.GetRawConstantValue(), info.categoryName));
                    }
            }
            // In Rewired these constants are generated from the actions set up in its editor; here
            // they are the only source, with OwnActions, and a constant sharing an id with another
            // is added too, though GetAction returns only the first.
            foreach (var a in found.OrderBy(a => a.id))
                actions.Add(new InputAction(a.id, a.name, CategoryId(a.category)));
        }

        internal int CategoryId(string name)
        {
            if (!categories.Contains(name))
                categories.Add(name);
            return categories.IndexOf(name);
        }

        public InputAction GetAction(int actionId) => actions.Find(a => a.id == actionId);

        public InputAction GetAction(string actionName) => actions.Find(a => a.name == actionName);

        public InputCategory GetActionCategory(int categoryId) =>
            categoryId >= 0 && categoryId < categories.Count ? new InputCategory { name = categories[categoryId] } : null;

        public InputMapCategory GetMapCategory(string categoryName) =>
            categories.Contains(categoryName) ? new InputMapCategory { id = categories.IndexOf(categoryName) } : null;

        internal string CategoryName(int categoryId) => categories[categoryId];
    }
}

// Stand-in for Rewired's InputMapper: binds an action to the next key the host presses, asking first about conflicts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public class InputMapper
    {
        public class Context
        {
            public int actionId;
            public ControllerMap controllerMap;
            public AxisRange actionRange;
            public ActionElementMap actionElementMapToReplace;
        }

        public enum ConflictResponse { Ignore, Replace, Add }

        public class InputMappedEventData { }

        /// <summary>Each call of responseCallback answers the next conflict in order.</summary>
        public class ConflictFoundEventData
        {
            public IEnumerable<ElementAssignmentConflictInfo> conflicts;
            public bool isProtected;
            public Action<ConflictResponse> responseCallback;
        }

        public class ErrorEventData { }

        private Context context;

        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<ConflictFoundEventData> ConflictFoundEvent;
        /// <summary>
        /// Never raised in this stub; Start throws instead when the context has no map.
        /// </summary>
        public event Action<ErrorEventData> ErrorEvent;

        public void Start(Context context)
        {
            if (context.controllerMap == null)
                throw new ArgumentException("The context has no controller map.");
            this.context = context;
            // Listening only means being set as ReInput.listeningMapper: unlike Rewired's mapper,
            // this one reads no input itself and binds only when Assign is called with a key.
            ReInput.listeningMapper = this;
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
            ConflictFoundEvent = null;
            ErrorEvent = null;
        }

        /// <summary>
        /// Ignore keeps waiting for another key; conflicts answered Replace lose the key, the rest keep it too.
        /// </summary>
        internal void Assign(KeyboardKeyCode key, ModifierKey[] modifiers)
        {
            List<ElementAssignmentConflictInfo> conflicts = ReInput.players.GetPlayer(0).controllers.maps.GetAllMaps()
                .SelectMany(m => m.GetElementMaps())
                .Where(e => e.Matches(key, modifiers) && e != context.actionElementMapToReplace
                    && !(e.actionId == context.actionId && e.controllerMap == context.controllerMap))
                .Select(e => new ElementAssignmentConflictInfo(e)).ToList();
            List<ConflictResponse> responses = new List<ConflictResponse>();
            if (conflicts.Count > 0)
            {
                ConflictFoundEvent?.Invoke(new ConflictFoundEventData
                {
                    conflicts = conflicts,
                    isProtected = conflicts.Any(c => c.elementMap.controllerMap.isProtected),
                    responseCallback = responses.Add
                });
            }
            if (responses.Contains(ConflictResponse.Ignore))
                return;
            for (int i = 0; i < Math.Min(responses.Count, conflicts.Count); i++)
                if (responses[i] == ConflictResponse.Replace)
                    conflicts[i].elementMap.controllerMap.DeleteElementMap(conflicts[i].elementMap);
            ReInput.listeningMapper = null;
            if (context.actionElementMapToReplace != null)
                context.actionElementMapToReplace.SetKey(key, modifiers);
            else
                context.controllerMap.CreateElementMap(context.actionId, key, modifiers);
            InputMappedEvent?.Invoke(new InputMappedEventData());
        }
    }
}

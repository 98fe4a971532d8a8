// Stand-in for Rewired's ReInput: the players, the action mapping, the user data store, and the host's way to press input.
using Rewired.Data;

namespace Rewired
{
    public static class ReInput
    {
        private static MappingHelper mappingHelper;
        private static PlayerHelper playerHelper;

        /// <summary>Set by the host in place of the store component of the scene; it loads when the maps are built.</summary>
        public static UserDataStore userDataStore { get; set; }

        /// <summary>Built on first use, after the game's assembly is loaded.</summary>
        public static MappingHelper mapping => mappingHelper ??= new MappingHelper();

        public static PlayerHelper players
        {
            get
            {
                if (playerHelper == null)
                {
                    playerHelper = new PlayerHelper();
                    userDataStore?.Load();
                }
                return playerHelper;
            }
        }

        internal static InputMapper listeningMapper;

        /// <summary>Presses the action for the next frame that reads input, in whatever enabled map holds it.</summary>
        public static void Press(string actionName) => players.GetPlayer(0).Press(actionName);

        /// <summary>
        /// Presses the key, with these modifiers held, for the next frame that reads input: every action bound to
        /// it in the enabled maps. While an InputMapper waits for a key, the key goes to it instead.
        /// </summary>
        public static void PressKey(KeyboardKeyCode key, params ModifierKey[] modifiers)
        {
            if (listeningMapper != null)
                listeningMapper.Assign(key, modifiers);
            else
                players.GetPlayer(0).PressKey(key, modifiers);
        }
    }
}

// Stand-in for Rewired namespaces that the game only imports.
namespace Rewired.Platforms.Custom { internal static class Imported { } }
namespace Rewired.UI.ControlMapper { internal static class Imported { } }

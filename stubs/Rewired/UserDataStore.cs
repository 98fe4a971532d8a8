// Stand-in for Rewired.Data.UserDataStore: where the player's bindings are kept between runs.
namespace Rewired.Data
{
    public abstract class UserDataStore
    {
        public abstract void Save();

        /// <summary>Called once the player's maps are built, to apply the saved bindings.</summary>
        public abstract void Load();
    }
}

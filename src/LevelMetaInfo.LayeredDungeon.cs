using System;
using UnityEngine;

/// <summary>
/// A collection of meta information about a level.  Facilitates interfacing with a level
/// in a data-driven way while reducing duplicate code.
/// </summary>
public partial class LevelMetaInfo
{
    #region Sub-classes

    /// <summary>
    /// Value type, so copies are independent and a default instance has a null id and position
    /// zero, zero.
    /// </summary>
    [Serializable]
    public struct LayeredDungeon
    {
        public string id;
        /// <summary>
        /// Grid position of the dungeon on the level's layer.
        /// </summary>
        public int posX;
        public int posY;

        public LayeredDungeon(string id, int posX, int posY)
        {
            this.id = id;
            this.posX = posX;
            this.posY = posY;
        }
    }

    #endregion
}

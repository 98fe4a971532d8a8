using System;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    /// <summary>
    /// Animation mode for lightning shaders
    /// </summary>
    public enum LightningBoltAnimationMode
    {
        /// <summary>
        /// None is 0, so it is the mode an unassigned field takes.
        /// </summary>
        None,
        Random,
        Loop,
        PingPong
    }
}

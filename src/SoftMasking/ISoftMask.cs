using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Runtime.InteropServices;

namespace SoftMasking
{
    /// <summary>
    /// Describes mask API used by framework-specific soft masking extensions.
    /// </summary>
    public interface ISoftMask
    {
        /// <summary>
        /// Returns true until the soft mask component is disabled or destroyed.
        /// </summary>
        bool isAlive { get; }

        /// <summary>
        /// Returns true if soft masking is enabled.
        /// </summary>
        bool isMaskingEnabled { get; }

        /// <summary>
        /// Returns material with replaced mask channel texture or null if replacement
        /// failed or either mask texture or operation is undefined.
        /// </summary>
        /// <param name="original">Original material that should be postprocessed.</param>
        Material GetReplacement(Material original);

        /// <summary>
        /// Called when replaced material is no longer used by client code.
        /// </summary>
        /// <param name="replacement">Material created using GetReplacement.</param>
        void ReleaseReplacement(Material replacement);

        /// <summary>
        /// Update mask parameters of all registered SoftMaskable objects.
        /// </summary>
        /// <param name="transform">Optional transform whose children will be updated. If null whole hierarchy will be updated.</param>
        void UpdateTransformChildren(Transform transform);
    }
}

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace SoftMasking
{
    /// <summary>
    /// Soft masks material replacer allows framework-specific implementations to postprocess materials.
    /// </summary>
    public interface IMaterialReplacer
    {
        // Replacers are sorted by order before execution.
        // The higher order is, the lower is priority.
        int order { get; }

        // Create and return modified material instance, or return null if material
        // does not need to be replaced.
        Material Replace(Material material);
    }
}

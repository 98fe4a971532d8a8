/*
 * Chooses whether a camera shake moves the position or the rotation.
 */
namespace BrateLor.ParticleSystems.Demos
{
    public enum CameraShakeTarget
    {
        Position,
        Rotation
    }
}

/*
 * Selects how shake amplitude varies with distance: constant, linear fade in, or linear fade out.
 */
namespace BrateLor.ParticleSystems.Demos
{
    public enum CameraShakeAmplitudeOverDistanceCurve
    {
        Constant,
        LinearFadeIn,
        LinearFadeOut
    }
}

/*
 * Names a constant camera shake amplitude or one of three fade-in-out shapes.
 */
namespace BrateLor.ParticleSystems.Demos
{
    public enum CameraShakeAmplitudeCurve
    {
        Constant,
        FadeInOut25,
        FadeInOut50,
        FadeInOut75
    }
}

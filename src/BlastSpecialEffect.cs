/*
 * Aims a particle effect from this object toward a target object and stretches it to the distance
 * from the given tile to that target. Which particle setting is stretched depends on
 * distanceSystem.
 */
using UnityEngine;

public class BlastSpecialEffect : BaseSpecialEffect {

    public enum DistanceSystem { ParticleLifetime, ZAxisScale, StartSize};
    
    public DistanceSystem distanceSystem;

    public Vector3 rotationControlingAxis;

    public ParticleSystem fxParticleSystem;

    public float perDistanceMultiplayer;

    public void SetUp(Tile fromTile, GameObject whereTo) {
        float distance = Vector3.Distance(fromTile.transform.position, whereTo.transform.position);
        float angleBetween = ExtendedMath.GetAngleBetween(this.transform.position, whereTo.transform.position);

        // Only the axes set in rotationControlingAxis receive the angle; for example, (0, 1, 0)
        // adds it to the y rotation alone.
        fxParticleSystem.transform.localEulerAngles = fxParticleSystem.transform.localEulerAngles + this.rotationControlingAxis * angleBetween;

        // main is a view onto the particle system, so assigning through it changes the system
        // itself.
        var main = fxParticleSystem.main;
        switch (this.distanceSystem)
        {
            case DistanceSystem.ParticleLifetime:
                // Each mode sets perDistanceMultiplayer times distance: a multiplier of 0.5 and a
                // distance of 4 give 2 for lifetime, z scale or start size.
                main.startLifetime = new ParticleSystem.MinMaxCurve(this.perDistanceMultiplayer * distance);
                break;
            case DistanceSystem.ZAxisScale:                
                this.fxParticleSystem.transform.localScale = new Vector3(this.fxParticleSystem.transform.localScale.x, this.fxParticleSystem.transform.localScale.y, this.perDistanceMultiplayer * distance);
                break;
            case DistanceSystem.StartSize:
                main.startSize = new ParticleSystem.MinMaxCurve(this.perDistanceMultiplayer * distance);
                break;
        }

        

        
    }
}

/*
 * Metabolism variant whose hunger level is always Satiated, ignoring the food level.
 */
using UnityEngine;

public class OtwokMetabolism : Metabolism {
	public OtwokMetabolism() : base(1000f, 1000f, 100f, 0f) { }
	
	public override HungerLevel GetCurrentHungryLevel(float foodLevel) {
		return HungerLevel.Satiated;
	}
}

/*
 * Metabolism whose hunger level is always Satiated, whatever the food.
 */
using UnityEngine;

public class NPCMetabolism:Metabolism {

	public NPCMetabolism() : base() { }

	public override HungerLevel GetCurrentHungryLevel(float foodLevel) {
		return HungerLevel.Satiated;
	}

}

/*
 * Drives the hourglass animator for a turn timer, restarting it at a speed matched to the turn
 * length, or sending it back to its base state.
 */
using UnityEngine;

public class UITimedGame : MonoBehaviour {

	private static readonly int SPEED_NUMERATOR = 6;
	public Animator hourGlasses;

	void Start () {
		
	}
	
    public void RestartCount(float maxTurnTime)
	{
		// The speed is SPEED_NUMERATOR divided by the turn time; for example, 6 / 12 seconds gives
		// 0.5.
		hourGlasses.speed = SPEED_NUMERATOR/maxTurnTime;
		hourGlasses.SetTrigger("Animate");
    }

	public void StopCount()
	{
		hourGlasses.SetTrigger("BackToBaseState");
	}
}

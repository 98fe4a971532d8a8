/*
 * Scales this effect's object linearly between zero and MaxScale over scalingTime seconds, growing
 * in Appear mode and shrinking in Disappear mode. It then snaps to the end scale, stops updating
 * and asks the base class to hide its renderers.
 */
using UnityEngine;

public class AppearDisappear : BaseSpecialEffect {

    [System.Serializable]
    public enum Mode { Appear, Disappear}

    public Vector3 MaxScale;
    public float scalingTime;

    public Mode mode;

    private float timePassed;

    private bool done;

	// Use this for initialization
	void Start () {
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        timePassed = 0;
        done = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (!done)
        {
            if (mode == Mode.Appear)
            {
                timePassed += Time.deltaTime;
                // Fraction of scalingTime elapsed: with scalingTime 2, after 0.5 s this is 0.25,
                // so the scale is a quarter of MaxScale.
                float percent = timePassed / this.scalingTime;

                gameObject.transform.localScale = MaxScale * percent;

                // Comparing squared lengths stops growth once percent reaches 1; a zero MaxScale
                // ends on the first frame.
                if (gameObject.transform.localScale.sqrMagnitude >= this.MaxScale.sqrMagnitude)
                {
                    gameObject.transform.localScale = this.MaxScale;
                    done = true;
                    Hide();
                }
            }
            else if (mode == Mode.Disappear)
            {
                timePassed += Time.deltaTime;
                float percent = timePassed / this.scalingTime;

                gameObject.transform.localScale = this.MaxScale * (1f - percent);

                if (1f - percent <= 0f)
                {
                    gameObject.transform.localScale = new Vector3(0, 0, 0);
                    done = true;
                    Hide();
                }
            }
        }
	}

    /// <summary>
    /// Reports the scaling time in place of the animation or maxTTL duration.
    /// </summary>
    public override float FXDuration()
    {
        return scalingTime;
    }
}

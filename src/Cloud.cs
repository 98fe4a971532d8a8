/*
 * Animates one cloud sprite and its shadow over a lifetime of ttl seconds. Alpha ramps up during
 * the first lifetimeGrowing fraction of ttl and ramps down during the last lifetimeDying fraction,
 * while the cloud drifts left or right each frame. SetUp must run before the first Update so ttl,
 * speed and direction are set, and SetFullyGrown, called after SetUp, skips the fade-in. The cloud
 * destroys itself once its age passes ttl or when the current level stops supporting clouds.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public SpriteRenderer cloudSpriteRenderer;

	public SpriteRenderer cloudShadowRenderer;

	public Color fullColor;

	public Color fullShadowColor;

	public float lifetimeGrowing;

	public float lifetimeDying;

	private float ttl;

	private float speed;

	/// <summary>
	/// Age in seconds; it advances at the end of each Update, after the checks, so a cloud is
	/// destroyed on the first frame its age exceeds ttl.
	/// </summary>
	private float timeSinceAppearance;

	private Vector3 movingDirection;

	/// <summary>
	/// Starts fully transparent so the cloud fades in instead of popping up, unless it was set fully grown.
	/// </summary>
	private void Start()
	{
		if (timeSinceAppearance > 0f)
		{
			cloudSpriteRenderer.color = fullColor;
			cloudShadowRenderer.color = fullShadowColor;
			return;
		}
		cloudSpriteRenderer.color = new Color(fullColor.r, fullColor.g, fullColor.b, 0f);
		cloudShadowRenderer.color = new Color(fullShadowColor.r, fullShadowColor.g, fullShadowColor.b, 0f);
	}

	public void SetUp(float ttl, float scale, float speed)
	{
		this.ttl = ttl;
		base.transform.localScale = Vector3.one * scale;
		this.speed = speed;
		// Each cloud drifts right or left with equal chance.
		if (Random.value < 0.5f)
		{
			movingDirection = Vector3.right;
		}
		else
		{
			movingDirection = Vector3.left;
		}
	}

	public void SetFullyGrown()
	{
		// Starts the age where fade-in ends; e.g. ttl 10 and lifetimeGrowing 0.2 give age 2, so
		// the growing branch (2 < 2) is skipped and Start shows full colour.
		timeSinceAppearance = ttl * lifetimeGrowing;
	}

	private void Update()
	{
		if (GameManager.instance.GetCurrentLevel().GetCorrespondingLevelMetaInfo().SupportsClouds())
		{
			if (timeSinceAppearance < ttl * lifetimeGrowing)
			{
				// Alpha grows linearly with age; e.g. ttl 10, lifetimeGrowing 0.2 and age 1 give
				// half of fullColor.a.
				float cloudAlpha = fullColor.a * (timeSinceAppearance / (ttl * lifetimeGrowing));
				float shadowAlpha = fullShadowColor.a * (timeSinceAppearance / (ttl * lifetimeGrowing));
				cloudSpriteRenderer.color = new Color(fullColor.r, fullColor.g, fullColor.b, cloudAlpha);
				cloudShadowRenderer.color = new Color(fullShadowColor.r, fullShadowColor.g, fullShadowColor.b, shadowAlpha);
			}
			else if (timeSinceAppearance > ttl * (1f - lifetimeDying))
			{
				// Fade-out starts at age ttl*(1-lifetimeDying); e.g. ttl 10 and lifetimeDying 0.3
				// start it at 7, and age 8.5 gives (10-8.5)/3, half alpha. Between the two phases
				// the colours stay as last set.
				float cloudAlpha = fullColor.a * ((ttl - timeSinceAppearance) / (ttl * lifetimeDying));
				float shadowAlpha = fullShadowColor.a * ((ttl - timeSinceAppearance) / (ttl * lifetimeDying));
				cloudSpriteRenderer.color = new Color(fullColor.r, fullColor.g, fullColor.b, cloudAlpha);
				cloudShadowRenderer.color = new Color(fullShadowColor.r, fullShadowColor.g, fullShadowColor.b, shadowAlpha);
			}
			// The target is one unit away and the step is not scaled by Time.deltaTime, so the
			// cloud moves min(speed, 1) units each frame.
			base.transform.position = Vector3.MoveTowards(base.transform.position, base.transform.position + movingDirection, speed);
			if (timeSinceAppearance > ttl)
			{
				Object.Destroy(base.gameObject);
			}
			timeSinceAppearance += Time.deltaTime;
		}
		else
		{
			Object.Destroy(base.gameObject);
		}
	}
}

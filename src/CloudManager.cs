/*
 * Spawns clouds over the current level outside editor mode. On the first Update of a
 * cloud-supporting level it places a random batch of already grown clouds, then spawns one
 * fading-in cloud each time the timer passes timeBetweenCloudGeneration. When the level does not
 * support clouds it returns to the just-loaded state, so a fresh initial batch appears once clouds
 * are allowed again; each Cloud removes itself in that case.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour
{
	public GameObject[] cloudPrefabs;

	public float minCloudSpeed;

	public float maxCloudSpeed;

	public float minCloudScale;

	public float maxCloudScale;

	public float cloudDurationMean;

	public float cloudDurationDeviation;

	public float timeBetweenCloudGeneration;

	public int minStartingClouds;

	public int maxStartingClouds;

	private bool producingClouds;

	private float timeSinceLastCloudWasGenerated;

	private bool levelJustLoaded;

	private void Start()
	{
		timeSinceLastCloudWasGenerated = 0f;
		levelJustLoaded = true;
	}

	private void Update()
	{
		// In editor mode nothing happens and the timer does not advance.
		if (!GameManager.instance.inEditorMode)
		{
			Level currentLevel = GameManager.instance.GetCurrentLevel();
			if (!currentLevel.GetCorrespondingLevelMetaInfo().SupportsClouds())
			{
				ClearCurrentClouds();
				return;
			}
			if (levelJustLoaded)
			{
				CreateInitialClouds(currentLevel);
				// Pushes the timer below zero by half the mean cloud duration; e.g. mean 20 and
				// interval 5 start it at -10, so the first new cloud appears about 15 seconds
				// later.
				timeSinceLastCloudWasGenerated -= cloudDurationMean * 0.5f;
				return;
			}
			timeSinceLastCloudWasGenerated += Time.deltaTime;
			if (timeSinceLastCloudWasGenerated > timeBetweenCloudGeneration)
			{
				CreateCloud(currentLevel, false);
				timeSinceLastCloudWasGenerated = 0f;
			}
		}
	}

	private void ClearCurrentClouds()
	{
		levelJustLoaded = true;
		timeSinceLastCloudWasGenerated = 0f;
	}

	public void CreateCloud(Level currentLevel, bool fullyGrown)
	{
		Tile randomTile = currentLevel.GetRandomTile();
		GameObject cloud = Object.Instantiate(cloudPrefabs[Random.Range(0, cloudPrefabs.Length)]);
		// Placed on a random tile, shifted vertically by up to half a unit either way.
		cloud.transform.position = new Vector3(randomTile.x, randomTile.y + Random.Range(-0.5f, 0.5f), 0f);
		float ttl = RandomFromDistribution.RandomNormalDistribution(cloudDurationMean, cloudDurationDeviation);
		float scale = Random.Range(minCloudScale, maxCloudScale);
		float speed = Random.Range(minCloudSpeed, maxCloudSpeed);
		cloud.GetComponent<Cloud>().SetUp(ttl, scale, speed);
		if (fullyGrown)
		{
			// Called after SetUp because SetFullyGrown derives the starting age from the ttl that
			// SetUp stores.
			cloud.GetComponent<Cloud>().SetFullyGrown();
		}
	}

	public void CreateInitialClouds(Level currentLevel)
	{
		levelJustLoaded = false;
		// Random.Range with ints excludes the upper bound, hence the +1 so maxStartingClouds
		// itself can occur.
		int cloudsLeft = Random.Range(minStartingClouds, maxStartingClouds + 1);
		while (cloudsLeft-- > 0)
		{
			CreateCloud(currentLevel, true);
		}
	}
}

using UnityEngine;

/// <summary>
/// Inspector data for a set of enemies spawned together within a difficulty range.
/// </summary>
public class EnemyGroup : MonoBehaviour
{
    public int dificultyLevelStart;
    public int dificultyLevelEnd;

    public GameObject[] enemyPrefabs;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GameObject[] GetPrefabs()
    {
        return enemyPrefabs;
    }
}

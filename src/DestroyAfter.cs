using UnityEngine;

/// <summary>
/// Destroys its own object a fixed time after Start.
/// </summary>
public class DestroyAfter : MonoBehaviour {

    public float timeInSeconds;

	// Use this for initialization
    void Start()
    {
        // Zero or less destroys at the end of the first frame.
        Destroy(this.gameObject, timeInSeconds);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

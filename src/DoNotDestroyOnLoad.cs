using UnityEngine;

/// <summary>
/// Keeps its object alive across scene loads.
/// </summary>
public class DoNotDestroyOnLoad : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

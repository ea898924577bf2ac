using UnityEngine;

/// <summary>
/// Holds references to the comic canvas and its five frames, set in the inspector.
/// </summary>
public class Comics : MonoBehaviour {
	public GameObject ComicsCanvas, ComicsFrame1, ComicsFrame2, ComicsFrame3, ComicsFrame4, ComicsFrame5;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}

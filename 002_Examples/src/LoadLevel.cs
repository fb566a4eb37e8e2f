using UnityEngine;

/// <summary>
/// Immediately loads the MainMenu scene on start.
/// </summary>
public class LoadLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Application.LoadLevel("MainMenu");
	}
}

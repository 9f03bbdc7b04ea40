using UnityEngine;

/// <summary>
/// Adds nothing to Button; it has only empty Unity callbacks.
/// </summary>
public class ButtonFunction : Button
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

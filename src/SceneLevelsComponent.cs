/*
 * Groups three GameObject references so Unity serializes them as one nested, Inspector-editable
 * field.
 */
using UnityEngine;

[System.Serializable]
public class SceneLevelsComponent{
	public GameObject _goContetnt;
	public GameObject _goLogo;
	public GameObject _goBtnBack;
}

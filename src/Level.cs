/*
 * Level description stored as a ScriptableObject asset. It holds grid bounds, flat int arrays for
 * the world, blocks and balloons, tutorial data, three score thresholds, mode flags with their
 * counts and limits, and booster switches.
 */
using UnityEngine;

public class Level : ScriptableObject
{
	/// <summary>
	/// HideInInspector only hides a field from the default inspector; the field is still public and
	/// serialized, so values written from code are saved in the asset. Fields without it, such as
	/// color, balloons, the scores, time, move, croissant and sandwich, stay editable in the
	/// inspector.
	/// </summary>
	[HideInInspector]public int maxRow ;
	[HideInInspector]public int maxCol ;
	public int color;

	[HideInInspector]public int[] world;
	[HideInInspector]public int[] block;
	[HideInInspector]public int[] vir;
	
	public int[] balloons;
	public int[] balloonsBonus;
	[HideInInspector]public int[] balloonsExtra;

	//Tutorials  
	[HideInInspector]public int[] tutorialBalloon;
	[HideInInspector]public int[] tutorialHandPosition;
	[HideInInspector]public int[] tutorialHandAnimation;
	[HideInInspector]public int[] tutorialBoosterPosition;
	[HideInInspector]public int[] tutorialBoosterAnimation;


	//Score
	public int minScore;
	public int midScore;
	public int maxScore;

	//Conditions
	[HideInInspector]public bool checkBallon;
	[HideInInspector]public bool tutorial;
	[HideInInspector]public bool tutorialMode;
	[HideInInspector]public bool tutorialBooster;
	[HideInInspector]public bool moveMode;
	[HideInInspector]public bool timeMode;
	[HideInInspector]public bool blocksMode;
	[HideInInspector]public bool defineBalloons;
	[HideInInspector]public int blocksCount;
	public int time;
	public int move;
	[HideInInspector]public bool escapeMode;
	[HideInInspector]public bool fallMode;
	public int escOrFallCount;
	public bool defineFallObj;
	public int croissant;
	public int sandwich;

	//Boosters
	[HideInInspector]public bool wrap;
	[HideInInspector]public bool boosterPin;
	[HideInInspector]public bool boosterSpectrum;
	[HideInInspector]public bool boosterSlingshot;
	[HideInInspector]public bool boosterSwap;
	[HideInInspector]public bool boosterScissors;
	[HideInInspector]public bool boosterFan;
	[HideInInspector]public bool boosterDynamite;
	[HideInInspector]public bool boosterShuffle;	
	[HideInInspector]public bool addPropperler;

	[HideInInspector]public int[] tutorialTxt;

	
}

using UnityEngine;

public class TestSript : MonoBehaviour
{
	public SkeletonDataAsset asset;
	SkeletonAnimation _skeletonAnimation;
	
	// Use this for initialization
	void Awake () {
	
		//-2 pro warriora nevim proc, neda se pohnout okolnimi
	
		_skeletonAnimation = GetComponent<SkeletonAnimation>();
		_skeletonAnimation.skeletonDataAsset = asset;
		_skeletonAnimation.loop = true;
		_skeletonAnimation.AnimationName = "animation";
		
		// Puts z at -2 so the skeleton draws in front of nearby objects at z = 0.
		transform.position = new Vector3(transform.position.x, transform.position.y, -2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

// Stands in for Spine's SkeletonAnimation and SkeletonDataAsset (no skeleton art; the settings are kept).
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject { }

public class SkeletonAnimation : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public bool loop;
    public string AnimationName;
}

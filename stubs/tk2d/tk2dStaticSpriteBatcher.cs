// Stands in for 2D Toolkit's tk2dStaticSpriteBatcher and tk2dBatchedSprite (the batched sprites are kept; there is no mesh to build).
using UnityEngine;

[System.Serializable]
public class tk2dBatchedSprite
{
    public string name = "";
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId = -1;
    public Matrix4x4 relativeMatrix;
    public Vector3 position;
    public Vector3 localScale = Vector3.one;
    public Vector3 baseScale = Vector3.one;
    public Color color = Color.white;
}

public class tk2dStaticSpriteBatcher : MonoBehaviour
{
    public enum Flags { None = 0, GenerateCollider = 1 }

    public tk2dBatchedSprite[] batchedSprites;
    Flags flags = Flags.GenerateCollider;

    public void SetFlag(Flags flag, bool value) => flags = value ? flags | flag : flags & ~flag;

    // The batch would be drawn from batchedSprites; with blank art nothing is built.
    public void Build() { }
}

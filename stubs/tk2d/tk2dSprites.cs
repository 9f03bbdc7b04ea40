// Stands in for 2D Toolkit's sprites and collections: tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dSpriteCollectionData (blank art; names kept).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : ScriptableObject
{
    // Ids are handed out on demand: a name only has to be used consistently.
    [System.NonSerialized] readonly List<string> spriteNames = new List<string>();

    public int GetSpriteIdByName(string name)
    {
        int id = spriteNames.IndexOf(name);
        if (id < 0) { id = spriteNames.Count; spriteNames.Add(name); }
        return id;
    }

    internal string NameOf(int id) => id >= 0 && id < spriteNames.Count ? spriteNames[id] : null;
}

public class tk2dBaseSprite : MonoBehaviour
{
    tk2dSpriteCollectionData collection;
    public Color color = Color.white;
    // Host: the name of the sprite shown.
    public string CurrentSpriteName { get; private set; }

    public tk2dSpriteCollectionData Collection
    {
        get => collection ??= new tk2dSpriteCollectionData { name = "blank" };
        set => collection = value;
    }

    public int spriteId
    {
        get => CurrentSpriteName == null ? -1 : Collection.GetSpriteIdByName(CurrentSpriteName);
        set => CurrentSpriteName = Collection.NameOf(value);
    }

    public void SetSprite(string spriteName) => CurrentSpriteName = spriteName;
    public void SetSprite(int newSpriteId) => spriteId = newSpriteId;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions = new Vector2(1f, 1f);
}

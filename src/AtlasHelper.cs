using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads sprites by Resources path and keeps them until CleanUp, which runs before a scene load.
/// </summary>
public class AtlasHelper
{
    private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public Sprite GetSprite(string path)
    {
        Sprite sprite;
        if (!sprites.TryGetValue(path, out sprite))
        {
            sprite = Resources.Load<Sprite>(path);
            sprites[path] = sprite;
        }
        return sprite;
    }

    public void CleanUp()
    {
        sprites.Clear();
    }
}

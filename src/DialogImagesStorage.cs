/*
 * Indexes the inspector sprite array by sprite name in Awake, so dialog code can look sprites up
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogImagesStorage:Singleton<DialogImagesStorage>
{
    public Sprite [] sprites;
    private Dictionary<string, Sprite> sprites_dict=new Dictionary<string, Sprite>();
    public Sprite find(string sprite_name)
    {
        Sprite result;
        // An unknown name leaves result null, and find returns that null instead of throwing.
        sprites_dict.TryGetValue(sprite_name, out result);

        return result;
    }

    private void Awake()
    {
        foreach (Sprite sprite in sprites)
        {
            // Add throws if two sprites share a name.
            sprites_dict.Add(sprite.name, sprite);
        }
    }

}

/*
 * Resolves sprite paths written as "atlasPath.spriteName". The part before the first dot is loaded
 * from Resources as an object carrying a UIAtlas, and the part after it becomes the sprite name.
 * The SetIcon overloads apply both parts to a UISprite, and SetText fills a UILabel.
 */
using UnityEngine;

public class NGUIRes
{
    public static string GetSpriteName(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] names = path.Split('.');
            // Only the second segment is used. "ui/common.icon_gold" gives "icon_gold", and text
            // after a further dot is dropped. A path with no dot has no second element, so
            // indexing it throws.
            return names[1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// resources/image.icon
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static UIAtlas GetAtlas(string path)
    {
        if (!string.IsNullOrEmpty(path))
        {
            string[] names = path.Split('.');
            string atlasPath = names[0];

// Resources.Load takes the path relative to a Resources folder and without a file extension.
GameObject go = ((GameObject)Resources.Load(atlasPath));

UIAtlas atlas = go.GetComponent<UIAtlas>();

return atlas;
        }

        return null;
    }



    public static void SetIcon(UISprite us, string path)
    {
        if (us != null)
        {
            us.atlas = NGUIRes.GetAtlas(path);
            us.spriteName = NGUIRes.GetSpriteName(path);
        }
    }

    public static void SetText(UILabel ul, string text)
    {
        if (ul != null)
        {
            ul.text = text;
        }
    }

    public static void SetIcon(string goName, string path)
    {
        // GameObject.Find matches by name among active objects only. If several match, any one of
        // them may be returned.
        UISprite us = GameObject.Find(goName).GetComponent<UISprite>();

        if (us != null)
        {
            us.atlas = NGUIRes.GetAtlas(path);
            us.spriteName = NGUIRes.GetSpriteName(path);
        }
    }
}

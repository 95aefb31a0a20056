// Stand-in for NGUI (a UI library for Unity): widgets, sprites, labels, the atlas, buttons and the grid.
// A small working replacement written from the game's calls; it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width;
    public int height;
    public int depth;
    public float alpha = 1;
}

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both
    }

    public Flip flip;
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    public void MakePixelPerfect()
    {
        Vector2 size;
        if (!atlas.Sprites.TryGetValue(spriteName, out size))
            return;

        width = (int)size.x;
        height = (int)size.y;
    }
}

public class UILabel : UIWidget
{
    public string text;
}

// Art is not held here: an atlas is the names of its sprites and their sizes in pixels.
public class UIAtlas
{
    public Dictionary<string, Vector2> Sprites = new Dictionary<string, Vector2>();
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
    public bool repositionNow;

    public void Reposition()
    {
        var children = transform._children.Where(t => t.gameObject.activeSelf).ToArray();
        for (int i = 0; i < children.Length; i++)
            children[i].localPosition = new Vector3((i - (children.Length - 1) / 2f) * cellWidth, 0);
    }

    private void Update()
    {
        if (!repositionNow)
            return;

        repositionNow = false;
        Reposition();
    }
}

public static class NGUITools
{
    public static Vector2 screenSize;
}

public static class RealTime
{
    public static float deltaTime { get; internal set; }
}

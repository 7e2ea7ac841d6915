// Stand-in for NGUI (UI toolkit) widgets and layout: only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;

    public float alpha
    {
        get => color.a;
        set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
    }

    public void SetDimensions(int w, int h) { width = Mathf.Max(0, w); height = Mathf.Max(0, h); }

    // Snaps the widget to whole pixels (the art, and so the sprite's own size, is not present).
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(System.MathF.Round(p.x), System.MathF.Round(p.y), p.z);
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Left;
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;
    float mFill = 1f;
    public float fillAmount { get => mFill; set => mFill = Mathf.Clamp01(value); }
}

// A sprite atlas asset; the art itself is not rebuilt.
public class UIAtlas : MonoBehaviour { }

public static class NGUIText
{
    public enum Alignment { Left, Center }
}

public static class NGUITools
{
    public static Vector2 screenSize => new Vector2(Screen.width, Screen.height);

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        var children = new List<Transform>();
        for (int i = 0; i < t.childCount; i++) children.Add(t.GetChild(i));
        foreach (Transform c in children) c.gameObject.SetActive(state);
    }
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

// Scrolling moves the view's transform; ResetPosition puts it back where it started.
public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;
    void Awake() { mStart = transform.localPosition; }
    public void ResetPosition() { transform.localPosition = mStart; }
}

// Lays out the active children, ordered by name, in cells of cellWidth x cellHeight,
// maxPerLine to a line (0: one line), along the arrangement's axis. Hierarchy order is kept.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Vertical;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    void Start() { Reposition(); }
    void Update() { if (repositionNow) Reposition(); }

    public void Reposition()
    {
        repositionNow = false;
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform c = transform.GetChild(i);
            if (c.gameObject.activeSelf) list.Add(c);
        }
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        int x = 0, y = 0;
        foreach (Transform c in list)
        {
            float z = c.localPosition.z;
            c.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

// Keeps its transform on one side of the screen (UI units are screen pixels, origin at the centre).
public class UIAnchor : MonoBehaviour
{
    public enum Side { Top, Bottom, Center }
    public Side side = Side.Center;

    void OnEnable() { Apply(); }
    void Update() { Apply(); }

    void Apply()
    {
        float half = NGUITools.screenSize.y * 0.5f;
        float y = side == Side.Top ? half : side == Side.Bottom ? -half : 0f;
        transform.localPosition = new Vector3(0f, y, transform.localPosition.z);
    }
}

// Holds the two corners that bound the preview camera's view (the renderer is not rebuilt).
public class UIViewport : MonoBehaviour
{
    public Transform topLeft, bottomRight;
}

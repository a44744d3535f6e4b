// Stand-in for NGUI's widgets: they keep what is set on them and draw nothing. UIGrid lays out its active children.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    // The alpha that shows on screen: this rect's times that of every rect above it.
    public float finalAlpha
    {
        get
        {
            var a = alpha;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                foreach (var r in t.GetComponents<UIRect>())
                {
                    a *= r is UIPanel && !r.enabled ? 0 : r.alpha;
                }
            }
            return a;
        }
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get => color.a;
        set => color = new Color(color.r, color.g, color.b, value);
    }

    // Shown when active, enabled and not faded out.
    public bool isVisible => isActiveAndEnabled && finalAlpha > 0.001f;

    /// <summary>
    /// Does nothing here. NGUI's version rounds the widget to whole pixels and, for sprites and
    /// labels, resizes it to fit its content.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UIPanel : UIRect
{
    private float _alpha = 1;

    public override float alpha
    {
        get => _alpha;
        set => _alpha = Mathf.Clamp01(value);
    }
}

public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// Always 1 here. NGUI's root works this out from the screen height and its scaling settings,
    /// so in this code sizes never change with resolution.
    /// </summary>
    public float pixelSizeAdjustment => 1;

    private void OnEnable() => list.Add(this);

    private void OnDisable() => list.Remove(this);

    public static void Broadcast(string method)
    {
        foreach (var root in list.ToList())
        {
            root.BroadcastMessage(method, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200;
    public float cellHeight = 200;
    public int maxPerLine;
    public bool hideInactive = true;
    public bool repositionNow;

    private void Start() => Reposition();

    private void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Places the active children in rows (or columns) of maxPerLine cells, in their order.
    public void Reposition()
    {
        var i = 0;
        foreach (Transform child in transform)
        {
            if (hideInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            var line = maxPerLine > 0 ? i / maxPerLine : 0;
            var cell = maxPerLine > 0 ? i % maxPerLine : i;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cell * cellWidth, -line * cellHeight, child.localPosition.z)
                : new Vector3(line * cellWidth, -cell * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Only zeroes the local position here. NGUI's scroll view works out its content bounds and
    /// scrolls back to their start.
    /// </summary>
    public void ResetPosition() => transform.localPosition = Vector3.zero;
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIScrollBar : MonoBehaviour
{
    private float _value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get => _value;
        set
        {
            var v = Mathf.Clamp01(value);
            if (v != _value)
            {
                _value = v;
                EventDelegate.Execute(onChange);
            }
        }
    }

    // A drag along the bar moves the value by the distance over the bar's length (the screen's width).
    private void OnDrag(Vector2 delta) => value += delta.x / Screen.width;
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool isEnabled = true;

    private void OnClick()
    {
        if (!isEnabled || current != null)
        {
            return;
        }
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }
}

// Sets its label's text from the localization key whenever the language changes.
public class UILocalize : MonoBehaviour
{
    public string key;

    private void Start() => OnLocalize();

    private void OnLocalize()
    {
        var label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}

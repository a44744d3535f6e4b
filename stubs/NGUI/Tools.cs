// Stand-in for NGUI's NGUITools, Localization and tweens. Localization reads Localization.txt from Resources
// (NGUI's CSV: KEY,English,Russian,...) and returns the key itself when it has no text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent)
    {
        var go = new GameObject("GameObject");
        Attach(parent, go);
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        go.name = prefab.name;
        Attach(parent, go);
        return go;
    }

    public static T AddChild<T>(GameObject parent) where T : Component
    {
        var go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static void Destroy(Object obj)
    {
        if (!obj)
        {
            return;
        }
        if (obj is GameObject go)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }
}

public static class Localization
{
    private static string[] _languages;
    private static Dictionary<string, string[]> _rows;
    private static string _language = "English";
    private static int _column;

    public static string language
    {
        get => _language;
        set
        {
            Load();
            // The chosen language lasts only for this run. NGUI's Localization also stores it in
            // PlayerPrefs under "Language" and starts from it next time. Here it starts as English
            // until something sets it.
            _language = value;
            _column = Array.IndexOf(_languages, value);
            UIRoot.Broadcast("OnLocalize");
        }
    }

    public static string Get(string key)
    {
        Load();
        if (key != null && _column >= 0 && _rows.TryGetValue(key, out var row) && _column < row.Length && row[_column].Length > 0)
        {
            return row[_column];
        }
        return key;
    }

    // Forgets the table, so that the next call reads it again.
    public static void Reload()
    {
        _rows = null;
        _languages = null;
    }

    private static void Load()
    {
        if (_rows != null)
        {
            return;
        }
        _rows = new Dictionary<string, string[]>();
        _languages = new string[0];
        var asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        var lines = ReadCsv(asset.text);
        if (lines.Count == 0)
        {
            return;
        }
        _languages = lines[0].Skip(1).ToArray();
        foreach (var line in lines.Skip(1).Where(l => l.Count > 1 && l[0].Length > 0))
        {
            _rows[line[0]] = line.Skip(1).Select(v => v.Replace("\\n", "\n")).ToArray();
        }
        _column = Array.IndexOf(_languages, _language);
    }

    private static List<List<string>> ReadCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        var quoted = false;
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                row.Add(cell.ToString());
                cell.Clear();
                rows.Add(row);
                row = new List<string>();
            }
            else
            {
                cell.Append(c);
            }
        }
        if (cell.Length > 0 || row.Count > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row);
        }
        return rows;
    }
}

// Moves a value from one end to the other over its duration, in real time, then stops.
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    private float _factor;
    private int _direction = 1;

    protected abstract void Apply(float factor);

    private void Update()
    {
        // Progress here always runs on unscaled time, goes linearly and plays once. NGUI's tweener
        // can also use scaled time when ignoreTimeScale is off, wait out a start delay, ease along
        // a curve, and loop or ping-pong.
        _factor = duration > 0 ? Mathf.Clamp01(_factor + _direction * Time.unscaledDeltaTime / duration) : _direction > 0 ? 1 : 0;
        Apply(_factor);
        if (_direction > 0 && _factor >= 1 || _direction < 0 && _factor <= 0)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void PlayForward() => Play(true);

    public void PlayReverse() => Play(false);

    public void Play(bool forward)
    {
        _direction = forward ? 1 : -1;
        enabled = true;
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        var tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.duration = duration;
        tween._factor = 0;
        tween._direction = 1;
        tween.enabled = true;
        if (duration <= 0)
        {
            tween._factor = 1;
            tween.enabled = false;
        }
        return tween;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1;
    public float to = 1;

    public float value
    {
        get
        {
            var rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1;
        }
        set
        {
            var rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void Apply(float factor) => value = Mathf.Lerp(from, to, factor);

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>();
        var start = tween != null ? tween.value : go.GetComponent<UIRect>()?.alpha ?? 1;
        tween = Begin<TweenAlpha>(go, duration);
        tween.from = start;
        tween.to = alpha;
        if (duration <= 0)
        {
            tween.value = alpha;
        }
        return tween;
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        // Only a UIWidget takes the color here. NGUI's TweenColor also drives a SpriteRenderer, a
        // Light or a renderer's material when the object has no widget.
        get => GetComponent<UIWidget>()?.color ?? Color.white;
        set
        {
            var w = GetComponent<UIWidget>();
            if (w != null)
            {
                w.color = value;
            }
        }
    }

    protected override void Apply(float factor) => value = Color.Lerp(from, to, factor);

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        var start = go.GetComponent<UIWidget>()?.color ?? Color.white;
        var tween = Begin<TweenColor>(go, duration);
        tween.from = start;
        tween.to = color;
        if (duration <= 0)
        {
            tween.value = color;
        }
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        var start = go.transform.localScale;
        var tween = Begin<TweenScale>(go, duration);
        tween.from = start;
        tween.to = scale;
        if (duration <= 0)
        {
            go.transform.localScale = scale;
        }
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

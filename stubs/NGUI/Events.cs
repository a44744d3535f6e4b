// Stand-in for NGUI's events: UICamera sends the touch messages (OnClick, OnPress, OnDrag*, OnDrop) to an object,
// UIEventListener answers them with its delegates, EventDelegate calls a method by name with the parameters set on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

    private void OnClick() => onClick?.Invoke(gameObject);
    private void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
    private void OnDragStart() => onDragStart?.Invoke(gameObject);
    private void OnDrag(Vector2 delta) => onDrag?.Invoke(gameObject, delta);
    private void OnDragEnd() => onDragEnd?.Invoke(gameObject);
    private void OnDrop(GameObject go) => onDrop?.Invoke(gameObject, go);
}

[Serializable]
public class EventDelegate
{
    // A value handed to the method: the object, or its field or property named by field (for a game object, the
    // first of its components that has it), as NGUI's inspector sets it.
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public object value
        {
            get
            {
                if (obj == null || string.IsNullOrEmpty(@field))
                {
                    return obj;
                }
                var holders = obj is GameObject go ? go.GetComponents<Component>().Cast<object>() : new object[] { obj };
                foreach (var h in holders)
                {
                    var p = h.GetType().GetProperty(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (p != null)
                    {
                        return p.GetValue(h);
                    }
                    var f = h.GetType().GetField(@field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null)
                    {
                        return f.GetValue(h);
                    }
                }
                return null;
            }
        }
    }

    public MonoBehaviour target;
    public string methodName;
    public Parameter[] parameters;

    public bool Execute()
    {
        if (target == null || !target.isActiveAndEnabled)
        {
            return false;
        }
        // A view names the target object; the method is taken from the first of its components that has it, the
        // named one first. Parameters the delegate does not set are passed empty, as NGUI passes them.
        foreach (var c in new[] { target }.Concat(target.GetComponents<MonoBehaviour>()))
        {
            var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == methodName).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            if (m != null)
            {
                var args = m.GetParameters().Select((p, i) => parameters != null && i < parameters.Length ? parameters[i].value
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
                m.Invoke(c, args);
                return true;
            }
        }
        throw new MissingMethodException(target.GetType().Name, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (var d in list.ToArray())
        {
            d?.Execute();
        }
    }
}

// Sends what a touch does to the object under it, as NGUI's camera does; the host calls it for typed input.
public static class UICamera
{
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void Click(GameObject go)
    {
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
    }

    // Drags one object onto another: start, a move by the distance between them, then the release as NGUI's camera
    // sends it: the end of the drag and of the press, then the drop on the target.
    public static void DragAndDrop(GameObject from, GameObject to)
    {
        Notify(from, "OnPress", true);
        Notify(from, "OnDragStart", null);
        var delta = to.transform.position - from.transform.position;
        Notify(from, "OnDrag", new Vector2(delta.x, delta.y));
        Notify(from, "OnDragEnd", null);
        Notify(from, "OnPress", false);
        Notify(to, "OnDrop", from);
    }
}

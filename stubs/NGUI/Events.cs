// Stand-in for NGUI's events: UICamera sends the touch messages (OnClick, OnPress, OnDrag*, OnDrop) to an object,
// UIEventListener answers them with its delegates, EventDelegate calls a public method by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public object parameter;
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public BoolDelegate onPress;
    public BoolDelegate onHover;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    public ObjectDelegate onDrop;

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();

    private void OnClick() => onClick?.Invoke(gameObject);
    private void OnDoubleClick() => onDoubleClick?.Invoke(gameObject);
    private void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
    private void OnHover(bool isOver) => onHover?.Invoke(gameObject, isOver);
    private void OnDragStart() => onDragStart?.Invoke(gameObject);
    private void OnDrag(Vector2 delta) => onDrag?.Invoke(gameObject, delta);
    private void OnDragEnd() => onDragEnd?.Invoke(gameObject);
    private void OnDrop(GameObject go) => onDrop?.Invoke(gameObject, go);
}

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    private Callback _callback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { _callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool isValid => _callback != null || target != null && !string.IsNullOrEmpty(methodName);

    public bool Execute()
    {
        if (_callback != null)
        {
            _callback();
            return true;
        }
        if (target == null || !target.isActiveAndEnabled)
        {
            return false;
        }
        var m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null)
        {
            throw new MissingMethodException(target.GetType().Name, methodName);
        }
        m.Invoke(target, null);
        return true;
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

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        Add(list, callback);
    }
}

// Sends what a touch does to the object under it, as NGUI's camera does; the host calls it for typed input.
public static class UICamera
{
    public static GameObject hoveredObject;
    public static GameObject currentTouchObject;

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
        currentTouchObject = from;
        Notify(from, "OnPress", true);
        Notify(from, "OnDragStart", null);
        var delta = to.transform.position - from.transform.position;
        Notify(from, "OnDrag", new Vector2(delta.x, delta.y));
        Notify(from, "OnDragEnd", null);
        Notify(from, "OnPress", false);
        Notify(to, "OnDrop", from);
        currentTouchObject = null;
    }
}

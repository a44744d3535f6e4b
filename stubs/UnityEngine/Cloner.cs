// Stand-in for Unity's Instantiate: clones a whole hierarchy with its components and points every reference
// that led inside the original at the clone. Scripts' public and [SerializeField] fields are copied, as Unity
// serialises them; the stand-ins' own components copy all their state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly _stubs = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(go, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            clone.name = go.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            else
            {
                Engine.SetAsset(clone, false);
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                clone.transform.rotation = rotation.Value;
            }
            if (!clone.IsAsset)
            {
                Engine.Reactivate(clone, new HashSet<Behaviour>());
            }
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf)
            {
                clone.SetActive(false);
            }
            map[src] = clone;
            foreach (var c in src.Components.Where(c => !c.Destroyed))
            {
                if (c is Transform t)
                {
                    clone.transform.localPosition = t.localPosition;
                    clone.transform.localRotation = t.localRotation;
                    clone.transform.localScale = t.localScale;
                    map[t] = clone.transform;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                }
                clone.AttachClone(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.Children.Where(t => !t.Destroyed))
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized)
                    {
                        continue;
                    }
                    if (f.IsPublic || t.Assembly == _stubs || f.GetCustomAttribute<SerializeField>() != null)
                    {
                        yield return f;
                    }
                }
            }
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                if (TryMap(f.GetValue(from), f.FieldType, map, f.DeclaringType.Assembly == _stubs, out var value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        private static bool TryMap(object value, Type type, Dictionary<Object, Object> map, bool engineState, out object result)
        {
            result = value;
            switch (value)
            {
                // A null stays null in the clone. Unity's serialiser instead gives a null field of
                // a [Serializable] class, array or List a new empty value.
                case null:
                    return !typeof(Delegate).IsAssignableFrom(type);
                case Delegate _:
                    return false;
                case Object o:
                    result = map.TryGetValue(o, out var mapped) ? mapped : o;
                    return true;
                case string _:
                    return true;
                case Array array:
                    var elementType = array.GetType().GetElementType();
                    var copy = Array.CreateInstance(elementType, array.Length);
                    for (var i = 0; i < array.Length; i++)
                    {
                        TryMap(array.GetValue(i), elementType, map, engineState, out var e);
                        copy.SetValue(e, i);
                    }
                    result = copy;
                    return true;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var itemType = value.GetType().GetGenericArguments()[0];
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        TryMap(item, itemType, map, engineState, out var e);
                        newList.Add(e);
                    }
                    result = newList;
                    return true;
            }
            // Any struct is copied whole, and past this point the value's own runtime type decides
            // whether it is copied. Unity goes by the field's declared type, so it skips structs
            // not marked [Serializable] and, without [SerializeReference], fields typed as an
            // interface or object.
            var vt = value.GetType();
            if (vt.IsValueType)
            {
                return true;
            }
            if (vt.IsSerializable || vt.GetCustomAttribute<SerializableAttribute>() != null)
            {
                var copy = Activator.CreateInstance(vt, true);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            return engineState;
        }
    }
}

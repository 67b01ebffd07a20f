// Stand-in for the Unity engine's Instantiate: copies a hierarchy and the serialized fields of its
// components (public or [SerializeField]); references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    internal static class Cloner {
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation) {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null) {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            EngineHost.Suspend(true);
            GameObject root;
            try {
                var pairs = new List<KeyValuePair<Component, Component>>();
                root = CloneTree(source, map, pairs);
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            } finally {
                EngineHost.Suspend(false);
            }
            EngineHost.Instantiated(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components.Where(c => !c.destroyed)) {
                Component d = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform)) { d.attach(copy); copy.components.Add(d); }
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in source.transform.children.ToList())
                CloneTree(child.gameObject, map, pairs).transform.SetParent(copy.transform, false);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type) {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                        yield return f;
        }

        static bool Serializable(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array of arrays passes this check because the element check recurses, and a list
            // of lists does too, so both get deep-copied. Unity's serializer skips nested
            // collections and multidimensional arrays, so their values are not carried into
            // Unity's copies.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map) {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map) {
            if (typeof(Object).IsAssignableFrom(type))
                return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type == typeof(string)) return value ?? "";
            if (type.IsArray) {
                Type e = type.GetElementType();
                Array src = (Array)value ?? Array.CreateInstance(e, 0), dst = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), e, map), i);
                return dst;
            }
            if (type.IsGenericType) {
                Type e = type.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(type);
                if (value != null) foreach (object item in (IList)value) dst.Add(CopyValue(item, e, map));
                return dst;
            }
            object copy = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            if (value != null) CopyFields(value, copy, map);
            return copy;
        }
    }
}

// Stand-in for the Unity engine: Instantiate's deep copy of a GameObject hierarchy, as Unity's serializer does it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGO = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGO == null) return original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(srcGO, map);
            copy.name = srcGO.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component c && !(c is Transform && c.GetType() == typeof(Transform))) CopyFields(c, (Component)pair.Value, map);

            Transform tf = copy.transform;
            if (parent != null) { tf.parentTF = parent; parent.children.Add(tf); }
            if (placed) { tf.position = pos; tf.rotation = rot; }
            else if (parent == null) { tf.position = srcGO.transform.position; tf.rotation = srcGO.transform.rotation; }
            if (copy.activeInHierarchy) PlayerLoop.ActiveChanged(copy, false);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var tf = (Transform)PlayerLoop.Create(src.transform.GetType());
            tf.CopyLocal(src.transform);
            var go = new GameObject(src.name, tf) { tag = src.tag, layer = src.layer };
            go.SetActiveRaw(false);
            map[src] = go;
            map[src.transform] = tf;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)PlayerLoop.Create(c.GetType());
                cc.gameObject = go;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledRaw(b.enabled);
                go.components.Add(cc);
                if (cc is MonoBehaviour mb) PlayerLoop.behaviours.Add(mb);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cgo = CopyTree(child.gameObject, map);
                cgo.transform.parentTF = tf;
                tf.children.Add(cgo.transform);
            }
            go.SetActiveRaw(src.activeSelf);
            return go;
        }

        // Fields declared below the engine's base classes. Engine types copy all their state; game types copy
        // what Unity serializes (public or [SerializeField], of a serializable type).
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool Marked(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || Marked(t);
            return Marked(t) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
        }

        // Objects inside the copied hierarchy point to their copies; lists, arrays and plain classes are copied;
        // delegates (runtime listeners) are not.
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Delegate) return null;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            // Unity serializes plain class instances by value, so two fields sharing one instance
            // get separate copies; this map instead keeps them shared within one clone.
            if (map.TryGetValue(v, out object copied)) return copied;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                return arr;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in list) if (!(item is Delegate)) nl.Add(CopyValue(item, map));
                return nl;
            }
            if (t.Assembly != typeof(Object).Assembly && !Marked(t)) return v;
            object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            // Unity copies only the serializable fields of a nested class; here every instance
            // field of the class and its bases is copied, private and readonly ones included.
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Flags)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }
}

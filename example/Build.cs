// The host's part (stands in for the Unity editor): makes objects and wires Inspector fields as a scene would hold them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static GameObject Child(Component parent, string name, params Type[] components)
    {
        return Child(parent.transform, name, components);
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        return Child(parent.transform, name, components);
    }

    /// <summary>
    /// An object made inactive, so its scripts wake once all of it is wired (call SetActive(true)).
    /// </summary>
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Fills every unset public field holding a component or a GameObject with a new child named
    /// after the field, as one drags objects into the Inspector; the game's own components on it
    /// are wired the same way, depth levels down.
    /// </summary>
    public static T Wire<T>(T component, int depth = 2) where T : Component
    {
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type ft = f.FieldType;
            if (f.GetValue(component) is UnityEngine.Object uo && uo != null) continue;
            if (ft == typeof(GameObject))
            {
                f.SetValue(component, Child(component, f.Name));
            }
            else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
            {
                var go = Child(component, f.Name);
                if (component.transform is RectTransform || ft == typeof(RectTransform)) go.AddComponent<RectTransform>();
                if (typeof(Selectable).IsAssignableFrom(ft) || ft == typeof(MButton)) go.AddComponent<Image>();
                if (ft == typeof(MButton) || ft == typeof(MToggle)) go.AddComponent<Button>();
                Component c = typeof(Transform).IsAssignableFrom(ft) ? go.transform : go.AddComponent(ft);
                f.SetValue(component, c);
                if (depth > 1 && ft.Assembly == typeof(GlobalController).Assembly) Wire(c, depth - 1);
            }
        }
        return component;
    }

    /// <summary>
    /// A prefab the code loads with Resources.Load, its fields wired.
    /// </summary>
    public static T Prefab<T>(string path) where T : Component
    {
        GameObject go = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
        T c = go.AddComponent<T>();
        Wire(c);
        EngineHost.RegisterAsset(path, go);
        return c;
    }
}

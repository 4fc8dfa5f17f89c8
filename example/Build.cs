using System;
using UnityEngine;

// Builds scene objects as a scene file holds them: the fields are filled before Awake runs.
public static class Build
{
    public static T Make<T>(string name, Transform parent = null, Action<T> fill = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        var component = go.AddComponent<T>();
        if (fill != null) fill(component);
        go.SetActive(true);
        return component;
    }
}

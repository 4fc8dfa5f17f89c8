using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// The host's helpers: scene objects built as a scene file holds them (fields filled before Awake), a free local port.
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

    /// <summary>A free port on 127.0.0.1 for the server stand-in.</summary>
    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

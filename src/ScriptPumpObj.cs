using System;
using UnityEngine;

/// <summary>
/// A scene object through which static code gets the engine's calls: ONStart at its Start, ONUpdate
/// every frame and ONAppQuit when the game quits. Static classes also run coroutines on it.
/// </summary>
public class ScriptPumpObj : MonoBehaviour
{
    public Action ONStart;
    public Action ONUpdate;
    public Action ONAppQuit;

    /// <summary>
    /// A new pump on its own object, kept across scene loads. Its Start runs before the next
    /// frame's updates, so hooks set right after Create are in place for it.
    /// </summary>
    public static ScriptPumpObj Create(string name)
    {
        GameObject go = new GameObject(name);
        DontDestroyOnLoad(go);
        return go.AddComponent<ScriptPumpObj>();
    }

    void Start()
    {
        if (ONStart != null)
        {
            ONStart();
        }
    }

    void Update()
    {
        if (ONUpdate != null)
        {
            ONUpdate();
        }
    }

    void OnApplicationQuit()
    {
        if (ONAppQuit != null)
        {
            ONAppQuit();
        }
    }
}

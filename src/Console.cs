using UnityEngine;

/// <summary>
/// The game's log, written through Debug. Being global, it hides System.Console in files that use
/// System.
/// </summary>
public static class Console
{
    /// <summary>
    /// Whose messages a line belongs to; it is written at the front of the line.
    /// </summary>
    public enum Person
    {
        Talvorix,
        ApMetrix,
    }

    public static void Log(object message, UnityEngine.Object context = null)
    {
        Debug.Log(message, context);
    }

    public static void Log(object message, Person person, UnityEngine.Object context = null)
    {
        Debug.Log("[" + person + "] " + message, context);
    }

    public static void LogWarning(object message, UnityEngine.Object context = null)
    {
        Debug.LogWarning(message, context);
    }

    public static void LogError(object message, UnityEngine.Object context = null)
    {
        Debug.LogError(message, context);
    }
}

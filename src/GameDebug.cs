using UnityEngine;

/// <summary>
/// The game's own entry to Unity's log.
/// </summary>
public static class GameDebug
{
    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}

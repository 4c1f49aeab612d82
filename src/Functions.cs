using UnityEngine;

public class Functions
{
    /// <summary>
    /// Writes one log line that carries the tag and the message.
    /// </summary>
    public static void DebugLog(string tag, string message)
    {
        Debug.Log("[" + tag + "] " + message);
    }
}

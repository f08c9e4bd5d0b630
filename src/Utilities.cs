/*
 * Wraps Unity's Debug logging at three levels and passes each message on unchanged.
 */
using UnityEngine;

public static class Utilities {
    public static void DebugLog (string message) {
        Debug.Log (message);
    }

    public static void DebugLogWarning (string message) {
        Debug.LogWarning (message);
    }

    public static void DebugLogError (string message) {
        Debug.LogError (message);
    }
}

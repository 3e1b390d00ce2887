/*
 * Sends messages to Unity's console: D writes a normal log entry and E an error entry.
 */
using UnityEngine;

namespace jalriNor.Devs
{
    public static class Logger
    {
        public static void D(object message)
        {
            Debug.Log(message);
        }

        public static void E(object message)
        {
            Debug.LogError(message);
        }
    }
}

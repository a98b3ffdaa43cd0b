/*
 * Keeps a static list of log entries, each holding a texture and event text. While the game is
 * playing, the static constructor registers a quit handler that destroys every entry's texture and
 * then empties the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GridLogger
{
    public class LoggerData
    {
        public Texture2D Tex;
        public string EventData;

        internal void Destroy()
        {
            // In the editor outside play mode, Unity does not process the deferred Destroy, so
            // DestroyImmediate is needed there; at runtime Destroy defers removal to the end of
            // the frame.
            if (Application.isEditor && !Application.isPlaying)
                UnityEngine.Object.DestroyImmediate(Tex);
            else
                UnityEngine.Object.Destroy(Tex);
        }
    }

    public static int MaxLog = 20;
    public static LinkedList<LoggerData> LogData = new LinkedList<LoggerData>();

    static GridLogger()
    {

        if (Application.isPlaying)
        {
            ScriptPumpObj.Create("GridLogCleaner").ONAppQuit += () =>
            {
                foreach (var itm in LogData)
                {
                    itm.Destroy();
                }
                LogData.Clear();
            };
        }

    }

    public static void Log(string EventData)
    {
    }

    private static int tempFileCount = 0;
}

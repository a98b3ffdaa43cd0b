// Stand-in for UnityEngine's Application and Screen (engine not available here): a playing build
// (not the editor) on a 960x640 screen; OpenURL logs the URL and Quit quits through EngineHost.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string persistentDataPath
        {
            get { return Directory.GetCurrentDirectory(); }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }
}

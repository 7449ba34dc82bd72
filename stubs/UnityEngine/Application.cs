// Stands in for Unity's engine: Application (scene loading, paths, quitting), Screen, Debug and the
// Android bridge, which off Android only logs its calls.
using System;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get { return Loop.loadedLevel; } }
        /// <summary>Engine.PersistentDataPath; made if missing, as Unity makes sure it exists.</summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.PersistentDataPath); return Engine.PersistentDataPath; } }

        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadLevel(string name) { Loop.loads.Add(new AsyncOperation { scene = name }); }
        /// <summary>Loads at the end of the first frame in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            Loop.loads.Add(op);
            return op;
        }
        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL(" + url + ")"); }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    /// <summary>Writes through Engine.Log.</summary>
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Engine.Log?.Invoke(Text(message)); }
        public static void LogWarning(object message) { Engine.Log?.Invoke("Warning: " + Text(message)); }
        public static void LogError(object message) { Engine.Log?.Invoke("Error: " + Text(message)); }
    }

    /// <summary>A Java object; off Android its calls are only logged.</summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject.Call(" + methodName + ")"); }
        /// <summary>A Java object field is given as an AndroidJavaObject standing for that field.</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
            throw new NotSupportedException("AndroidJavaObject.GetStatic<" + typeof(FieldType).Name + ">(" + fieldName + ") needs Android");
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

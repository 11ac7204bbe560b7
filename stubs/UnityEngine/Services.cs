// Stand-in for the Unity engine (not rebuilt): time, screen, input, application, saved
// preferences, JSON, resources, logging and the achievements service, all answered from the host's
// settings (Host.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return Host.TimeNow; }
        }

        public static float deltaTime
        {
            get { return Host.DeltaTime; }
        }

    }

    public static class Screen
    {
        /// <summary>
        /// Only kept: setting it changes nothing here, while in Unity it controls when the device
        /// screen dims.
        /// </summary>
        public static int sleepTimeout;

        public static int width
        {
            get { return Host.ScreenWidth; }
        }

        public static int height
        {
            get { return Host.ScreenHeight; }
        }

        public static float dpi
        {
            get { return Host.ScreenDpi; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition
        {
            get { return Host.MousePosition; }
        }

        public static bool touchSupported
        {
            get { return Host.TouchSupported; }
        }

        public static int touchCount
        {
            get { return Host.Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return Host.Touches[index];
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) can read true in this stub; Unity also reports buttons 1
            // and 2.
            return button == 0 && Host.MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && Host.MouseUp;
        }

        /// <summary>Throws, as the engine does for an axis its input settings do not define: the host defines none.</summary>
        public static float GetAxis(string axisName)
        {
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return Host.Platform; }
        }

        public static bool isEditor
        {
            get { return Host.Platform == RuntimePlatform.OSXEditor || Host.Platform == RuntimePlatform.WindowsEditor; }
        }

        public static NetworkReachability internetReachability
        {
            get { return Host.Reachability; }
        }

        public static string identifier
        {
            get { return Host.Identifier; }
        }

        public static string version
        {
            get { return Host.Version; }
        }

        public static string persistentDataPath
        {
            get { return Host.DataFolder; }
        }

        /// <summary>The host opens nothing: the address is kept and logged.</summary>
        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only a flag is set and the run goes on, unlike Unity, where a player build quits.
            Host.QuitCalled = true;
            Debug.Log("Application.Quit");
        }
    }

    /// <summary>Kept in memory; Save writes them as JSON into the host's data folder.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Host.DataFolder, "playerprefs.json"); }
        }

        internal static void Load()
        {
            Host.Prefs = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Host.Prefs.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Host.Prefs[key] = value ?? string.Empty;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Host.Prefs, Formatting.Indented));
        }
    }

    /// <summary>
    /// Reads and writes public fields (and [SerializeField] ones) by name, as the engine's
    /// serializer does; nested serializable objects and arrays left out of the text are made
    /// empty rather than null.
    /// </summary>
    public static class JsonUtility
    {
        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField), false)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json) || !json.TrimStart().StartsWith("{"))
            {
                throw new ArgumentException("JSON parse error: The document root must be an object.");
            }
            try
            {
                return Fill(JsonConvert.DeserializeObject(json, type, Settings), 0);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        private static object Fill(object value, int depth)
        {
            if (value == null || depth > 7)
            {
                return value;
            }
            // Only public fields are filled, so a [SerializeField] private nested object left out
            // of the text stays null here, though the resolver above reads such fields.
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                object v = f.GetValue(value);
                if (v == null && t.IsArray)
                {
                    f.SetValue(value, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (v == null && t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    f.SetValue(value, Fill(Activator.CreateInstance(t, true), depth + 1));
                }
                else if (t.IsValueType && !t.IsPrimitive && !t.IsEnum && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    f.SetValue(value, Fill(v, depth + 1));
                }
            }
            return value;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A text file in the host's Resources folder loads as a TextAsset, an asset the host
        /// registered loads as itself; anything else is null.
        /// </summary>
        public static Object Load(string path)
        {
            Object registered = Host.FindResource(path);
            if (registered != null)
            {
                return registered;
            }
            if (Host.ResourcesFolder != null)
            {
                // Matched by file name alone, with any folders in path ignored, any extension
                // allowed and the first file listed winning; Unity resolves the whole path under
                // Resources.
                string file = Directory.Exists(Host.ResourcesFolder)
                    ? Directory.GetFiles(Host.ResourcesFolder, Path.GetFileName(path) + ".*").FirstOrDefault()
                    : null;
                if (file != null)
                {
                    return new TextAsset(File.ReadAllText(file)) { name = path };
                }
            }
            return null;
        }

        /// <summary>A GameObject that is asked for and not there is a blank placeholder asset.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found = Load(path);
            if (found == null && systemTypeInstance == typeof(GameObject))
            {
                found = Host.NewPrefab(path);
                Host.RegisterResource(path, found);
            }
            return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }

    public static class Debug
    {
        private static void Write(string kind, object message)
        {
            string line = kind + message;
            Host.Log.Add(line);
            if (Host.EchoLog)
            {
                Console.WriteLine(line);
            }
        }

        public static void Log(object message)
        {
            Write(string.Empty, message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message);
        }

        public static void LogException(Exception exception)
        {
            // Only the type name and message are logged, without the stack trace Unity's console
            // shows.
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message);
        }
    }

    /// <summary>The platform's sign-in and achievements service is not rebuilt: calls are logged.</summary>
    public static class Social
    {
        public static void ShowAchievementsUI()
        {
            Debug.Log("Social.ShowAchievementsUI");
        }
    }
}

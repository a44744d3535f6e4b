// Stand-in for Unity's Application, Debug and PlayerPrefs. PlayerPrefs keep their values in prefs.json in the
// data folder (the GAME_DATA_DIR environment variable, else ./data), so a save outlives the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public enum SystemLanguage
    {
        English, French, German, Italian, Russian, Spanish, Turkish
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// Always the Linux player here, whatever machine runs it. Unity reports the platform it
        /// actually runs on, so code behind an Android check here never runs.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Starts as English and can be set. Unity's is read-only and reports the device's
        /// language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool HasQuit { get; internal set; }
        public static event Action Quitting;

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.Combine(Environment.CurrentDirectory, "data") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void LoadLevel(string name) => Engine.LoadLevel(name);

        public static void Quit()
        {
            PlayerPrefs.Save();
            HasQuit = true;
            Quitting?.Invoke();
        }

        internal static void Log(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);
    }

    public static class Debug
    {
        public static TextWriter Output { get; set; } = Console.Error;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);

        private static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Output?.WriteLine(type == LogType.Log ? text : $"{type}: {text}");
            Application.Log(text, message is Exception e ? e.StackTrace : "", type);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static bool _dirty;

        private static string File => Path.Combine(Application.persistentDataPath, "prefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        // Forgets what was read, so that the next call reads the file of the current data folder.
        public static void Reload()
        {
            _values = null;
            _dirty = false;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => _dirty |= Values.Remove(key);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) =>
            IsNumber(key, false, out var v) && v.TryGetInt32(out var i) ? i : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0);

        public static float GetFloat(string key, float defaultValue) => IsNumber(key, true, out var v) ? v.GetSingle() : defaultValue;

        // Floats are written with a decimal point and ints without, so each reads back only as its own kind.
        private static bool IsNumber(string key, bool withPoint, out JsonElement v) =>
            Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number && v.GetRawText().Contains('.') == withPoint;

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value.ToString("0.0######", System.Globalization.CultureInfo.InvariantCulture), true);

        public static void SetString(string key, string value) => Set(key, value);

        private static void Set(string key, object value, bool raw = false)
        {
            Values[key] = raw ? JsonDocument.Parse((string)value).RootElement.Clone() : JsonSerializer.SerializeToElement(value);
            _dirty = true;
        }

        public static void Save()
        {
            _dirty = true;
            Flush();
        }

        internal static void Flush()
        {
            if (_dirty && _values != null)
            {
                System.IO.File.WriteAllText(File, JsonSerializer.Serialize(_values));
                _dirty = false;
            }
        }
    }

    // The Java bridge exists only on an Android device; as in the editor, using it elsewhere throws.
    public class AndroidJavaObject
    {
        protected AndroidJavaObject() { }
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException("AndroidJavaObject needs Android");
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException("AndroidJavaObject needs Android");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) => throw new PlatformNotSupportedException("AndroidJavaClass needs Android");
    }
}

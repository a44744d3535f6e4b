// Stand-in for Unity's rendering, audio, animation, camera, input and settings: each keeps the state that the
// code sets and reads, and draws or plays nothing. An Animator remembers its triggers and parameters.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get; set; } = new Material[0];
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get; set; }
    }

    public class Mesh : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Shader shader { get; set; }
        public void SetColor(string property, Color c) => _colors[property] = c;
        public Color GetColor(string property) => _colors.TryGetValue(property, out var c) ? c : Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        ARGB32
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // There is no display: what is read from the screen is black.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (var i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = Color.black;
            }
        }

        public void SetPixel(int x, int y, Color c) => _pixels[y * width + x] = c;
        public Color GetPixel(int x, int y) => _pixels[y * width + x];
        public void Apply() { }

        // A PNG of the pixels: signature, header, one stored (uncompressed) zlib block of RGB rows, end.
        public byte[] EncodeToPNG()
        {
            var raw = new List<byte>();
            for (var y = height - 1; y >= 0; y--)
            {
                raw.Add(0);
                for (var x = 0; x < width; x++)
                {
                    var c = _pixels[y * width + x];
                    raw.Add((byte)(Mathf.Clamp01(c.r) * 255));
                    raw.Add((byte)(Mathf.Clamp01(c.g) * 255));
                    raw.Add((byte)(Mathf.Clamp01(c.b) * 255));
                }
            }
            var png = new List<byte> { 137, 80, 78, 71, 13, 10, 26, 10 };
            var header = new List<byte>();
            header.AddRange(BigEndian(width));
            header.AddRange(BigEndian(height));
            header.AddRange(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            using (var ms = new System.IO.MemoryStream())
            {
                using (var z = new System.IO.Compression.ZLibStream(ms, System.IO.Compression.CompressionLevel.Fastest, true))
                {
                    z.Write(raw.ToArray(), 0, raw.Count);
                }
                Chunk(png, "IDAT", ms.ToArray());
            }
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static uint Crc(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ crc >> 1 : crc >> 1;
                }
            }
            return ~crc;
        }

        private static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        private static void Chunk(List<byte> png, string type, byte[] data)
        {
            png.AddRange(BigEndian(data.Length));
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.AddRange(body);
            png.AddRange(BigEndian((int)Crc(body)));
        }
    }

    public class Sprite : Object { }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.white;
        public Rect pixelInset { get; set; }
    }

    public enum LightType
    {
        Spot,
        Directional,
        Point
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public LightType type { get; set; } = LightType.Point;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };

        public Color Evaluate(float time)
        {
            var keys = colorKeys.OrderBy(k => k.time).ToArray();
            if (time <= keys[0].time)
            {
                return keys[0].color;
            }
            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    var span = keys[i].time - keys[i - 1].time;
                    return Color.Lerp(keys[i - 1].color, keys[i].color, span <= 0 ? 1 : (time - keys[i - 1].time) / span);
                }
            }
            return keys[keys.Length - 1].color;
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = Color.white;
        public static float ambientIntensity { get; set; } = 1;
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static Material skybox { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int Emitted { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => Emitted += count;
    }

    public class AudioClip : Object
    {
        public float length => 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        // What was played, newest last: nothing is heard, but the code's choices can be read.
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip != null;
            Played.Add(clip);
        }

        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => Played.Add(c);
        public void PlayOneShot(AudioClip c, float volumeScale) => Played.Add(c);
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> _triggers = new HashSet<string>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }

        // The triggers set and not yet reset, and the last one set.
        public IReadOnlyCollection<string> Triggers => _triggers;
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            LastTrigger = name;
        }

        public void ResetTrigger(string name) => _triggers.Remove(name);
        public void SetBool(string name, bool v) => _values[name] = v;
        public bool GetBool(string name) => _values.TryGetValue(name, out var v) && (bool)v;
        public void SetFloat(string name, float v) => _values[name] = v;
        public float GetFloat(string name) => _values.TryGetValue(name, out var v) ? (float)v : 0;
        public void SetInteger(string name, int v) => _values[name] = v;
        public int GetInteger(string name) => _values.TryGetValue(name, out var v) ? (int)v : 0;
        public void Play(string state) => LastTrigger = state;

        public void Rebind()
        {
            _triggers.Clear();
            _values.Clear();
        }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1;
        public float time;
        public float length = 1;
    }

    // Plays the clips its view declares on game time: each event calls its function on the object's scripts at
    // its time, and the clip ends at its length. A clip that the view doesn't declare plays with no events.
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private float _time;

        public AnimationClip clip { get; set; }
        public List<AnimationClip> Clips = new List<AnimationClip>();
        public string Playing { get; private set; }
        public bool isPlaying => Playing != null;

        public AnimationState this[string name] =>
            _states.TryGetValue(name, out var s) ? s : _states[name] = new AnimationState { name = name };

        public bool Play() => Play(clip != null ? clip.name : "default");

        public bool Play(string name)
        {
            Playing = name;
            _time = 0;
            return true;
        }

        private void Update()
        {
            var played = Clips.FirstOrDefault(c => c.name == Playing);
            if (played == null)
            {
                return;
            }
            var from = _time;
            _time += Time.deltaTime;
            var end = _time >= played.length;
            var due = played.events.Where(e => e.time >= from && (e.time < _time || end)).ToList();
            if (end)
            {
                Playing = null;
            }
            foreach (var e in due)
            {
                gameObject.SendMessage(e.functionName);
            }
        }

        public void Stop() => Playing = null;

        public void Stop(string name)
        {
            if (Playing == name)
            {
                Playing = null;
            }
        }

        public bool IsPlaying(string name) => Playing == name;
        public void CrossFade(string name) => Play(name);
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();

        public float farClipPlane { get; set; } = 1000;
        public float nearClipPlane { get; set; } = 0.3f;
        public float fieldOfView { get; set; } = 60;
        public float depth { get; set; }

        // The view looks along the camera's forward; a viewport point off the centre turns the ray by the field of view.
        public Ray ViewportPointToRay(Vector3 p)
        {
            var half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((p.x - 0.5f) * 2 * half * aspect, (p.y - 0.5f) * 2 * half, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int _level = 3;
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int level) => _level = Mathf.Clamp(level, 0, names.Length - 1);
        public static void SetQualityLevel(int level, bool applyExpensiveChanges) => SetQualityLevel(level);
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
        public static bool supportsShadows => true;
        public static string deviceUniqueIdentifier => Environment.MachineName;
        public static string deviceModel => "Headless";
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode
    {
        None,
        Space,
        Escape,
        Return,
        W,
        A,
        S,
        D,
        E,
        Q,
        F,
        I,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Mouse0,
        Mouse1,
        LeftShift
    }

    // Holds the state the host sets; with no touch it reads as idle.
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => _held.Contains(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static bool GetMouseButtonDown(int button) => _down.Contains(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static float GetAxis(string axis) => _axes.TryGetValue(axis, out var v) ? v : 0;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && _held.Add(key))
            {
                _down.Add(key);
            }
            else if (!held)
            {
                _held.Remove(key);
            }
        }

        public static void SetAxis(string axis, float value) => _axes[axis] = value;

        // Called after each frame: a key counts as just pressed for one frame.
        public static void EndFrame() => _down.Clear();
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        public void AddField(string name, string value) => Fields[name] = value;

        public void AddBinaryData(string name, byte[] contents, string fileName = null, string mimeType = null) =>
            Files[fileName ?? name] = contents;
    }
}

// Stand-in for Unity's rendering, audio, animation, camera, input and settings: each keeps the state that the
// code sets and reads, and draws or plays nothing. An Animator remembers the last trigger set; an Animation calls
// the events of the clips its view declares.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        /// <summary>
        /// Does nothing with the colour, so it is never stored or read back; Unity sets the named
        /// shader property on the material.
        /// </summary>
        public void SetColor(string property, Color c) { }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24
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
            // The source rectangle and destination offsets are ignored, and every pixel of the
            // texture turns black; Unity copies only the given screen rectangle to the given
            // position.
            for (var i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = Color.black;
            }
        }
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

    public class GUITexture : Behaviour { }

    public class Light : Behaviour { }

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
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;

        // What was played, newest last: nothing is heard, but the code's choices can be read.
        public List<AudioClip> Played { get; } = new List<AudioClip>();

        public void Play() => Played.Add(clip);
        public void PlayOneShot(AudioClip c) => Played.Add(c);
        public void Stop() { }
    }

    public class AudioListener : Behaviour { }

    public class Animator : Behaviour
    {
        // The last trigger set: nothing animates, but the code's choices can be read.
        public string LastTrigger { get; private set; }

        public void SetTrigger(string name) => LastTrigger = name;
        /// <summary>
        /// Leaves LastTrigger as it was; in Unity, ResetTrigger clears the named trigger so it no
        /// longer fires.
        /// </summary>
        public void ResetTrigger(string name) { }
        public void Rebind() { }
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

        /// <summary>
        /// Returns true and starts the name even when Clips has no clip of that name; Unity returns
        /// false when the animation has no such clip.
        /// </summary>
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
            // Advances by plain deltaTime and does not apply the speed of this[name]; in Unity the
            // state's speed scales playback.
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
        /// <summary>
        /// Switches at once with no blend; Unity fades the new clip in over a short time.
        /// </summary>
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
        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera; Unity returns null in that
        /// case.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();

        public float farClipPlane { get; set; } = 1000;
        public float fieldOfView { get; set; } = 60;

        // The view looks along the camera's forward; a viewport point off the centre turns the ray by the field of view.
        public Ray ViewportPointToRay(Vector3 p)
        {
            var half = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var aspect = (float)Screen.width / Screen.height;
            var local = new Vector3((p.x - 0.5f) * 2 * half * aspect, (p.y - 0.5f) * 2 * half, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        private static int _level = 3;
        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int level) => _level = Mathf.Clamp(level, 0, names.Length - 1);
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
        public static bool supportsShadows => true;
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
        Space,
        W,
        A,
        S,
        D,
        E,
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

        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        /// <summary>
        /// Every button other than 0 reads as Mouse1, so button 2 matches the right button; Unity
        /// reports the middle button separately.
        /// </summary>
        public static bool GetMouseButton(int button) => _held.Contains(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);
        public static bool GetMouseButtonDown(int button) => _down.Contains(button == 0 ? KeyCode.Mouse0 : KeyCode.Mouse1);

        // Called after each frame: a key counts as just pressed for one frame.
        public static void EndFrame() => _down.Clear();
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        public void AddBinaryData(string name, byte[] contents, string fileName = null, string mimeType = null) =>
            Files[fileName ?? name] = contents;
    }
}

// Stand-in for the Unity engine: camera (orthographic), renderers with bounds, sprites, textures,
// materials, particle systems, the animator (parameters and listed animation events) and audio (no sound).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();
        public static Camera main
        {
            get { foreach (Camera c in all) if (c.en && c.go.tag == "MainCamera" && c.go.Live) return c; return null; }
        }
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var l = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * l;
        }
        internal override void Added() => all.Add(this);
        internal override void Removed() => all.Remove(this);
    }

    public class Renderer : Component
    {
        [System.NonSerialized] Material mat;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal Bounds Box(Vector3 size)
        {
            if (!go.ActiveChain) return new Bounds(Vector3.zero, Vector3.zero);   // an inactive object's renderer has empty bounds
            Vector3 s = Vector3.Scale(transform.lossyScale, size);
            return new Bounds(transform.position, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        /// <summary>
        /// The box is centred on the transform position with no rotation and no pivot offset,
        /// unlike Unity, whose sprite bounds follow the pivot and the object's rotation.
        /// </summary>
        public override Bounds bounds => Box(sprite == null ? Vector3.zero : (Vector3)(sprite.rect.size / sprite.pixelsPerUnit));
    }

    public class MeshRenderer : Renderer
    {
        public Vector3 size;   // host: the mesh's extent in local units
        public override Bounds bounds => Box(size);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // Pixel data is not kept: only the size. LoadImage reads the size from a PNG header.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes this check; Unity's LoadImage also accepts JPG, so JPG data
            // gives false here.
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Material : Object
    {
        internal Material() { }
        public void SetTextureScale(string name, Vector2 value) { }
        public void SetTextureOffset(string name, Vector2 value) { }
    }

    public class ParticleSystem : Component
    {
        [System.NonSerialized] bool playing;
        public bool isPlaying => playing;
        public void Play() => Play(true);
        public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.playing = false; }
        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    // Records parameters. Animation events stand in for the clips: AddEvent(parameter, method) makes
    // SetTrigger(parameter) or SetBool(parameter, true) (from false) send the method to
    // every MonoBehaviour on this GameObject that has it, at the end of that frame.
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<string> eventParameters = new List<string>(), eventMethods = new List<string>();
        List<float> eventTimes = new List<float>();

        // host: an event of the clip that the parameter starts, sent `time` seconds (game time) after it
        public void AddEvent(string parameter, string methodName, float time = 0f) { eventParameters.Add(parameter); eventMethods.Add(methodName); eventTimes.Add(time); }
        void Fire(string parameter)
        {
            for (int i = 0; i < eventParameters.Count; i++)
                if (eventParameters[i] == parameter) Engine.animEvents.Add((this, eventMethods[i], Engine.time + eventTimes[i]));
        }
        public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
        public void SetBool(string name, bool value)
        {
            bool was = parameters.TryGetValue(name, out object v) && v is bool b && b;
            parameters[name] = value;
            if (value && !was) Fire(name);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // No sound: a source is playing from Play until Stop, or until its clip's length has passed (unless loop).
    public class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing;
        [System.NonSerialized] double started;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying => playing && (loop || clip == null || Engine.unscaledTime - started < clip.length);
        public void Play() { playing = true; started = Engine.unscaledTime; }
        public void Stop() => playing = false;
    }

    public class Font : Object { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();
        public AudioMixerSnapshot FindSnapshot(string name)
        {
            // An unknown name creates and keeps a new snapshot here, unlike Unity, which returns
            // null when the mixer has no snapshot of that name.
            if (!snapshots.TryGetValue(name, out AudioMixerSnapshot s)) snapshots[name] = s = new AudioMixerSnapshot { name = name };
            return s;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// Empty in this stub, so switching snapshots has no effect.
        /// </summary>
        public void TransitionTo(float timeToReach) { }
    }
}

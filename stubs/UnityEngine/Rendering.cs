// Stand-in for the Unity engine (UnityEngine): sprites, renderers, text meshes, particles, the animator and
// audio. Nothing is drawn or heard; they hold their values, and the animator and audio sources keep time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Vector2 size;
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string propertyName, Vector2 value)
        {
            offsets[propertyName] = value;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
        }

        public void SetTextureScale(string propertyName, Vector2 value)
        {
            scales[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        bool enabledValue = true;
        public int sortingOrder;
        Material materialValue;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public Material material
        {
            get
            {
                if (materialValue == null)
                {
                    materialValue = new Material();
                }
                return materialValue;
            }
            set { materialValue = value; }
        }

        public virtual Bounds bounds
        {
            // This stub gives a zero-size box at the transform's position, whereas Unity's
            // Renderer.bounds is the world-space box around the rendered geometry.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds
        {
            get
            {
                Vector2 size = sprite == null ? Vector2.zero : sprite.size;
                Vector3 scale = transform.lossyScale;
                // The box is centred on the transform's position and scaled without regard to
                // rotation, unlike Unity, whose SpriteRenderer.bounds is centred on the drawn
                // sprite as its pivot places it and encloses it as rotated.
                return new Bounds(transform.position, new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f));
            }
        }
    }

    public sealed class TrailRenderer : Renderer
    {
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public float time { get; private set; }

        // Nothing is drawn: the effect has nothing to show.
        public void Play()
        {
        }

        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }

    [System.Serializable]
    class AnimatorState
    {
        public string name;
        public float length;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float length)
        {
            this.state = state;
            this.length = length;
        }

        public float length { get; }

        public bool IsName(string name)
        {
            return state == name;
        }
    }

    // A state plays from Play (the first state plays when the animator is enabled) until its length has
    // passed in game time; then no state is current.
    public sealed class Animator : Behaviour
    {
        [SerializeField]
        internal List<AnimatorState> states = new List<AnimatorState>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorState current;
        float startTime;

        internal override void Enabled()
        {
            if (states.Count > 0)
            {
                current = states[0];
                startTime = Time.time;
            }
        }

        internal void AddState(string stateName, float length)
        {
            states.Add(new AnimatorState { name = stateName, length = length });
        }

        public void Play(string stateName)
        {
            current = states.Find(s => s.name == stateName);
            startTime = Time.time;
            if (current == null)
            {
                Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Unlike Unity, where a finished state stays current until a transition leaves it, any
            // state but the first is dropped here once its length has passed in game time; the
            // layer index is ignored.
            if (current != null && Time.time - startTime >= current.length && current != states[0])
            {
                current = null;
            }
            return current == null ? new AnimatorStateInfo("", 0f) : new AnimatorStateInfo(current.name, current.length);
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Plays for its clip's length in real time (audio does not slow with the time scale), or on when it loops.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public uint width { get; internal set; }
        public uint height { get; internal set; }
        public double length { get; internal set; }
    }

    // Prepares at once on Play and plays for its clip's length in real time.
    public sealed class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        float startTime;

        public bool isPrepared { get; private set; }

        public bool isPlaying
        {
            get { return isPrepared && clip != null && Time.unscaledTime - startTime < clip.length; }
        }

        public void Play()
        {
            isPrepared = true;
            startTime = Time.unscaledTime;
        }
    }
}

// Stand-in for Unity's audio, animation, lighting, rendering and asset types (not Unity's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's audio, animation, rendering and asset classes with only enough state for
    /// scripts to run. AudioSource measures playback against Time.unscaledNow. Animator gives its
    /// behaviours OnStateEnter once and then OnStateUpdate on each Tick. Camera.main searches the
    /// engine's behaviours for an enabled camera tagged "MainCamera".
    /// </summary>
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0;
        /// <summary>
        /// The stream flag is ignored and no sample data is stored; only the sizes are kept.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    /// <summary>Plays its clip for the clip's length in real time (time scale does not touch audio).</summary>
    public class AudioSource : Behaviour
    {
        float vol = 1;
        bool playing, paused;
        double startedAt, pausedAt;
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public float time => !playing ? 0 : (float)((paused ? pausedAt : Time.unscaledNow) - startedAt);
        public bool isPlaying => playing && !paused && clip != null && Time.unscaledNow >= startedAt
            && (loop || Time.unscaledNow - startedAt < clip.length);

        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; paused = false;
            startedAt = Time.unscaledNow + delay;
        }
        public void Stop() { playing = false; paused = false; }
        internal override void OnActiveAndEnabled() { if (playOnAwake) Play(); }
        public void Pause()
        {
            if (!playing || paused) return;
            paused = true; pausedAt = Time.unscaledNow;
        }
        public void UnPause()
        {
            if (!paused) return;
            paused = false; startedAt += Time.unscaledNow - pausedAt;
        }
    }

    public sealed class Animation : Behaviour
    {
        // The clips have no length here: the one played keeps playing until another is played or Stop.
        string playing;
        public bool isPlaying => playing != null;
        public bool Play() => Play("");
        /// <summary>
        /// Returns true for any name, even one with no clip, where Unity returns false.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
        public bool IsPlaying(string name) => playing == name;
        public void Stop() { playing = null; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>One state whose behaviours (set as the controller asset would) get OnStateEnter once, then OnStateUpdate each frame.</summary>
    public class Animator : Behaviour
    {
        [SerializeField] StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        bool entered;
        public float speed { get; set; } = 1;

        internal override void Tick()
        {
            foreach (var b in behaviours.ToList())
            {
                if (!entered) b.OnStateEnter(this, default, 0);
                b.OnStateUpdate(this, default, 0);
            }
            entered = true;
        }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1;
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader, where Unity returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];
        public bool enabled { get; set; } = true;
        public Material[] materials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        public Material material { get => mats.FirstOrDefault(); set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text => content;
        public override string ToString() => content;
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float farClipPlane { get; set; } = 1000;

        /// <summary>The enabled camera tagged "MainCamera".</summary>
        public static Camera main => Engine.Behaviours<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = (pos.x / Screen.width) * 2 - 1, ny = (pos.y / Screen.height) * 2 - 1;
            Vector3 local = new Vector3(nx * t * Screen.width / Screen.height, ny * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}

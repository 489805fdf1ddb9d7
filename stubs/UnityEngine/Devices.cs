// Stand-in for the Unity engine: rendering, camera, physics and sound as simple devices (sounds print a line).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader, created once and reused; Unity returns null for unknown names.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s))
                shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

        public Shader shader { get; set; }
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.active && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public static Camera mainCamera => main;
        /// <summary>
        /// Both conversions only offset by the camera position, with no projection, unlike Unity's
        /// view-based ones.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + position, Vector3.forward);
        public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.position + center, Vector3.Scale(size, transform.localScale));
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// Forces and torque are ignored here; Unity applies them to the body.
        /// </summary>
        public void AddRelativeForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            // Always reports no hit; Unity tests the ray against the scene's colliders.
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public enum AudioRolloffMode { Linear }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name = "") { this.name = name; }
    }

    // Playing prints "[sound] NAME" (" (loop)" when looping); a one-shot counts as playing for one second.
    public class AudioSource : Behaviour
    {
        bool playing;
        double started;
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f, pitch = 1f;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying => playing && (loop || Time.now - started < 1.0);

        public void Play()
        {
            playing = true;
            started = Time.now;
            if (clip != null && !mute)
                Engine.Out.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Play(ulong delay) => Play();

        public void Stop()
        {
            if (loop && isPlaying && clip != null && !mute)
                Engine.Out.WriteLine("[sound] stop " + clip.name);
            playing = false;
        }
    }
}

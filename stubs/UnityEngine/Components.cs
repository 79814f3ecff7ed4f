// Stand-in for the engine's built-in components and assets: rendering, audio and animation keep what is set on them; 2D triggers overlap.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public class AudioClip : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the asked name, unlike Unity, which returns null when no
        /// shader by that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(Shader shader) { name = shader?.name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
        public void Rebind() => parameters.Clear();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop because no clip ever ends here, unlike Unity, where it
        /// turns false once a non-looping clip finishes.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material;
        /// <summary>No art here: a renderer covers just its transform's position.</summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public float widthMultiplier = 1f;
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        /// <summary>An orthographic camera over the fixed 1920x1080 screen.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            // The camera's rotation is ignored here, unlike Unity, which maps through the camera's
            // full transform.
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }

    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }

    public class UnityException : System.Exception { }

    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Bounds LocalBounds => new Bounds(offset, Vector3.zero);
        public Bounds bounds
        {
            get
            {
                Bounds b = LocalBounds;
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(b.size, new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(b.center), size);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Bounds LocalBounds => new Bounds(offset, size);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The width and height are then scaled separately by lossy scale, unlike Unity, which
        /// scales a circle's radius by the larger of the x and y scales.
        /// </summary>
        internal override Bounds LocalBounds => new Bounds(offset, new Vector3(radius * 2, radius * 2, 0));
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override Bounds LocalBounds
        {
            get
            {
                float minX = points.Min(p => p.x), maxX = points.Max(p => p.x), minY = points.Min(p => p.y), maxY = points.Max(p => p.y);
                return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2) + (Vector3)offset, new Vector3(maxX - minX, maxY - minY, 0));
            }
        }
    }

    /// <summary>Only 2D trigger overlaps: no forces and no collision response.</summary>
    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            List<Collider2D> all = Object.FindObjectsOfType<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.GetComponentInParent<Rigidbody2D>() == null && b.GetComponentInParent<Rigidbody2D>() == null) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    // Overlap is judged on axis-aligned bounds and OnTriggerStay2D is never sent,
                    // unlike Unity, which tests the true shapes.
                    if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter2D");
                }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
                if (pair.Item1 && pair.Item2) Tell(pair, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (MonoBehaviour m in pair.a.gameObject.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled)) Engine.Send(m, message, pair.b);
            foreach (MonoBehaviour m in pair.b.gameObject.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled)) Engine.Send(m, message, pair.a);
        }
    }
}

// Plain stand-in for the engine: the built-in components and assets the scripts use. They keep
// their state; what would be seen or heard goes to the printout of Engine.Show.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public Texture(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class GUISkin : Object { public GUISkin(string name) { this.name = name; } }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class TextMesh : Component { public string text = ""; }
    /// <summary>
    /// Rigidbody only stores its fields in this stub; nothing moves it, unlike Unity, where the
    /// physics step moves bodies by their velocity.
    /// </summary>
    public class Rigidbody : Component { public bool isKinematic; public Vector3 velocity, angularVelocity; }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Emit only logs the count and the screen pixel in this stub, unlike Unity, which spawns
        /// particles.
        /// </summary>
        public void Emit(int count) => Engine.Log($"particles {name} {count} at {Engine.Pixel(transform.position)}");
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called in this stub, whereas Unity clears it when a
        /// clip that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip sound) { if (!mute) Engine.Log("sound " + sound.name); }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(1, 1, 1, 1);
    }

    // An orthographic camera that looks straight down: screen x is world x, screen y is world z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => (Camera)g.GetComponent(typeof(Camera))).FirstOrDefault(c => c);
        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - Screen.width / 2f) * unit, -p.z, (p.y - Screen.height / 2f) * unit);
        public Vector3 WorldToScreenPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) / unit + Screen.width / 2f, (p.z - transform.position.z) / unit + Screen.height / 2f, transform.position.y - p.y);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, -1, 0));
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual Vector3 extents => Vector3.zero;

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, e = extents + other.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }

        // The distance along the ray to the box, or -1 when the ray misses it.
        internal float Hit(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i] - transform.position[i], d = ray.direction[i], e = extents[i];
                if (d == 0) { if (Math.Abs(o) > e) return -1; continue; }
                float t1 = (-e - o) / d, t2 = (e - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 extents { get { var s = Vector3.Scale(size, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; } }
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static void Label(Rect position, string text) => Engine.gui.Add($"label \"{text}\" at {Center(position)}");

        // True on the frame the left button is released inside the rect; GUI y counts from the top.
        public static bool Button(Rect position, GUIContent content)
        {
            Engine.gui.Add($"button \"{content.text}\" {content.image?.name} at {Center(position)}");
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
        }

        static string Center(Rect r) => $"({r.x + r.width / 2}, {Screen.height - r.y - r.height / 2})";
    }
}

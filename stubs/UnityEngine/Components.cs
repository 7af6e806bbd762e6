// Stand-in for the Unity engine, not Unity itself: the built-in components that the Base scripts use
// (camera, renderers, audio, animator, colliders and physics checks, gizmos). Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        // the scene's first enabled camera
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);

        public int pixelWidth => StandIn.screenWidth;
        public int pixelHeight => StandIn.screenHeight;
        public float aspect => (float)pixelWidth / pixelHeight;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        private Material ownMaterial;
        public bool enabled = true;

        public Material material => ownMaterial ?? (ownMaterial = new Material());

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    // a unit cube, as Unity's default cube
    public class MeshRenderer : Renderer
    {
        public override Bounds bounds => new Bounds(Vector3.zero, Vector3.one).Place(transform);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds => sprite == null ? base.bounds : sprite.bounds.Place(transform);
    }

    public class Texture2D : Object
    {
        public readonly int width;
        public readonly int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; private set; }

        // pivot in parts of the rect (0.5, 0.5 is the centre)
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
            return new Sprite { bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), size) };
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => integers[name] = value;

        public int GetInteger(string name) => integers.TryGetValue(name, out int value) ? value : 0;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    // makes no sound: playing from Play (with a clip) until Stop
    public class AudioSource : Behaviour
    {
        private float ownVolume = 1;
        public AudioClip clip;
        public bool loop;

        // the stand-in's own: the clip last given to PlayOneShot
        public AudioClip oneShotClip;

        public float volume
        {
            get => ownVolume;
            set => ownVolume = Mathf.Clamp(value, 0, 1);
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => oneShotClip = clip;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
    }

    // Unity's default sizes, scaled by the transform and placed at its position
    public class Collider : Behaviour
    {
        internal virtual Vector3 size => Vector3.one;

        public Bounds bounds => new Bounds(Vector3.zero, size).Place(transform);
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
        internal override Vector3 size => new Vector3(1, 2, 1);
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0)).Place(transform);
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    // axis-aligned: true when the box overlaps the bounds of an enabled collider on a layer of the mask
    public static class Physics
    {
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
            Object.FindObjectsOfType<Collider>().Any(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && new Bounds(center, halfExtents * 2).Overlaps(c.bounds, 3));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        // the box swept along the direction for the distance, axis-aligned
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = origin + (Vector2)((Vector3)direction).normalized * distance;
            var swept = new Bounds((origin + end) / 2, new Vector3(size.x + Mathf.Abs(end.x - origin.x), size.y + Mathf.Abs(end.y - origin.y), 0));
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled
                    && (layerMask & (1 << c.gameObject.layer)) != 0 && swept.Overlaps(c.bounds, 2))
            };
        }
    }

    // keeps what was drawn for a reader
    public static class Gizmos
    {
        public static Color color = Color.white;

        // the stand-in's own: each wire cube drawn, with its colour, centre and size
        public static readonly List<(Color color, Vector3 center, Vector3 size)> drawn = new List<(Color, Vector3, Vector3)>();

        public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add((color, center, size));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

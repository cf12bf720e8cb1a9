// Stand-in for the game engine's built-in components: a camera, a coloured renderer in place of a
// sprite, silent audio, and circle physics run by Host.cs.
namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera: orthographicSize world units from the middle of the screen to its top.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize;
        public int pixelWidth;
        public int pixelHeight;

        public static Camera main { get { return Host.Find<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - pixelWidth / 2f) * unit,
                centre.y + (position.y - pixelHeight / 2f) * unit, centre.z + position.z);
        }
    }

    public struct Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps its settings and whether it plays; no sound is made.
    /// </summary>
    public class AudioSource : Component
    {
        public float pitch = 1f;
        public float volume = 1f;
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// A circle of the given radius around its object.
    /// </summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }
}

// Stand-in for the Unity engine's built-in components and assets: plain values, no physics, no
// rendering and no sound, but sounds keep time.
using System.Collections.Generic;

namespace UnityEngine
{
    // Force is applied over one 0.02 s physics step to a body of mass 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public void AddForce(Vector2 force) { velocity += force * 0.02f; }

        // As in the engine, a clone's body starts at rest.
        internal override Component Copy()
        {
            var body = (Rigidbody2D)base.Copy();
            body.velocity = Vector2.zero;
            return body;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        // The other body's velocity relative to this one's, as it was before the contact resolved
        // both; the host sets it.
        public Vector2 relativeVelocity;
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class Renderer : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }

        internal override Component Copy()
        {
            var a = (Animator)base.Copy();
            a.bools = new Dictionary<string, bool>(bools);
            a.floats = new Dictionary<string, float>(floats);
            return a;
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays from Play until Stop or, unless it loops, until its clip's length has passed.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop;
        bool playing;
        float started;
        public void Play() { playing = true; started = Time.realtime; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && (loop || clip == null || Time.realtime - started < clip.length); } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1, range = 10;
    }

    // Screen points map to the world at 100 pixels a unit around the camera's position.
    public class Camera : Behaviour
    {
        public float aspect = 16f / 9;
        public Rect rect = new Rect(0, 0, 1, 1);
        public int pixelWidth = 1600;
        public static Camera main { get { GameObject g = GameObject.FindGameObjectWithTag("MainCamera"); return g == null ? null : g.GetComponent<Camera>(); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(transform.position.x + (position.x - pixelWidth / 2f) / 100, transform.position.y + (position.y - pixelWidth / aspect / 2) / 100, position.z);
        }
    }

    public class ParticleSystem : Component { }

    public class Sprite : Object { }

    public class Material : Object { }

    public class RuntimeAnimatorController : Object { }
}

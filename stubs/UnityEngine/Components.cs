// Stand-in for the Unity engine's built-in components and assets (not the engine): physics is a plain
// rigidbody that moves by its velocity, audio, animation and rendering only keep the state that the
// game's scripts read back, and assets are named placeholders.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float ForceStep = 0.02f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;

        bool resting;

        public void AddForce(Vector3 force)
        {
            if (isKinematic) return;
            velocity += force * (ForceStep / mass);
            resting = false;
        }

        internal void Rest()
        {
            velocity = Vector3.zero;
            resting = true;
        }

        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * (ForceStep / mass); }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity && !resting) velocity += new Vector3(0f, -9.81f, 0f) * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider
    {
        public int direction = 1;
        public Vector3 center;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
        public Vector3 relativeVelocity { get; }

        public Collision(GameObject other, Vector3 relativeVelocity)
        {
            gameObject = other;
            this.relativeVelocity = relativeVelocity;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return false; }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material("Default-Material")); } set { mat = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float spatialBlend;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1f;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Animator)base.CloneFor(owner);
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get { return states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState(); }
        }

        public bool Play() { return true; }
        public void CrossFade(string animation) { }
        public void CrossFadeQueued(string animation) { }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Animation)base.CloneFor(owner);
            copy.states = new Dictionary<string, AnimationState>();
            return copy;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
        }
    }
}

namespace UnityEngine.Audio
{
    // Only so that the namespace a script imports exists; the scripts use no type from it.
    public class AudioMixer : Object { }
}

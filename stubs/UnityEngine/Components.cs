// Stand-in for the Unity engine (not Unity's code): the rendering, effect and physics components
// and assets that the game's scripts use. Nothing is drawn; physics is the plain step in Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // The shader asset of that name that the host made, else null.
        public static Shader Find(string name) => Host.shaders.TryGetValue(name, out var shader) ? shader : null;

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
                return id;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class TrailRenderer : Renderer
    {
        // Nothing is drawn, so the trail has no points to remove.
        public void Clear() { }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float range = 10;
    }

    public class ParticleSystem : Component
    {
        const float duration = 1;
        bool playing;
        float playedAt;

        // Emits from Play() until its duration has run or Stop() is called.
        public bool isEmitting => playing && Time.time - playedAt < duration;

        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() => playing = false;

        // Plays on awake.
        internal override void EngineAwake() => Play();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public enum ForceMode { Acceleration = 5 }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        internal void Integrate()
        {
            float degrees = angularVelocity.magnitude * Time.deltaTime * Mathf.Rad2Deg;
            if (degrees > 0) transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity) * transform.rotation;
        }
    }

    // Every collider is an axis-aligned box of its size times |localScale|, centred on its object.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 boxSize = new Vector2(1, 1);

        public bool IsTouching(Collider2D collider)
        {
            Vector3 a = transform.position, b = collider.transform.position, sa = transform.localScale, sb = collider.transform.localScale;
            return Math.Abs(a.x - b.x) * 2 < boxSize.x * Math.Abs(sa.x) + collider.boxSize.x * Math.Abs(sb.x)
                && Math.Abs(a.y - b.y) * 2 < boxSize.y * Math.Abs(sa.y) + collider.boxSize.y * Math.Abs(sb.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get => boxSize; set => boxSize = value; }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get => boxSize; set => boxSize = value; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }
}

// Stand-in for the Unity engine: the built-in components the scripts use (renderers, animator,
// particles, character controller, rigidbody, colliders), the UI and UnityEvents. Plain: they
// record their state, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class MeshRenderer : Behaviour { public Material material; }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Records the state played or cross-faded on each layer, and the parameters.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last played or cross-faded (one for all layers).</summary>
        public string lastState { get; private set; }
        internal override void OnCloned() { parameters = new Dictionary<string, object>(parameters); }
        public void Play(string state) { lastState = state; }
        /// <summary>
        /// The layer and normalized time are ignored, and one lastState serves every layer, where
        /// Unity keeps a current state per layer.
        /// </summary>
        public void Play(string state, int layer) { lastState = state; }
        public void Play(string state, int layer, float normalizedTime) { lastState = state; }
        public void Play(int stateHash) { lastState = "#" + stateHash; }
        public void CrossFade(string state, float duration) { lastState = state; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = lastState }; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }
    }

    /// <summary>A box: center and size in local space, scaled by the transform.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box ignores the transform's rotation, whereas Unity's bounds is the world-space box
        /// that encloses the rotated collider.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(transform.lossyScale, size)); } }
    }
    public class BoxCollider : Collider { }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>Moves its transform and stands on the floor at y = 0.</summary>
    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        public override Bounds bounds { get { return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2)); } }
        /// <summary>
        /// Only the floor at y = 0 stops the move. Other colliders are passed through and Sides or
        /// Above never appear, whereas Unity's CharacterController collides with the scene's
        /// colliders.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            float bottom = p.y + center.y - height / 2;
            isGrounded = bottom <= 0 && motion.y <= 0;
            if (bottom < 0) p.y -= bottom;
            transform.position = p;
            collisionFlags = isGrounded ? CollisionFlags.Below : CollisionFlags.None;
            return collisionFlags;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
    }

    public struct Ray { public Vector3 origin, direction; }
    public struct RaycastHit { public Vector3 point; public Collider collider; }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = string.Empty; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float current;
        /// <summary>
        /// Setting value here invokes nothing, while Unity's Slider also fires onValueChanged.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }
    public class Button : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

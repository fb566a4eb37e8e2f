// Stand-in for the Unity engine (UnityEngine): the built-in components. There is no renderer,
// physics world, audio or animation playback here; each component keeps the state the scripts set
// and read, and a wheel does the little a car needs (it stands on ground and pushes or brakes its
// body). Collisions, triggers and animation states come from the host program, as Unity's
// physics and animation systems would send them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        public int fullPathHash => Animator.StringToHash("Base." + stateName);
        public int shortNameHash => Animator.StringToHash(stateName ?? "");
        public bool IsTag(string tag) => stateTag == tag;
        public bool IsName(string name) => stateName == name || "Base." + stateName == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, AnimatorStateInfo> current = new Dictionary<int, AnimatorStateInfo>(), next = new Dictionary<int, AnimatorStateInfo>();
        readonly List<(StateMachineBehaviour behaviour, string state)> behaviours = new List<(StateMachineBehaviour, string)>();
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint crc = 0xFFFFFFFF;
                foreach (char ch in name)
                {
                    crc ^= ch;
                    for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
                }
                return (int)~crc;
            }
        }

        /// <summary>No state machine consumes triggers here; the host is told of each one set, and of each
        /// bool or integer that changes (a panel's "show", a car's lane, say).</summary>
        public void SetTrigger(string name) => Host.Triggers.Add($"{this.name}: {name}");
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) Host.Triggers.Add($"{this.name}: {name}={value}");
            parameters[name] = value;
        }
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value)
        {
            if (GetInteger(name) != value) Host.Triggers.Add($"{this.name}: {name}={value}");
            parameters[name] = value;
        }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => current.TryGetValue(layerIndex, out var s) ? s : default;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => next.TryGetValue(layerIndex, out var s) ? s : default;

        /// <summary>Host side: a state machine behaviour set on a state of this controller.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour, string state) => behaviours.Add((behaviour, state));

        /// <summary>Host side: the animation system enters a state (and its tag) on a layer; the behaviours
        /// of the state left get OnStateExit, those of the state entered OnStateEnter.</summary>
        public void EnterState(string state, string tag = null, int layer = 0)
        {
            var old = GetCurrentAnimatorStateInfo(layer);
            var info = new AnimatorStateInfo { stateName = state, stateTag = tag };
            next.Remove(layer);
            current[layer] = info;
            foreach (var b in behaviours.Where(b => b.state == old.stateName && old.stateName != null).ToList()) b.behaviour.OnStateExit(this, old, layer);
            foreach (var b in behaviours.Where(b => b.state == state).ToList()) b.behaviour.OnStateEnter(this, info, layer);
        }

        /// <summary>Host side: the state the layer is blending into.</summary>
        public void SetNextState(string state, string tag, int layer = 0) => next[layer] = new AnimatorStateInfo { stateName = state, stateTag = tag };
    }

    public class Animation : Behaviour
    {
        public string lastPlayed;
        public bool Play(string animationName) { lastPlayed = animationName; return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f, volume = 1f;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => Host.Objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera")?.GetComponent<Camera>();
        float Aspect => Screen.height == 0 ? 1 : (float)Screen.width / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width - 0.5f) * 2 * orthographicSize * Aspect, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * Aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }

    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour { public LightShadows shadows; }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }

    public struct WheelHit { public Vector3 point; public Collider collider; }
    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, radius = 0.5f;
        /// <summary>No physics world: a wheel always stands on the ground under it.</summary>
        public bool isGrounded => true;

        /// <summary>The wheel's part of the fixed step: the ground under it holds the body it belongs to
        /// up, its motor torque pushes the body along its forward and its brake torque slows it; the
        /// grip of one wheel of four caps both.</summary>
        internal void Step(float dt)
        {
            var body = attachedRigidbody;
            if (!body || body.isKinematic) return;
            if (body.velocity.y < 0) body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
            Vector3 forward = body.transform.forward;
            float grip = 9.81f / 4, along = Vector3.Dot(body.velocity, forward);
            float push = Mathf.Clamp(motorTorque / radius / body.mass, -grip, grip) * dt;
            float brake = Mathf.Min(Mathf.Abs(along), Mathf.Min(brakeTorque / radius / body.mass, grip) * dt);
            body.velocity += forward * (push - Math.Sign(along) * brake);
        }
        public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit { point = transform.position }; return true; }
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.position; quat = transform.rotation; }
    }

    public class Collider2D : Behaviour { public bool isTrigger; }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.GetComponent<Collider>();
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Collider2D collider => gameObject.GetComponent<Collider2D>();
    }

    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>Keeps a velocity that forces change; the fixed step moves a non-kinematic body by it.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public float mass = 1f;
        public Vector3 velocity, angularVelocity, centerOfMass;
        public RigidbodyConstraints constraints;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = transform.position - explosionPosition;
            if (d.magnitude <= explosionRadius) AddForce(d.normalized * explosionForce * (1 - d.magnitude / explosionRadius));
        }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        internal void Step(float dt) { if (!isKinematic && this) transform.position += velocity * dt; }
    }

    /// <summary>A 2D body keeps its velocity and spin (degrees a second), which forces and torques change;
    /// the fixed step pulls a non-kinematic body down by the 2D gravity and moves and turns it.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public float mass = 1f, angularVelocity, gravityScale = 1f;
        public Vector2 velocity;
        public void AddForce(Vector2 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        public void AddTorque(float torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }
        internal void Step(float dt)
        {
            if (isKinematic || !this) return;
            velocity += new Vector2(0, -9.81f * gravityScale * dt);
            transform.position += (Vector3)velocity * dt;
            transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class MeshFilter : Component { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public float startRotation;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

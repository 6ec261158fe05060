// Stand-in for UnityEngine (Unity's engine): audio, physics, animation and particle components that hold state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // ---------- audio ----------
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Pitch = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float time { get; set; }

        /// <summary>
        /// Produces no sound, unlike Unity: Play only sets a private playing flag (false when no
        /// clip is set) and rewinds time, and PlayOneShot only appends the clip to OneShots.
        /// </summary>
        public void Play() { m_Playing = m_Clip != null; time = 0f; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) OneShots.Add(clip); }
    }

    // ---------- physics ----------

    public sealed class PhysicMaterial : Object
    {
    }

    public sealed class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public PhysicMaterial sharedMaterial { get; set; }
    }

    // ---------- cloth ----------
    public sealed class Cloth : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Vector3 externalAcceleration { get; set; }
        public Vector3 randomAcceleration { get; set; }
    }

    // ---------- animation ----------
    public sealed class AnimationClip : Object
    {
    }

    // Holds parameters and the last state played; does not animate.
    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] readonly HashSet<string> m_Triggers = new HashSet<string>();
        [NonSerialized] string m_State = "";
        [NonSerialized] float m_StateTime;

        public void SetFloat(string name, float value) { m_Params[name] = value; }
        /// <summary>
        /// Triggers only accumulate here and are never consumed or reset, whereas Unity clears a
        /// trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { m_Triggers.Add(name); }
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName ?? ""; m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime; }
        public void StopPlayback() { }
    }

    // ---------- particles ----------
    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; set; }
    }

    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax, curveMultiplier;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public float constant { get { return constantMax; } set { constantMin = constantMax = value; } }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
        public struct EmissionModule
        {
            internal ParticleSystem s;
            public bool enabled { get { return s.m_EmissionEnabled; } set { s.m_EmissionEnabled = value; } }
            public MinMaxCurve rate { get { return s.m_Rate; } set { s.m_Rate = value; } }
        }

        [SerializeField] internal bool m_EmissionEnabled = true;
        [SerializeField] internal MinMaxCurve m_Rate = 10f;
        [NonSerialized] bool m_Playing, m_Paused;

        public EmissionModule emission { get { return new EmissionModule { s = this }; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { Each(withChildren, p => { p.m_Playing = true; p.m_Paused = false; }); }
        /// <summary>
        /// Always 0 here, and GetCollisionEvents below clears the list and returns 0, so no
        /// particle collision is ever reported, unlike Unity.
        /// </summary>
        public int GetSafeCollisionEventSize() { return 0; }
        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            if (!withChildren) { a(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents) { collisionEvents?.Clear(); return 0; }
    }
}

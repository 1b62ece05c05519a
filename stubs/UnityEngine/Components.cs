// Stands in for the Unity engine's physics, sound, camera, animation and UI components. There is no
// rendering, sound output or collision detection: the host hands in triggers and wheel contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1;
        public bool useGravity = true;
        private Vector3 force;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { force += f; }
        /// <summary>Moves the body as AddForce does; no torque is simulated.</summary>
        public void AddForceAtPosition(Vector3 f, Vector3 position) { force += f; }

        public void AddExplosionForce(float explosionForce, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            if (away.magnitude < radius) force += away.normalized * explosionForce * (1 - away.magnitude / radius);
        }

        internal void Step(float dt)
        {
            velocity += force / mass * dt + (useGravity ? new Vector3(0, -9.81f, 0) * dt : Vector3.zero);
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component { }

    public struct JointSpring { public float spring; }
    public struct WheelFrictionCurve { public float extremumValue; }
    public struct WheelHit { public Vector3 point; public float sidewaysSlip; }

    public class WheelCollider : Collider
    {
        public JointSpring suspensionSpring;
        public WheelFrictionCurve sidewaysFriction;
        public float steerAngle, rpm, brakeTorque, suspensionDistance = 0.3f, radius = 0.5f;
        /// <summary>The ground contact that the host hands in; none while the wheel is in the air.</summary>
        public WheelHit? groundHit;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit ?? default;
            return groundHit.HasValue;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// In Unity isPlaying turns false when the clip ends, but here it stays true once Play is
        /// called.
        /// </summary>
        public void Play() { isPlaying = true; }

        /// <summary>
        /// Unity removes the one-shot object once the clip has played, but here it stays in the
        /// scene.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var g = new GameObject("One shot audio");
            g.transform.position = position;
            AudioSource source = g.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's Camera.main takes the first enabled camera tagged MainCamera, but this property
        /// ignores whether the camera is enabled.
        /// </summary>
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.camera; } }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }

        internal override Component Clone()
        {
            var a = (Animator)base.Clone();
            a.bools = new Dictionary<string, bool>(bools);
            return a;
        }
    }

    public class Canvas : Behaviour { }

    public record struct Color(float r, float g, float b, float a)
    {
        public static readonly Color red = new Color(1, 0, 0, 1), yellow = new Color(1, 0.92f, 0.016f, 1), white = new Color(1, 1, 1, 1);
    }

    public struct LayerMask { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }

    public class Slider : Behaviour { public float value; }
    public class Button : Behaviour { }
}

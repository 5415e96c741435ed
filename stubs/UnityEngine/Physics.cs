// Stand-in for Unity's engine (UnityEngine): bodies, wheels, joints, collisions, sound and
// materials, plain. Nothing moves by itself and nothing is heard: the host places objects, turns
// the wheels and reports collisions, and a sound prints its clip's name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 centerOfMass;
        public float drag;
        public Vector3 velocity;

        public void Sleep()
        {
            velocity = new Vector3();
        }
    }

    // rpm is set by the host in place of physics.
    public class WheelCollider : Component
    {
        public float rpm;
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("AudioSource.PlayOneShot " + clip?.name);
        }

        public void PlayDelayed(float delay)
        {
            Console.WriteLine("AudioSource.PlayDelayed " + clip?.name);
        }

        public void Pause() { }
    }

    public class ConfigurableJoint : Component { }

    public class Collider : Component { }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }
    }
}

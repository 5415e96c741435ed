// Stand-in for Unity's engine (UnityEngine), which can't be had here: objects, components and
// transforms, plain, with only the members that the game's scripts, the example host and the
// tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        public Component GetComponent(string type) { return gameObject.GetComponent(type); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public void StartCoroutine_Auto(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }
    }

    public class GameObject : Object
    {
        // The objects of the loaded scene, active or not, in the order they were made.
        public static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(o => o.activeSelf && o.name == name);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        // Like Unity's serializer, gives each null public field of a [Serializable] class type
        // (GUIStyle) a new instance, as an inspector field would have.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type)
                    && type.GetConstructor(Type.EmptyTypes) != null && field.GetValue(component) == null)
                    field.SetValue(component, Activator.CreateInstance(type));
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
    }

    // Position and rotation are kept in world space; the host parents children only so that
    // FindChild finds them, and a parent's move does not carry them.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        readonly List<Transform> children = new List<Transform>();

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.name == name);
        }

        // Turns about the object's own axes.
        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        // Points forward at the target, keeping the world's up as near up as it can.
        public void LookAt(Transform target)
        {
            System.Numerics.Vector3 f = System.Numerics.Vector3.Normalize((target.position - position).numerics);
            System.Numerics.Vector3 r = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(System.Numerics.Vector3.UnitY, f));
            System.Numerics.Vector3 u = System.Numerics.Vector3.Cross(f, r);
            rotation = new Quaternion(System.Numerics.Quaternion.CreateFromRotationMatrix(new System.Numerics.Matrix4x4(
                r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }
    }
}

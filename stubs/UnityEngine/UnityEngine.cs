// A stand-in for the Unity engine, which can't run here: only the members that src/ and the
// example call. The host sets the keys and the frame time, runs the physics step and sends the
// messages; sounds, spawns and gizmos are written to standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static System.FormattableString;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public enum KeyCode
    {
        J,
        L,
        LeftShift
    }

    public static class Input
    {
        // The keys that the host holds this frame.
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static bool anyKey => heldKeys.Count > 0;

        public static bool GetKey(KeyCode key)
        {
            return heldKeys.Contains(key);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Settable here so the host can choose the step; in Unity it is read-only.
        /// </summary>
        public static float deltaTime { get; set; }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 left => new Vector2(-1f, 0f);
        public static Vector2 right => new Vector2(1f, 0f);
        public static Vector2 down => new Vector2(0f, -1f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public override string ToString() => Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z = 0f)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

        public override string ToString() => Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        // The turn about z, in degrees: the only turn that a 2D level makes.
        internal float angle;

        public static Quaternion identity => new Quaternion();

        public Vector3 eulerAngles => new Vector3(0f, 0f, (angle % 360f + 360f) % 360f);
    }

    public struct Color
    {
        private readonly string name;

        private Color(string _name)
        {
            name = _name;
        }

        public static Color red => new Color("red");
        public static Color green => new Color("green");
        public static Color blue => new Color("blue");
        public static Color cyan => new Color("cyan");

        public override string ToString() => name;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// This is only a null check here; Unity's operator also gives false for an object that has
        /// been destroyed.
        /// </summary>
        public static implicit operator bool(Object exists) => exists is not null;

        // Makes a new copy of the component on a new object at that place.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            // Unity clones the original's whole object with its components and field values, and
            // adds a "(Clone)" suffix to its name. This stub instead makes a new object that holds
            // one new component of the same type with default fields, named as the original.
            GameObject copy = new GameObject(original.name);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Console.WriteLine($"spawn {original.name} at {position}");
            return (T)copy.AddComponent(original.GetType());
        }
    }

    public class GameObject : Object
    {
        // The objects made so far: the scene. A new level starts it empty.
        public static readonly List<GameObject> scene = new List<GameObject>();

        public int layer;
        public readonly Transform transform;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string _name)
        {
            name = _name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Calls the method on each component that has it, as the engine sends its messages.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // A message that no component receives is skipped silently here, while Unity's
                // SendMessage logs an error by default.
                method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;

        public void Rotate(Vector3 eulers)
        {
            // Only the z part is used here; Unity's Rotate turns about all three axes, in local
            // space by default.
            rotation.angle += eulers.z;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;
        internal List<BoxCollider2D> touching = new List<BoxCollider2D>();

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public class BoxCollider2D : Component
    {
        public Vector2 size;
    }

    public class Collision2D
    {
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine($"sound {clip.name}");
        }
    }

    public class ParticleSystem : Component
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Console.WriteLine($"line {from} {to} {color}");
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Console.WriteLine($"wire cube {center} {size} {color}");
        }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // This stub returns the first box in scene order that the ray crosses, where Unity
            // returns the nearest hit along the ray.
            return new RaycastHit2D { collider = Boxes(layerMask).FirstOrDefault(box => Crosses(origin, direction, distance, box)) };
        }

        public static BoxCollider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            // The angle is ignored here, so the box is never turned as it would be in Unity.
            return Boxes(layerMask).FirstOrDefault(box => Overlaps(point, size, box));
        }

        // The engine's physics: gravity, then each body moves one axis at a time, and a touch that
        // begins is sent to both objects.
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in GameObject.scene.Select(item => item.GetComponent<Rigidbody2D>()).Where(found => found != null).ToArray())
            {
                BoxCollider2D own = body.GetComponent<BoxCollider2D>();
                List<BoxCollider2D> touching = new List<BoxCollider2D>();
                body.linearVelocity.y -= 9.81f * body.gravityScale * step;
                Move(body, own, new Vector2(body.linearVelocity.x * step, 0f), touching);
                Move(body, own, new Vector2(0f, body.linearVelocity.y * step), touching);
                foreach (BoxCollider2D box in touching.Except(body.touching))
                {
                    body.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
                    box.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
                }
                body.touching = touching;
            }
        }

        // Moves the body along one axis; it comes to rest against a box that it would enter, and
        // that part of its velocity becomes 0.
        private static void Move(Rigidbody2D body, BoxCollider2D own, Vector2 delta, List<BoxCollider2D> touching)
        {
            Vector2 from = body.position;
            Vector2 to = new Vector2(from.x + delta.x, from.y + delta.y);
            foreach (BoxCollider2D box in Boxes(~0).Where(other => other != own && Overlaps(to, own.size, other) && !Overlaps(from, own.size, other)).ToArray())
            {
                Vector2 centre = box.transform.position;
                if (delta.x != 0f)
                {
                    to.x = Stop(to.x, delta.x, centre.x, box.size.x + own.size.x);
                    body.linearVelocity.x = 0f;
                }
                else
                {
                    to.y = Stop(to.y, delta.y, centre.y, box.size.y + own.size.y);
                    body.linearVelocity.y = 0f;
                }
                touching.Add(box);
            }
            body.position = to;
        }

        // Keeps a coordinate that moves by delta from passing the near edge of a box, sizes being
        // the two boxes' widths along that axis added up.
        private static float Stop(float to, float delta, float centre, float sizes)
        {
            return delta > 0f ? Math.Min(to, centre - sizes / 2f) : Math.Max(to, centre + sizes / 2f);
        }

        // The box colliders whose layer is in the mask.
        private static IEnumerable<BoxCollider2D> Boxes(int layerMask)
        {
            return GameObject.scene.Select(item => item.GetComponent<BoxCollider2D>()).Where(box => box != null && (layerMask & 1 << box.gameObject.layer) != 0);
        }

        // Boxes that only touch do not overlap.
        private static bool Overlaps(Vector2 point, Vector2 size, BoxCollider2D box)
        {
            Vector2 centre = box.transform.position;
            return Math.Abs(point.x - centre.x) < (size.x + box.size.x) / 2f - 0.001f
                && Math.Abs(point.y - centre.y) < (size.y + box.size.y) / 2f - 0.001f;
        }

        private static bool Crosses(Vector2 origin, Vector2 direction, float distance, BoxCollider2D box)
        {
            Vector2 centre = box.transform.position;
            float near = 0f;
            float far = distance;
            return Slab(origin.x, direction.x, centre.x, box.size.x, ref near, ref far)
                && Slab(origin.y, direction.y, centre.y, box.size.y, ref near, ref far);
        }

        // Narrows [near, far] to the part of the ray that lies within the box along one axis.
        private static bool Slab(float from, float step, float centre, float size, ref float near, ref float far)
        {
            float low = centre - size / 2f - from;
            float high = centre + size / 2f - from;
            if (step == 0f)
            {
                return low <= 0f && high >= 0f;
            }
            near = Math.Max(near, Math.Min(low / step, high / step));
            far = Math.Min(far, Math.Max(low / step, high / step));
            return near <= far;
        }
    }
}

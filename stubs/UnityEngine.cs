// Stand-in for the Unity engine: the objects, components and frame loop that the game's scripts
// and the host call, with plain box collisions, no renderer and no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal static List<GameObject> all = new List<GameObject>();

        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<object, object>();
            var copy = Copy(original, null, copies);
            copy.name += "(Clone)";
            // All instance fields declared below Component are copied, private ones too, with
            // references into the copied tree redirected to the copies; Unity's Instantiate copies
            // only serialized fields.
            foreach (var (from, to) in copies)
                for (var type = from.GetType(); from is Component && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(from);
                        field.SetValue(to, value != null && copies.TryGetValue(value, out var inside) ? inside : value);
                    }
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name, parent) { tag = original.tag, active = original.active };
            copy.transform.position = original.transform.position;
            copies[original] = copy;
            foreach (var component in original.components)
                copies[component] = copy.AddComponent(component.GetType());
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once and a Component passed here is ignored; Unity destroys after
        /// the current Update loop and can remove a single component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is GameObject gameObject) || gameObject.destroyed) return;
            gameObject.destroyed = true;
            all.Remove(gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (var child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
        }

        internal static List<Component> Running() =>
            all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        public static T[] FindObjectsOfType<T>() => Running().OfType<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type) =>
            all.Concat<Object>(all.SelectMany(g => g.components)).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true, destroyed;
        internal List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this, parent = parent };
            parent?.children.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy =>
            active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        /// <summary>
        /// The transform is not in the component list, so GetComponent&lt;Transform&gt;() gives
        /// null here, unlike Unity.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Calls the method, public or private, on each component of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no component has is skipped silently; Unity's SendMessage reports
            // an error by default.
            foreach (var component in components.ToList()) component.Call(methodName, value);
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && gameObject.activeInHierarchy)
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        Vector3 local;
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? local : parent.position + local;
            set => local = parent == null ? value : value - parent.position;
        }

        public void Translate(Vector3 translation) => local = local + translation;
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, due = Engine.frame + Engine.Frames(time), period = Engine.Frames(repeatRate), method = methodName });
    }

    /// <summary>The host's frame loop: one call is one frame of Time.deltaTime.</summary>
    public static class Engine
    {
        internal class Timer { public MonoBehaviour owner; public int due, period; public string method; public IEnumerator routine; }

        internal static int frame;
        internal static List<Timer> timers = new List<Timer>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static int Frames(float seconds) => (int)Math.Round(seconds / Time.deltaTime);

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                timers.Add(new Timer { owner = owner, routine = routine, due = frame + Math.Max(1, Frames((routine.Current as WaitForSeconds)?.seconds ?? 0)) });
        }

        public static void Frame()
        {
            frame++;
            var fresh = Object.Running().Where(c => !c.started).ToList();
            // Awake runs in the first frame an active component is seen, just before Start; Unity
            // calls Awake when an active object is created.
            foreach (var component in fresh) component.Call("Awake");
            foreach (var component in fresh) { component.started = true; component.Call("Start"); }
            // FixedUpdate runs exactly once per frame, where Unity runs it on its own fixed step.
            foreach (var component in Object.Running().Where(c => c.started)) component.Call("FixedUpdate");
            Collide();
            foreach (var component in Object.Running().Where(c => c.started)) component.Call("Update");
            foreach (var timer in timers.OrderBy(t => t.routine != null).ToList())
            {
                if (timer.owner.gameObject.destroyed) timers.Remove(timer);
                else if (timer.due > frame) continue;
                else if (timer.routine == null) { timer.due += timer.period; timer.owner.Call(timer.method); }
                else { timers.Remove(timer); Resume(timer.owner, timer.routine); }
            }
        }

        /// <summary>
        /// Only enter messages are sent, with no stay or exit, no Rigidbody is needed and solid
        /// boxes never push apart; Unity needs a Rigidbody for these messages and resolves the
        /// overlap.
        /// </summary>
        static void Collide()
        {
            var colliders = Object.FindObjectsOfType<Collider>();
            touching.RemoveWhere(pair => !Overlap(pair.Item1, pair.Item2));
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b) || !touching.Add((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy
                && Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y;
        }
    }
}

// A stand-in for the Unity engine, not Unity: the engine's side of a running game. The host registers
// scene builders by name, loads a scene, runs frames and sets the input of the next frame; the life
// cycle, coroutines, destruction and the physics step run here as Unity runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float since;
        }

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        private static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
        private static bool building;
        private static int frame;
        internal static string nextScene;
        internal static AsyncOperation loading;

        public static string Scene { get; private set; }

        /// <summary>The objects of the scene that are active in the hierarchy, in the order made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();

        public static void Register(string scene, Action build)
        {
            scenes[scene] = build;
        }

        /// <summary>Drops the current scene, builds the named one whole, then wakes its active objects.</summary>
        public static void Load(string scene)
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            nextScene = null;
            loading = null;
            Scene = scene;
            building = true;
            scenes[scene]();
            building = false;
            objects.Where(o => o.transform.parent == null).ToList().ForEach(Activate);
        }

        public static void Press(KeyCode key)
        {
            Input.next.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end)
            {
                Frame();
            }
        }

        /// <summary>One frame: Start where due, FixedUpdate, the physics step, Update, the coroutines,
        /// then what was destroyed or loaded during the frame.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += Time.deltaTime;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            // Start is sent whether or not the script is enabled; Unity sends it only to enabled
            // scripts, just before their first Update.
            foreach (Component c in Live().Where(c => !c.started))
            {
                c.started = true;
                Send(c, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity runs it zero or more times
            // per frame on its fixed timestep.
            Each("FixedUpdate");
            Physics();
            Each("Update");
            routines.ToList().ForEach(Resume);
            foreach (var d in doomed.Where(d => Time.time >= d.at).ToList())
            {
                doomed.Remove(d);
                Kill(d.obj);
            }
            if (loading != null && loading.allowSceneActivation)
            {
                nextScene = loading.scene;
            }
            if (nextScene != null)
            {
                Load(nextScene);
            }
        }

        private static List<Component> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => c.awoken).ToList();
        }

        private static void Each(string message)
        {
            foreach (Component c in Live())
            {
                // Disabled Behaviours still get each message here; Unity sends Update and
                // FixedUpdate only to enabled ones.
                if (!c.gameObject.destroyed && c.gameObject.activeInHierarchy)
                {
                    Send(c, message);
                }
            }
        }

        private static void Send(Component c, string message, object argument = null)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            try
            {
                method?.Invoke(c, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static Component Attach(GameObject o, Component c)
        {
            c.gameObject = o;
            o.components.Add(c);
            if (!building && o.transform != null && o.activeInHierarchy)
            {
                Wake(c);
            }
            return c;
        }

        /// <summary>Awake the first time, then OnEnable, for an object and its children that are now
        /// active in the hierarchy.</summary>
        internal static void Activate(GameObject o)
        {
            if (building || !o.activeInHierarchy)
            {
                return;
            }
            o.components.ToList().ForEach(Wake);
            o.transform.children.ToList().ForEach(child => Activate(child.gameObject));
        }

        private static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Send(c, "OnEnable");
        }

        /// <summary>Copies a hierarchy with its components' fields; references to objects inside it
        /// point to their copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            // Every field is copied, private and unserialized ones too, while Unity's Instantiate
            // copies only serialized data and leaves other fields at their initializers.
            bool wasBuilding = building;
            building = true;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, parent, map);
            copy.name = original.name + "(Clone)";
            building = wasBuilding;
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t.Assembly != typeof(Host).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                    }
                }
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                map[c] = Attach(copy, c.Copy());
            }
            original.transform.children.ToList().ForEach(child => CloneTree(child.gameObject, copy.transform, map));
            return copy;
        }

        internal static void Destroy(GameObject o, float delay)
        {
            doomed.Add((o, Time.time + delay));
        }

        private static void Kill(GameObject o)
        {
            if (o.destroyed)
            {
                return;
            }
            o.transform.children.ToList().ForEach(child => Kill(child.gameObject));
            foreach (Component c in o.components.Where(c => c.awoken))
            {
                Send(c, "OnDestroy");
            }
            o.destroyed = true;
            objects.Remove(o);
            o.transform.parent = null;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
            {
                routines.Add(routine);
            }
        }

        private static bool Step(Routine routine)
        {
            routine.frame = frame;
            routine.since = Time.time;
            return routine.body.MoveNext();
        }

        /// <summary>null waits for the next frame, WaitForSeconds for that much game time; a routine
        /// ends with its object.</summary>
        private static void Resume(Routine routine)
        {
            GameObject o = routine.owner.gameObject;
            if (o.destroyed || !o.activeInHierarchy)
            {
                routines.Remove(routine);
                return;
            }
            // Any yielded value other than WaitForSeconds waits one frame here, so a yielded
            // coroutine is not waited for as in Unity.
            bool due = frame > routine.frame && (!(routine.body.Current is WaitForSeconds wait) || Time.time - routine.since >= wait.seconds);
            if (due && !Step(routine))
            {
                routines.Remove(routine);
            }
        }

        /// <summary>Moves the bodies by their velocity, the dynamic ones falling by gravity, then sends
        /// OnTriggerEnter2D to both sides of each pair of enabled colliders that start to overlap.</summary>
        private static void Physics()
        {
            // Bodies only move; nothing is pushed apart on contact, unlike Unity's solver for
            // colliders that are not triggers.
            foreach (Rigidbody2D body in Live().OfType<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity += new Vector2(0, -9.81f) * (body.gravityScale * Time.deltaTime);
                }
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<CircleCollider2D> colliders = Live().OfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    // Any overlapping pair fires OnTriggerEnter2D in this stub, while Unity needs
                    // a trigger collider and a Rigidbody2D on one side; no OnTriggerStay2D or
                    // OnTriggerExit2D is ever sent here.
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
            }
            touching = now;
        }

        private static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
            {
                Send(script, "OnTriggerEnter2D", other);
            }
        }
    }
}

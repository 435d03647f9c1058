// Stand-in for the game engine (UnityEngine), not the engine itself: the host's side. The host
// gives the builder of each scene, makes prefabs, sets each frame's input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of scene n, or null when there is no such scene.</summary>
        public static Func<int, Action> Scenes;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int? pendingLevel;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;

        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public double At;
            public int Frame;
        }

        /// <summary>Destroys every object and clears time, input and sound for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Kill(go);
            }
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            contacts.Clear();
            pendingLevel = null;
            Time.now = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.loadedLevel = 0;
            Input.Set(new Vector3(), false);
            Input.EndFrame();
        }

        /// <summary>Takes the object and its children out of the scene: never found, woken or updated.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.prefab = true;
                objects.Remove(go);
            }
            return root;
        }

        /// <summary>Unloads the scene (all but the kept objects) and builds scene n, if it exists.</summary>
        public static void LoadScene(int n)
        {
            Action build = Scenes == null ? null : Scenes(n);
            if (build == null)
            {
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    Kill(go);
                }
            }
            Application.loadedLevel = n;
            int first = objects.Count;
            building = true;
            build();
            building = false;
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
            {
                WakeOne(go);
            }
        }

        /// <summary>One frame: new scripts start, scripts update, coroutines resume, triggers enter,
        /// then destroyed objects go and a requested scene loads.</summary>
        public static void Frame()
        {
            frame++;
            // Time advances a fixed 1/60 second times timeScale per frame, whatever the real time
            // taken, unlike Unity, where Time.time follows real frame durations.
            Time.now += Time.timeScale / 60.0;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (Runs(mb) && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!Runs(r.Owner))
                {
                    routines.Remove(r);
                }
                else if (r.Frame < frame && Time.now >= r.At - 1e-6 && !Step(r))
                {
                    routines.Remove(r);
                }
            }
            Triggers();
            foreach (GameObject go in doomed.ToArray())
            {
                Kill(go);
            }
            doomed.Clear();
            Input.EndFrame();
            if (pendingLevel != null)
            {
                int n = pendingLevel.Value;
                pendingLevel = null;
                LoadScene(n);
            }
        }

        /// <summary>The active objects of the loaded scene and the kept ones, in creation order.</summary>
        public static List<GameObject> Live()
        {
            return objects.FindAll(go => !go.destroyed && go.activeInHierarchy);
        }

        internal static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Live())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.enabled)
                    {
                        found.Add(collider);
                    }
                }
            }
            return found;
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb.enabled && mb.awoken && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Contact is by position only: a trigger touches any enabled collider whose object's
        /// centre is less than 1 unit away on every axis, whatever the collider sizes, with no
        /// rigidbody needed. Only scripts on the trigger's object get OnTriggerEnter, and
        /// OnTriggerStay and OnTriggerExit are never sent, whereas Unity also informs the other
        /// collider and sends stay and exit messages.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger)
                {
                    continue;
                }
                foreach (Collider other in colliders)
                {
                    Vector3 d = trigger.transform.position - other.transform.position;
                    if (other.gameObject != trigger.gameObject && Math.Abs(d.x) < 1 && Math.Abs(d.y) < 1 && Math.Abs(d.z) < 1)
                    {
                        now.Add((trigger, other));
                    }
                }
            }
            foreach ((Collider trigger, Collider other) in now)
            {
                if (!contacts.Contains((trigger, other)))
                {
                    foreach (Component c in trigger.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            Send(mb, "OnTriggerEnter", other);
                        }
                    }
                }
            }
            contacts = now;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Routine r = new Routine { Owner = owner, Steps = steps };
            if (Step(r))
            {
                routines.Add(r);
            }
        }

        static bool Step(Routine r)
        {
            if (!r.Steps.MoveNext())
            {
                return false;
            }
            r.Frame = frame;
            r.At = r.Steps.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
            return true;
        }

        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                method.Invoke(mb, args);
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> all = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray())
            {
                all.AddRange(Tree(child.gameObject));
            }
            return all;
        }

        /// <summary>Awake (the first time) and OnEnable for each active object of the tree.</summary>
        internal static void Wake(GameObject root)
        {
            if (!building)
            {
                foreach (GameObject go in Tree(root))
                {
                    WakeOne(go);
                }
            }
        }

        static void WakeOne(GameObject go)
        {
            if (go.prefab || go.destroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Send(mb, "Awake");
                    }
                    if (mb.enabled)
                    {
                        Send(mb, "OnEnable");
                    }
                }
            }
        }

        /// <summary>OnDisable for each active object of the tree, before it goes inactive.</summary>
        internal static void Disable(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                if (go.prefab || go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        Send(mb, "OnDisable");
                    }
                }
            }
        }

        static void Kill(GameObject root)
        {
            if (root.destroyed)
            {
                return;
            }
            Disable(root);
            foreach (GameObject go in Tree(root))
            {
                go.destroyed = true;
                objects.Remove(go);
            }
            root.transform.SetParent(null);
        }

        /// <summary>Copies an object and its children with their scripts' public fields; every
        /// reference to an object or component inside the original points at its copy.</summary>
        internal static GameObject Copy(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = Clone(original, null, map);
            foreach (Component copy in map.Values.OfType<Component>())
            {
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        f.SetValue(copy, Remap(f.GetValue(copy), map));
                    }
                }
            }
            return root;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy;
                if (c is MonoBehaviour)
                {
                    copy = (Component)Activator.CreateInstance(c.GetType());
                    // Only public instance fields are carried over, by plain assignment, so a
                    // public list or array of plain values stays shared with the original and
                    // private fields marked SerializeField are lost; Unity's Instantiate copies
                    // all serialized fields, private SerializeField ones included, and gives the
                    // copy its own lists and arrays.
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        f.SetValue(copy, f.GetValue(c));
                    }
                }
                else
                {
                    copy = (Component)c.Clone();
                }
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Object[] array)
            {
                Array copies = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copies.SetValue(Remap(array[i], map), i);
                }
                return copies;
            }
            if (value is Delegate d && d.Target is Object target && map.TryGetValue(target, out Object newTarget))
            {
                return Delegate.CreateDelegate(d.GetType(), newTarget, d.Method);
            }
            return value;
        }
    }
}

// Stand-in for the Unity engine, which is not rebuilt here: the scene and the frame loop. The
// start and the tests drive it through Step; scenes are built in code by the builders that the
// start registers with SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string sceneToLoad;

        /// <summary>
        /// One frame: Start for behaviours new to the scene, Update, coroutines, animations, due
        /// destroys, then a pending scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();

            var behaviours = Live().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // Only activity and destruction are checked here; Unity also needs a behaviour to be
            // enabled before it calls Update.
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeInHierarchy && !b.destroyed))
            {
                Call(behaviour, "Update");
            }

            foreach (var routine in coroutines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(routine);
                }
                else if (routine.frame < Time.frameCount && Time.time >= routine.wakeAt)
                {
                    advance(routine);
                }
            }

            foreach (var animation in Live().SelectMany(go => go.components).OfType<Animation>())
            {
                animation.Advance(deltaTime);
            }

            foreach (var due in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(due);
                destroyNow(due.Key);
            }

            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (var go in objects.Where(go => !go.keep && go.transform.parent == null).ToList())
                {
                    destroyNow(go);
                }
                SceneManager.Build(name);
            }
        }

        /// <summary>
        /// Takes an object and its children out of the scene, to be copied with Instantiate.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var go in Tree(root))
            {
                objects.Remove(go);
            }
            return root;
        }

        /// <summary>Empties the scene, kept objects too, and starts time and input anew.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            sceneToLoad = null;
            Time.time = 0f;
            Time.frameCount = 0;
            Input.SetPointer(new Vector3(), false);
            Input.BeginFrame();
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => go.activeInHierarchy).ToList();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
            {
                foreach (var go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        /// <summary>
        /// Calls a method by name, private too, with the given arguments, when the target has it.
        /// Errors of the frame's own calls are logged and play goes on, as in the engine.
        /// </summary>
        internal static object Call(object target, string methodName, bool logErrors = true, params object[] args)
        {
            string key = target.GetType().FullName + "." + methodName + "/" + args.Length;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (var type = target.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethods(flags | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                }
                methods[key] = method;
            }
            try
            {
                return method == null ? null : method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                if (!logErrors)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, frame = Time.frameCount };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            advance(coroutine);
            return coroutine;
        }

        // Runs the routine to its next yield: null waits a frame, WaitForSeconds game time, and a
        // nested IEnumerator runs to its end first.
        private static void advance(Coroutine routine)
        {
            routine.frame = Time.frameCount;
            while (routine.stack.Count > 0)
            {
                var top = routine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    break;
                }
                if (!more)
                {
                    routine.stack.Pop();
                }
                else if (top.Current is IEnumerator)
                {
                    routine.stack.Push((IEnumerator)top.Current);
                }
                else
                {
                    var wait = top.Current as WaitForSeconds;
                    routine.wakeAt = wait == null ? 0f : Time.time + wait.seconds;
                    return;
                }
            }
            coroutines.Remove(routine);
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>();
            copy(GameObjectOf(original), copies);
            foreach (var component in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                remap(component, copies);
            }
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>().ToList())
            {
                // Awake runs on every copied behaviour at once, even in an inactive copy, unlike
                // Unity, which calls Awake only once the object is active.
                Call(behaviour, "Awake");
            }
            return (T)copies[original];
        }

        private static GameObject copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var transform = (Transform)original.transform.Copy();
            transform.children = new List<Transform>();
            transform.parentTransform = null;
            var go = new GameObject(original.name, transform);
            go.SetActive(original.activeSelf);
            copies[original] = go;
            copies[original.transform] = transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)component.Copy();
                var behaviour = clone as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.started = false;
                }
                go.attach(clone);
                copies[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                copy(child.gameObject, copies).transform.link(transform);
            }
            return go;
        }

        // The copy's references to parts of the original point at the copy's parts.
        private static void remap(Component component, Dictionary<Object, Object> copies)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                // Only fields holding one Object or an Object array are pointed at the copy's
                // parts; Unity also remaps references held in serialized Lists.
                foreach (var field in type.GetFields(flags))
                {
                    var value = field.GetValue(component);
                    Object mapped;
                    if (value is Object && copies.TryGetValue((Object)value, out mapped))
                    {
                        field.SetValue(component, mapped);
                    }
                    else if (value is Object[])
                    {
                        var array = (Object[])((Object[])value).Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if ((object)array[i] != null && copies.TryGetValue(array[i], out mapped))
                            {
                                array[i] = mapped;
                            }
                        }
                        field.SetValue(component, array);
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void destroyNow(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                // The component is dropped without an OnDestroy call; Unity calls OnDestroy on a
                // destroyed behaviour that had been active.
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            var root = (GameObject)obj;
            root.transform.link(null);
            // No behaviour here gets OnDestroy, unlike Unity, where each behaviour of an active
            // object does.
            foreach (var go in Tree(root).ToList())
            {
                objects.Remove(go);
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
        }
    }
}

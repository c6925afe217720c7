// Stand-in for the engine's player: scenes, the frame loop, the behaviours' life cycle and
// coroutines. Player is the stand-in's own API, used by the host program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal float resumeTime;
        internal bool done;
    }

    // Resumes the coroutine once keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        /// <summary>
        /// Plain fields here that anything can set; the engine's time, deltaTime and frameCount are
        /// read-only.
        /// </summary>
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad;
        public static int frameCount;
    }

    public static class Player
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Func<bool>> frameUpdates = new List<Func<bool>>();
        internal static bool loading;
        internal static bool quitRequested;
        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static int pendingScene = -1;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static bool hasQuit { get; private set; }

        // Registers a scene by name; its build index is the order of registration.
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Forgets every object, scene and setting of an earlier run and loads the scene.
        public static void Start(int sceneIndex)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frameUpdates.Clear();
            quitRequested = false;
            hasQuit = false;
            pendingScene = -1;
            Time.time = 0;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Screen.orientation = ScreenOrientation.Portrait;
            Input.Reset();
            Firebase.Messaging.FirebaseMessaging.Reset();
            EasyAR.Engine.Reset();
            LoadNow(sceneIndex);
        }

        public static void ClearScenes()
        {
            scenes.Clear();
        }

        // The scene's objects without a parent, in hierarchy order.
        public static List<GameObject> RootObjects()
        {
            return objects.FindAll(go => go.transform.parent == null);
        }

        // A prefab is kept out of the scene: it runs nothing and Find doesn't see it.
        public static void KeepOut(GameObject prefab)
        {
            foreach (GameObject go in Tree(prefab))
            {
                go.inScene = false;
                objects.Remove(go);
            }
        }

        public static void LoadScene(int index)
        {
            // An index past the registered scenes throws at the end of Step, after the current
            // scene's objects are destroyed, where the engine logs an error instead.
            pendingScene = index;
        }

        public static void LoadScene(string name)
        {
            // An unknown name gives -1, so nothing loads and nothing is logged, where the engine
            // logs an error.
            pendingScene = scenes.FindIndex(scene => scene.Key == name);
        }

        // Runs one frame of deltaTime real seconds.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;
            // A frame here runs only Start, Update, coroutines and frameUpdates; LateUpdate and
            // FixedUpdate never run, unlike the engine's frame.
            foreach (MonoBehaviour behaviour in Running())
            {
                if (!behaviour.started && Running(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && Running(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            RunCoroutines(false);
            frameUpdates.RemoveAll(update => !update());
            RunCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            if (quitRequested && !hasQuit)
            {
                hasQuit = true;
                Send("OnApplicationQuit");
            }
            Input.EndFrame();
        }

        // Sends OnApplicationPause(pause) to every running behaviour, as when the app goes to the
        // background and back.
        public static void Pause(bool pause)
        {
            Send("OnApplicationPause", pause);
        }

        static void Send(string methodName, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                Call(behaviour, methodName, args);
            }
        }

        static void LoadNow(int index)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep && !go.destroyed)
                {
                    DestroyNow(go);
                }
            }
            Time.timeSinceLevelLoad = 0;
            int first = objects.Count;
            loading = true;
            try
            {
                scenes[index].Value();
            }
            finally
            {
                loading = false;
            }
            List<GameObject> built = objects.GetRange(first, objects.Count - first);
            foreach (GameObject go in built)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component component in go.components.ToArray())
                    {
                        if (component is MonoBehaviour)
                        {
                            Awaken((MonoBehaviour)component);
                        }
                    }
                }
            }
        }

        internal static void Spawn(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.inScene = true;
                objects.Add(go);
            }
            if (!loading && root.activeInHierarchy)
            {
                Activation(root, true);
            }
        }

        static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(root);
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        // Runs Awake/OnEnable, or OnDisable, for the behaviours under go whose activity changed.
        internal static void Activation(GameObject go, bool active)
        {
            if (loading)
            {
                return;
            }
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null)
                {
                    continue;
                }
                if (active)
                {
                    Awaken(behaviour);
                }
                else if (behaviour.awoken)
                {
                    if (behaviour.enabled)
                    {
                        Call(behaviour, "OnDisable");
                    }
                    behaviour.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activation(child.gameObject, active);
                }
            }
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "OnEnable");
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component component in go.components.ToArray())
            {
                DestroyComponent(component);
            }
            go.destroyed = true;
            objects.Remove(go);
            if (go.transform.parentValue != null)
            {
                go.transform.parentValue.children.Remove(go.transform);
            }
        }

        static void DestroyComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.awoken)
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "OnDisable");
                }
                Call(behaviour, "OnDestroy");
                behaviour.StopAllCoroutines();
            }
            component.destroyed = true;
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component component in go.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && Running(behaviour))
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                methods[key] = method;
            }
            return method;
        }

        internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), name);
            if (method != null)
            {
                Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : args);
            }
        }

        // An exception in a behaviour is logged, as the engine does, and the frame goes on.
        internal static void Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.owner = owner;
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done || (coroutine.waitFor is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (coroutine.waitFor is WaitForSeconds && Time.time < coroutine.resumeTime)
                {
                    continue;
                }
                Coroutine other = coroutine.waitFor as Coroutine;
                if (other != null && !other.done)
                {
                    continue;
                }
                // A coroutine started during this Step's Start or Update and waiting on null, or
                // on WaitForSeconds(0), is resumed again in the same Step, where the engine
                // resumes it in the next frame.
                Advance(coroutine);
            }
            coroutines.RemoveAll(coroutine => coroutine.done);
        }

        // Runs the coroutine to its next wait; an exception inside it is logged and ends it alone.
        static void Advance(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    coroutine.done = true;
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        coroutine.done = true;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    coroutine.stack.Push(nested);
                    continue;
                }
                coroutine.waitFor = current;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    coroutine.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Player.LoadScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Player.LoadScene(sceneBuildIndex);
        }
    }
}

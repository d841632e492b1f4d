// Stand-in for the Unity engine's player loop, for the host (the example and the tests): a frame of 1/60 s
// of game time runs, in Unity's order, the fixed steps it holds (FixedUpdate, trigger contacts,
// WaitForFixedUpdate), Update, coroutines, LateUpdate and WaitForEndOfFrame. Nothing sleeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private static readonly Dictionary<string, MethodInfo> Methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Coroutine> Routines = new List<Coroutine>();
        private static float _fixedTime;
        private static int _frame;

        public static void Frame()
        {
            _frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            while (_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                _fixedTime += Time.fixedDeltaTime;
                // Inside FixedUpdate, Time.deltaTime still holds the frame's step here, unlike
                // Unity, which gives fixedDeltaTime there.
                Broadcast("FixedUpdate");
                Physics.TouchTriggers();
                Resume(routine => routine.Wait is WaitForFixedUpdate);
            }
            Broadcast("Update");
            // A routine that yields anything else, such as another Coroutine, never resumes here,
            // unlike Unity, which waits for that coroutine to finish.
            Resume(routine => routine.Frame < _frame &&
                (routine.Wait == null || (routine.Wait is WaitForSeconds && Time.time >= routine.Until)));
            Broadcast("LateUpdate");
            Resume(routine => routine.Wait is WaitForEndOfFrame);
            Input.NextFrame();
        }

        // Unloads the scene: every object goes, and time and input start again.
        public static void Reset()
        {
            GameObject.Roots.Clear();
            Routines.Clear();
            Physics.Touching.Clear();
            _fixedTime = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Reset();
        }

        // Every active object in the scene's order, parents first.
        public static List<GameObject> Objects()
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (GameObject root in GameObject.Roots.ToArray()) Collect(root, objects);
            return objects;
        }

        private static void Collect(GameObject gameObject, List<GameObject> objects)
        {
            if (!gameObject.activeSelf) return;
            objects.Add(gameObject);
            foreach (Transform child in gameObject.transform.Children) Collect(child.gameObject, objects);
        }

        private static void Broadcast(string message)
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject gameObject in Objects())
            {
                foreach (Component component in gameObject.Components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.Live) live.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in live) Begin(behaviour);
            foreach (MonoBehaviour behaviour in live)
            {
                if (!behaviour.Live) continue;
                Begin(behaviour);
                Call(behaviour, message);
            }
        }

        private static void Begin(MonoBehaviour behaviour)
        {
            if (!behaviour.Live || behaviour.Started) return;
            behaviour.Started = true;
            Call(behaviour, "Start");
        }

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            string key = type.FullName + "." + name + "/" + parameterCount;
            MethodInfo found;
            if (Methods.TryGetValue(key, out found)) return found;
            for (Type current = type; found == null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (MethodInfo method in current.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.Name == name && method.GetParameters().Length == parameterCount) found = method;
                }
            }
            Methods[key] = found;
            return found;
        }

        // Calls a script's message; what it throws is printed, as Unity's console does, and the frame goes on.
        internal static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            MethodInfo method = Find(behaviour.GetType(), name, args.Length);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine routine = new Coroutine { Owner = owner, Body = body };
            Routines.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            Routines.RemoveAll(routine => routine.Owner == owner);
        }

        private static void Resume(Predicate<Coroutine> ready)
        {
            foreach (Coroutine routine in Routines.ToArray())
            {
                if (Routines.Contains(routine) && ready(routine)) Step(routine);
            }
        }

        private static void Step(Coroutine routine)
        {
            bool running;
            try
            {
                running = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                running = false;
            }
            if (!running)
            {
                Routines.Remove(routine);
                return;
            }
            routine.Wait = routine.Body.Current;
            routine.Frame = _frame;
            WaitForSeconds seconds = routine.Wait as WaitForSeconds;
            if (seconds != null) routine.Until = Time.time + seconds.Seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Body;
        internal object Wait;
        internal int Frame;
        internal float Until;
    }
}

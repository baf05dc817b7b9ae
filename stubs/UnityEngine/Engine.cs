// A plain stand-in for the Unity engine, which can't run here: the frames that Unity runs, time,
// input and the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // The host's part: steps the scene's frames as Unity would.
    public static class Engine
    {
        /// <summary>
        /// Each frame lasts this step times Time.timeScale and runs FixedUpdate exactly once here,
        /// unlike Unity, whose frame time varies and which runs FixedUpdate zero or more times per
        /// frame.
        /// </summary>
        public const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, double at)> destroys = new List<(GameObject, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now;
        static int frame;

        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public double wakeAt;
            public int wakeFrame;
        }

        // A prefab is kept out of the scene: only its copies are found, stepped and hit.
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            now = 0;
            frame = 0;
            Time.timeScale = 1f;
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FixedStep); i++) Step();
        }

        public static void Step()
        {
            Input.NextFrame();
            GameObject[] scene = objects.ToArray();
            foreach (GameObject obj in scene)
            {
                if (obj.awoken || !obj.activeInHierarchy) continue;
                obj.awoken = true;
                foreach (MonoBehaviour behaviour in Behaviours(obj))
                {
                    Send(behaviour, "Awake");
                    if (behaviour.enabled) Send(behaviour, "OnEnable");
                }
            }
            foreach (MonoBehaviour behaviour in Running(scene))
            {
                if (behaviour.started) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // A behaviour switched on during this frame starts at the next one, before its first Update.
            foreach (MonoBehaviour behaviour in Running(scene)) if (behaviour.started) Send(behaviour, "FixedUpdate");
            foreach (MonoBehaviour behaviour in Running(scene)) if (behaviour.started) Send(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // Only destruction ends a coroutine here; Unity also stops an object's coroutines
                // when the object is deactivated.
                if (coroutine.owner.gameObject.destroyed) coroutines.Remove(coroutine);
                else if (frame >= coroutine.wakeFrame && now + 1e-6 >= coroutine.wakeAt)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine);
                }
            }
            foreach (GameObject obj in scene)
                foreach (Component component in obj.components)
                    if (component is AI.NavMeshAgent agent && agent.enabled && obj.activeInHierarchy && !obj.destroyed) agent.Move(Time.deltaTime);
            foreach (var due in destroys.ToArray())
            {
                if (due.at > now + 1e-6) continue;
                destroys.Remove(due);
                Remove(due.obj);
            }
            now += Time.deltaTime;
            frame++;
        }

        static void Remove(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children) Remove(child.gameObject);
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject obj)
        {
            foreach (Component component in obj.components.ToArray())
                if (component is MonoBehaviour behaviour) yield return behaviour;
        }

        // Enabled behaviours on awoken, active objects that are still in the scene.
        static IEnumerable<MonoBehaviour> Running(GameObject[] scene)
        {
            foreach (GameObject obj in scene)
                foreach (MonoBehaviour behaviour in Behaviours(obj))
                    if (behaviour.enabled && obj.awoken && obj.activeInHierarchy && !obj.destroyed) yield return behaviour;
        }

        // Messages are found by name, private ones too; an exception is written to the console and
        // the frame goes on, as Unity does.
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method == null) return;
            try { method.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return;
            }
            coroutine.wakeFrame = frame + 1;
            coroutine.wakeAt = now + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            coroutines.Add(coroutine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get { return Engine.FixedStep * timeScale; } }
    }

    public static class Input
    {
        static readonly HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        // The host presses a button; GetButtonDown is true for it in the next frame only.
        public static void Press(string button) { pressed.Add(button); }
        /// <summary>
        /// A button name that is not set up gives false here, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetButtonDown(string button) { return down.Contains(button); }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Clear()
        {
            down.Clear();
            pressed.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

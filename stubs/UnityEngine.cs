// Stand-in for the Unity engine, which is not on these machines: the members the project calls, and
// Engine, the host's part (a new scene, messages to all objects, the clock). Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HideInInspector : Attribute
    {
    }

    public struct Vector3
    {
        public static Vector3 zero { get { return new Vector3(); } }
    }

    public struct Quaternion
    {
        /// <summary>
        /// All zero here, unlike Unity's identity, whose w is 1.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Never returns max, unlike Unity's float Range, which includes it.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public class Object
    {
        /// <summary>
        /// Includes components on inactive objects, unlike Unity, which skips them.
        /// </summary>
        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// The copy keeps the original's name, where Unity appends "(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name);
            copy.components = original.components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform = copy.GetComponent<Transform>();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject _owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = _owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale;
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// Each yield must be a WaitForSeconds, since Resume casts it; yield return null throws
        /// here, where Unity waits a frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string _name)
        {
            name = _name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Finds inactive objects too, unlike Unity, which returns only active ones.
        /// </summary>
        public static GameObject Find(string _name)
        {
            return Engine.objects.Find(o => o.name == _name);
        }

        /// <summary>
        /// A missing receiver is skipped silently, where Unity by default logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component item in components.ToArray())
            {
                MethodInfo method = item.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null) method.Invoke(item, null);
            }
        }
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<(float due, IEnumerator routine)> waiting = new List<(float due, IEnumerator routine)>();
        static float time;

        public static void NewScene()
        {
            objects.Clear();
            waiting.Clear();
            time = 0;
        }

        public static void Send(string methodName)
        {
            foreach (GameObject item in objects.ToArray()) item.SendMessage(methodName);
        }

        // Runs the routine to its next WaitForSeconds and keeps it until then.
        internal static void Resume(IEnumerator _routine)
        {
            if (_routine.MoveNext()) waiting.Add((time + ((WaitForSeconds)_routine.Current).seconds, _routine));
        }

        public static void PassTime(float seconds)
        {
            float end = time + seconds;
            while (waiting.Any(w => w.due <= end))
            {
                var next = waiting.Where(w => w.due <= end).OrderBy(w => w.due).First();
                waiting.Remove(next);
                time = next.due;
                Resume(next.routine);
            }
            time = end;
        }
    }
}

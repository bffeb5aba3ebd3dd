// Stand-in for the Unity engine, not the engine: only the members that the project's scripts
// call, and Engine.Play for the host's part. It draws, sounds and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object { public string name; }

    public record struct Vector3(float x, float y, float z)
    {
        public override string ToString() => $"({x}, {y}, {z})";
    }
    public record struct Quaternion(float x, float y, float z, float w)
    {
        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new();
        public bool activeSelf { get; private set; } = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }
        public void SetActive(bool value) => activeSelf = value;
        // As in the engine, a script's Awake runs as it is added.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            if (component is MonoBehaviour script) Engine.Add(script);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }
    public class Transform : Component { public Vector3 position; public Quaternion rotation; }
    public class Rigidbody : Component { public bool isKinematic; }
    public class Behaviour : Component { public bool enabled = true; }
    public class AudioClip : Object { }

    // Records what it was asked to play, in order.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public List<AudioClip> played = new();
        public void Play() => played.Add(clip);
        public void PlayOneShot(AudioClip oneShot) => played.Add(oneShot);
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) => Engine.Run((IEnumerator)Engine.Call(this, methodName));
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time { public static float timeScale = 1; }

    // Kept in memory only.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new();
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManager.LoadScene(Array.IndexOf(SceneManager.sceneNames, name));
    }

    // The engine's frames, played by the host.
    public static class Engine
    {
        const double frame = 1.0 / 64;
        static double scaledTime;
        static readonly List<MonoBehaviour> unstarted = new();
        static readonly List<(IEnumerator routine, double due)> running = new();
        internal static int? pendingScene;

        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        internal static void Add(MonoBehaviour script)
        {
            unstarted.Add(script);
            Call(script, "Awake");
        }

        // Runs a coroutine up to its next yield; a WaitForSeconds holds it for that much scaled time.
        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                running.Add((routine, scaledTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        // Plays frames for the given seconds, at least one: each calls Start on scripts that have
        // not started, advances scaled time, resumes the coroutines that are due and then carries
        // out a pending scene load, which ends the old scene's coroutines.
        public static void Play(double seconds)
        {
            do
            {
                double step = Math.Min(frame, seconds);
                seconds -= step;
                StartScripts();
                scaledTime += step * Time.timeScale;
                foreach (var due in running.Where(c => c.due <= scaledTime).ToList())
                {
                    running.Remove(due);
                    Run(due.routine);
                }
                if (pendingScene is int index)
                {
                    pendingScene = null;
                    running.Clear();
                    unstarted.Clear();
                    SceneManager.Load(index);
                    StartScripts();
                }
            } while (seconds > 0);
        }

        static void StartScripts()
        {
            var scripts = unstarted.ToList();
            unstarted.Clear();
            foreach (var script in scripts) Call(script, "Start");
        }
    }
}

namespace UnityEngine.UI { }

namespace UnityEngine.SceneManagement
{
    public record struct Scene(int buildIndex, string name);

    public static class SceneManager
    {
        // The build's scene names by index, set by the host.
        public static string[] sceneNames = { };
        // Tells the host which scene to build.
        public static event Action<Scene> sceneLoaded;
        static Scene active;

        public static Scene GetActiveScene() => active;
        // Takes effect at the next frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        internal static void Load(int index)
        {
            active = new Scene(index, sceneNames[index]);
            sceneLoaded?.Invoke(active);
        }
    }
}

// A stand-in for the Unity engine, not the engine itself: the engine members that the scripts in
// src/ call, and the engine's own part that runs them (frames, Start/Update, trigger messages,
// prefabs, scenes). The host, example/, builds the scenes in code and sets the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float t) => new Vector3(a.x * t, a.y * t, a.z * t);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    /// <summary>
    /// Prints only x and y, with up to two decimals, unlike Unity, whose Vector3 text also shows z.
    /// </summary>
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public struct Quaternion { public static Quaternion identity; }

public class Transform
{
    public readonly GameObject gameObject;
    public Transform parent;
    internal readonly List<Transform> children = new();
    // The position relative to the parent, so that a child moves with it.
    internal Vector3 local;
    public Vector3 localScale = new Vector3(1, 1, 1);

    internal Transform(GameObject gameObject) { this.gameObject = gameObject; }

    public Vector3 position
    {
        get => parent == null ? local : parent.position + local;
        set => local = parent == null ? value : value - parent.position;
    }

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
        position = world;
    }
}

public class GameObject
{
    public string tag;
    public readonly Transform transform;
    public bool activeSelf = true;
    public Collider collider;
    public readonly List<MonoBehaviour> scripts = new();

    // A new object joins the scene, unless it is a prefab or a prefab's child.
    public GameObject(string tag = "Untagged", GameObject parent = null, bool prefab = false)
    {
        this.tag = tag;
        transform = new Transform(this);
        transform.SetParent(parent?.transform);
        if (!prefab && (parent == null || Engine.objects.Contains(parent))) Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        T script = new T { gameObject = this };
        scripts.Add(script);
        return script;
    }

    // Gives the object a trigger box of this size around its position.
    public GameObject Box(float width, float height)
    {
        collider = new Collider { gameObject = this, size = new Vector3(width, height, 0) };
        return this;
    }
}

public class Collider
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public Vector3 size;

    internal bool Touches(Collider other)
    {
        Vector3 gap = transform.position - other.transform.position;
        return Math.Abs(gap.x) < (size.x + other.size.x) / 2 && Math.Abs(gap.y) < (size.y + other.size.y) / 2;
    }
}

public class Collision { public GameObject gameObject; }

public class MonoBehaviour
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    internal bool started;

    /// <summary>
    /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = Engine.Copy(original, null);
        copy.transform.position = position;
        return copy;
    }

    /// <summary>
    /// Takes the object and its children out of the scene at once, unlike Unity, which destroys an
    /// object only after the current frame's updates.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.transform.SetParent(null);
        Engine.Remove(obj);
    }

    // Like Unity, finds Start, Update and OnTrigger* by name, private or not.
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    internal MonoBehaviour CopyTo(GameObject owner)
    {
        MonoBehaviour copy = (MonoBehaviour)MemberwiseClone();
        copy.gameObject = owner;
        copy.started = false;
        return copy;
    }
}

// The engine's own part, driven by the host: the scene's objects, scene loading and frames.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    public static Action[] scenes;
    public static int scene;
    internal static int? pending;
    static HashSet<(Collider, Collider)> touching = new();

    public static void Load(int index)
    {
        objects.Clear();
        touching.Clear();
        scene = index;
        scenes[index]();
    }

    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        List<GameObject> live = objects.Where(o => o.activeInHierarchy).ToList();
        // Triggers come first, as in Unity; each pair's messages go first to the object made earlier.
        List<Collider> boxes = live.Where(o => o.collider != null).Select(o => o.collider).ToList();
        HashSet<(Collider, Collider)> now = new();
        // Any two boxes are tested and messaged, unlike Unity, which needs a Rigidbody on one of
        // the pair and a collider marked as a trigger.
        for (int i = 0; i < boxes.Count; i++)
            for (int j = i + 1; j < boxes.Count; j++)
                if (boxes[i].Touches(boxes[j]))
                {
                    now.Add((boxes[i], boxes[j]));
                    Message(boxes[i], boxes[j], touching.Contains((boxes[i], boxes[j])) ? "OnTriggerStay" : "OnTriggerEnter");
                }
        foreach ((Collider a, Collider b) in touching.Except(now)) Message(a, b, "OnTriggerExit");
        touching = now;
        foreach (GameObject o in live)
            foreach (MonoBehaviour script in o.scripts)
            {
                if (!objects.Contains(o) || !o.activeInHierarchy) break;
                if (!script.started)
                {
                    script.started = true;
                    script.Send("Start");
                }
                script.Send("Update");
            }
        Input.pressed.Clear();
        Input.click = false;
        if (pending is int next)
        {
            pending = null;
            Load(next);
        }
    }

    static void Message(Collider a, Collider b, string message)
    {
        foreach (MonoBehaviour script in a.gameObject.scripts) script.Send(message, b);
        foreach (MonoBehaviour script in b.gameObject.scripts) script.Send(message, a);
    }

    internal static GameObject Copy(GameObject original, GameObject parent)
    {
        GameObject copy = new GameObject(original.tag, parent) { activeSelf = original.activeSelf };
        copy.transform.local = original.transform.local;
        copy.transform.localScale = original.transform.localScale;
        if (original.collider != null) copy.Box(original.collider.size.x, original.collider.size.y);
        foreach (MonoBehaviour script in original.scripts) copy.scripts.Add(script.CopyTo(copy));
        foreach (Transform child in original.transform.children) Copy(child.gameObject, copy);
        return copy;
    }

    internal static void Remove(GameObject obj)
    {
        objects.Remove(obj);
        foreach (Transform child in obj.transform.children) Remove(child.gameObject);
    }
}

public enum KeyCode { W, A, S, D, Space }

// Set by the host for a frame; pressed keys and clicks last that frame.
public static class Input
{
    public static readonly HashSet<KeyCode> held = new(), pressed = new();
    public static bool click;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    public static bool GetMouseButtonDown(int button) => button == 0 && click;
}

public static class Time { public static float deltaTime; }

/// <summary>
/// A fixed 800, unlike Unity, where it is the current screen or window width in pixels.
/// </summary>
public static class Screen { public static int width = 800; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

// Kept in memory for the run.
public static class PlayerPrefs
{
    static readonly Dictionary<string, float> floats = new();
    public static float GetFloat(string key, float defaultValue = 0) => floats.TryGetValue(key, out float value) ? value : defaultValue;
    public static void SetFloat(string key, float value) => floats[key] = value;
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int min, int max) => random.Next(min, max);
}

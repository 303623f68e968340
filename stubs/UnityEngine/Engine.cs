// Stand-in for the Unity engine, not the engine: only the members that the game's scripts call, plus
// a frame loop, a plain box physics step, sound timing and input that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>
/// The frame loop: each frame is a fixed 0.02 s step. The host starts a fresh scene and runs
/// frames here.
/// </summary>
public static class Engine
{
    public const float step = 0.02f;
    public static readonly List<GameObject> objects = new();

    /// <summary>Empties the scene: no objects, keys or axes held, timeScale 1, not quitting.</summary>
    public static void NewScene()
    {
        objects.Clear();
        Input.keys.Clear();
        Input.ResetInputAxes();
        Time.timeScale = 1;
        Application.isQuitting = false;
    }

    /// <summary>Runs one frame: Start, the physics step, Update, sound timing, then lets go of keys.</summary>
    public static void Frame()
    {
        foreach (var behaviour in Behaviours().Where(b => !b.started).ToList())
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        Physics();
        foreach (var behaviour in Behaviours().ToList())
        {
            if (behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
        }
        foreach (var sound in objects.SelectMany(o => o.components.OfType<AudioSource>()))
        {
            sound.remaining -= step;
        }
        Input.keys.Clear();
    }

    static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy);

    static IEnumerable<MonoBehaviour> Behaviours() => Active().SelectMany(o => o.components.OfType<MonoBehaviour>());

    // The scripts' messages are private, so they are found by name.
    static void Send(Component target, string message, params object[] args) =>
        target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(target, args);

    /// <summary>
    /// Moves every body by its velocity; a body that is not kinematic and overlaps another box is
    /// pushed out along the axis of least overlap, bounces on it and sends OnCollisionEnter2D.
    /// </summary>
    static void Physics()
    {
        var bodies = Active().SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList();
        foreach (var body in bodies)
        {
            body.transform.position.x += body.velocity.x * step * Time.timeScale;
            body.transform.position.y += body.velocity.y * step * Time.timeScale;
        }
        var boxes = Active().SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
        foreach (var body in bodies.Where(b => !b.isKinematic))
        {
            var box = body.gameObject.GetComponent<BoxCollider2D>();
            if (box == null) continue;
            foreach (var other in boxes.Where(o => o != box))
            {
                Vector3 d = body.transform.position - other.transform.position;
                float overX = (box.size.x + other.size.x) / 2 - Math.Abs(d.x);
                float overY = (box.size.y + other.size.y) / 2 - Math.Abs(d.y);
                if (overX <= 0 || overY <= 0) continue;
                if (overX < overY)
                {
                    body.transform.position.x += Math.Sign(d.x) * overX;
                    body.velocity.x = -body.velocity.x;
                }
                else
                {
                    body.transform.position.y += Math.Sign(d.y) * overY;
                    body.velocity.y = -body.velocity.y;
                }
                Collide(body.gameObject, other.gameObject);
                Collide(other.gameObject, body.gameObject);
            }
        }
    }

    static void Collide(GameObject self, GameObject other)
    {
        foreach (var behaviour in self.components.OfType<MonoBehaviour>())
        {
            Send(behaviour, "OnCollisionEnter2D", new Collision2D { gameObject = other });
        }
    }
}

/// <summary>An object of the scene: a name, a tag, an active flag, a transform and components.</summary>
public class GameObject
{
    public string name;
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    /// <summary>Active, and so is every parent.</summary>
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value) => activeSelf = value;

    public bool CompareTag(string tag) => this.tag == tag;
}

/// <summary>Anything attached to a GameObject.</summary>
public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

/// <summary>Position and parent of an object.</summary>
public class Transform : Component
{
    public Vector3 position;
    public Transform parent;
}

/// <summary>A script: the frame loop calls its Start, Update and OnCollisionEnter2D.</summary>
public class MonoBehaviour : Component
{
    internal bool started;
}

/// <summary>A body moved by the physics step; a kinematic one is never pushed.</summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1;
    public bool isKinematic;

    /// <summary>A force over one step: velocity += force / mass x 0.02.</summary>
    public void AddForce(Vector2 force)
    {
        velocity.x += force.x / mass * Engine.step;
        velocity.y += force.y / mass * Engine.step;
    }
}

/// <summary>A box of the given size around its object's position.</summary>
public class BoxCollider2D : Component
{
    public Vector2 size = new Vector2(1, 1);
}

/// <summary>The other object of a collision.</summary>
public class Collision2D
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
}

/// <summary>Plays a silent clip of clipLength seconds of frame time; each start prints a line.</summary>
public class AudioSource : Component
{
    public float clipLength;
    internal float remaining;

    public bool isPlaying => remaining > 0;

    public void Play()
    {
        remaining = clipLength;
        Console.WriteLine("sound: " + gameObject.name);
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0, 0);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static float Min(float a, float b) => Math.Min(a, b);
}

public static class Random
{
    static readonly System.Random source = new();

    public static float value => (float)source.NextDouble();

    public static float Range(float min, float max) => min + value * (max - min);
}

/// <summary>Keys pressed for one frame and axes held, both set by the host.</summary>
public static class Input
{
    internal static readonly HashSet<string> keys = new();
    static readonly Dictionary<string, float> axes = new();

    public static bool GetKeyDown(string name) => keys.Contains(name);

    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

    public static void ResetInputAxes() => axes.Clear();

    /// <summary>Host: the key is down during the next frame.</summary>
    public static void PressKey(string name) => keys.Add(name);

    /// <summary>Host: the axis holds this value until it is set again or reset.</summary>
    public static void HoldAxis(string axisName, float value) => axes[axisName] = value;
}

public static class Time
{
    public static float timeScale = 1;
}

public static class Application
{
    /// <summary>Set by Quit; the host ends after that frame.</summary>
    public static bool isQuitting { get; internal set; }

    public static void Quit() => isQuitting = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

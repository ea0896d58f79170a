// Stands in for Unity's core scripting API (UnityEngine): objects, components, transforms, math types and the
// player's services. Player.cs runs them on simulated frames. Only what the project's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static GameObject Instantiate(GameObject original) => Player.Clone(original);

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = Player.Clone(original);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    public static void Destroy(Object obj) => Player.Destroy(obj);

    public static T FindObjectOfType<T>() where T : Component =>
        Player.Objects().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true, asset;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        // Every new GameObject gets a RectTransform in this stub, unlike Unity, where a plain
        // GameObject gets a Transform and only UI objects get a RectTransform.
        transform = new RectTransform();
        Attach(transform);
        Player.roots.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf => active;
    public bool activeInHierarchy => active && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        active = value;
        Player.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (GetComponent(required.type) == null) AddComponent(required.type);
        Component component = (Component)Activator.CreateInstance(type);
        Attach(component);
        Player.Refresh(this);
        return component;
    }

    internal void Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

    public static GameObject Find(string path)
    {
        int cut = path.IndexOf('/');
        if (cut < 0) return Player.Objects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
        foreach (GameObject root in Player.roots.ToList())
        {
            Transform found = root.name == path.Substring(0, cut) ? root.transform.Find(path.Substring(cut + 1)) : null;
            if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
        }
        return null;
    }
}

public class Component : Object
{
    internal bool awoken, live, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    /// <summary>
    /// Inactive children are included here, unlike Unity's GetComponentsInChildren, which skips
    /// them unless asked to include inactive ones.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => transform.Walk().SelectMany(t => t.gameObject.components).OfType<T>().ToArray();

    internal Component Copy() => (Component)MemberwiseClone();
}

public class Transform : Component, IEnumerable
{
    Transform _parent;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

    public Transform parent => _parent;

    public void SetParent(Transform newParent, bool worldPositionStays = true)
    {
        Vector3 keptPosition = position;
        float keptAngle = angle;
        if (_parent != null) _parent.children.Remove(this); else Player.roots.Remove(gameObject);
        _parent = newParent;
        if (_parent != null) _parent.children.Add(this); else Player.roots.Add(gameObject);
        if (worldPositionStays)
        {
            position = keptPosition;
            localEulerAngles.z = keptAngle - (_parent == null ? 0 : _parent.angle);
        }
        Player.Refresh(gameObject);
    }

    /// <summary>
    /// World position here only adds local offsets up the parent chain and ignores the parents'
    /// rotation and scale, which Unity applies.
    /// </summary>
    public Vector3 position
    {
        get => _parent == null ? localPosition : _parent.position + localPosition;
        set => localPosition = _parent == null ? value : value - _parent.position;
    }

    float angle => (_parent == null ? 0 : _parent.angle) + localEulerAngles.z;

    public Vector3 eulerAngles => new Vector3(0, 0, (angle % 360 + 360) % 360);

    public Quaternion rotation
    {
        get => Quaternion.AboutZ(angle);
        set => localEulerAngles.z = value.AngleZ - (_parent == null ? 0 : _parent.angle);
    }

    /// <summary>
    /// Only the z angle turns and the x and y arguments are ignored, unlike Unity, which rotates
    /// about all three axes.
    /// </summary>
    public void Rotate(float x, float y, float z) => localEulerAngles.z += z;

    public Transform Find(string path)
    {
        Transform found = this;
        foreach (string part in path.Split('/'))
        {
            found = found.children.FirstOrDefault(child => child.name == part);
            if (found == null) return null;
        }
        return found;
    }

    public Transform FindChild(string path) => Find(path);

    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.ToList().SelectMany(child => child.Walk()));

    internal void CopyFrom(Transform other, Transform newParent)
    {
        if (newParent != null)
        {
            Player.roots.Remove(gameObject);
            _parent = newParent;
            newParent.children.Add(this);
        }
        localPosition = other.localPosition;
        localEulerAngles = other.localEulerAngles;
        localScale = other.localScale;
        ((RectTransform)this).sizeDelta = ((RectTransform)other).sizeDelta;
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}

public class Behaviour : Component
{
    bool _enabled = true;
    public bool enabled { get => _enabled; set { _enabled = value; Player.Refresh(gameObject); } }
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
    public static void print(object message) => Debug.Log(message);
}

public class Canvas : Behaviour
{
    public string sortingLayerName = "Default";
    public int sortingOrder;
}

public class ParticleSystem : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Sprite : Object { }

public class TextAsset : Object
{
    public TextAsset(string text) { this.text = text; }
    public string text { get; }
}

[AttributeUsage(AttributeTargets.Field)]
public class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public RequireComponent(Type type) { this.type = type; }
    public Type type { get; }
}

public class WaitForSeconds
{
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
    internal float seconds;
}

public class WaitForEndOfFrame { }

public abstract class CustomYieldInstruction
{
    public abstract bool keepWaiting { get; }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public override string ToString() => $"({x}, {y}, {z})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    internal static Quaternion AboutZ(float degrees) => new Quaternion(0, 0, MathF.Sin(degrees * MathF.PI / 360), MathF.Cos(degrees * MathF.PI / 360));
    internal float AngleZ => MathF.Atan2(z, w) * 360 / MathF.PI;
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf
{
    public static float Max(float a, float b) => Math.Max(a, b);
    public static float Min(float a, float b) => Math.Min(a, b);
}

public static class Time
{
    public static float deltaTime => Player.FrameTime;
    public static float time { get; internal set; }
}

public static class Debug
{
    public static bool isDebugBuild { get; internal set; } = true;
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    /// <summary>
    /// Only writes the URL to the console, where Unity would open it.
    /// </summary>
    public static void OpenURL(string url) => Debug.Log("open url: " + url);
}

public static class Screen
{
    /// <summary>
    /// The screen is a fixed 1280 by 720, unlike Unity, which reports the real window size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
}

public class Camera
{
    public static Camera main { get; } = new Camera();
    /// <summary>
    /// Maps one world unit to 100 pixels around the screen centre with no camera position or
    /// projection, unlike Unity's camera.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x * 100 + Screen.width / 2, p.y * 100 + Screen.height / 2, p.z);
}

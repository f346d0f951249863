// Stand-in for the game engine (namespace UnityEngine), not the engine: no renderer, physics or
// editor. It keeps objects, components, their hierarchy and time; with EngineLoop a host (the
// example, a test) plays the engine's part: start messages, frames and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    internal float destroyAt = float.PositiveInfinity;

    public virtual string name { get; set; }

    internal virtual bool Alive => Time.time < destroyAt;

    public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;

    // As in the engine, a destroyed object equals null.
    public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;

    public static bool operator !=(Object a, Object b) => !(a == b);

    public static T FindObjectOfType<T>() where T : Object => GameObject.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

    public static T Instantiate<T>(T original) where T : Component => (T)Copy(original.gameObject, null)[original];

    /// <summary>
    /// Unlike Unity, the copy keeps the original's name with no Clone suffix and gets no Awake or
    /// OnEnable.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Transform parent) => (GameObject)Copy(original, parent)[original];

    /// <summary>
    /// Here an object counts as dead once Time.time reaches destroyAt, so Destroy with no delay
    /// makes it read as null at once, whereas Unity waits until the current frame ends.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => obj.destroyAt = Time.time + t;

    // Copies the object with its components and children; references into the original point
    // at the copy.
    private static Dictionary<Object, Object> Copy(GameObject original, Transform parent)
    {
        var map = new Dictionary<Object, Object>();
        Collect(original, map);
        foreach (var copy in map.Values)
        {
            for (var t = copy.GetType(); t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Declared)) f.SetValue(copy, Remap(f.GetValue(copy), map));
            }
        }

        var root = (GameObject)map[original];
        root.transform.parentField = null;
        root.transform.parent = parent;
        GameObject.all.AddRange(map.Values.OfType<GameObject>());
        return map;
    }

    private static void Collect(GameObject go, Dictionary<Object, Object> map)
    {
        foreach (var o in go.components.Prepend<Object>(go)) map[o] = (Object)o.MemberwiseClone();
        foreach (var child in go.transform.children) Collect(child.gameObject, map);
    }

    private static object Remap(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
        if (value is Delegate) return null;
        if (!(value is IList list)) return value;
        var copied = list is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType(), list);
        for (int i = 0; i < copied.Count; i++) copied[i] = Remap(copied[i], map);
        return copied;
    }
}

public class GameObject : Object
{
    internal static List<GameObject> all = new List<GameObject>();
    internal List<Component> components = new List<Component>();
    public Transform transform;

    public GameObject(string name = "GameObject", params Type[] components)
    {
        this.name = name;
        transform = (Transform)AddComponent(typeof(Transform));
        foreach (var type in components) AddComponent(type);
        all.Add(this);
    }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    internal override bool Alive => base.Alive && (transform.parent == null || transform.parent.gameObject.Alive);

    internal static List<GameObject> Live() => all.Where(g => g.Alive && g.activeInHierarchy).ToList();

    /// <summary>
    /// Unlike Unity, no Awake or OnEnable is sent here; StartLevel sends them later.
    /// </summary>
    public Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        // As the engine's serialization does, public lists and arrays start empty, not null.
        foreach (var f in type.GetFields().Where(f => !f.IsStatic && f.GetValue(component) == null && typeof(IList).IsAssignableFrom(f.FieldType)))
        {
            f.SetValue(component, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Only this object's own components get OnEnable or OnDisable, whatever the parents' state;
    /// Unity also messages children whose active state in the hierarchy changes.
    /// </summary>
    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        activeSelf = value;
        SendMessage(value ? "OnEnable" : "OnDisable");
    }

    // Calls the method of that name, private ones too, on each component that has it.
    public void SendMessage(string methodName, object value = null)
    {
        // A missing receiver is skipped silently here, while Unity reports an error by default.
        foreach (var c in components.ToList()) Invoke(c, methodName, value);
    }

    internal static void Invoke(Component c, string methodName, object value)
    {
        for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
        {
            var m = t.GetMethod(methodName, Declared);
            if (m == null) continue;
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            return;
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    internal override bool Alive => base.Alive && gameObject.Alive;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(transform, includeInactive).OfType<T>().ToArray();

    public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren(transform, includeInactive).FirstOrDefault(type.IsInstanceOfType);

    private static IEnumerable<Component> InChildren(Transform t, bool includeInactive) =>
        !t.gameObject.Alive || !includeInactive && !t.gameObject.activeSelf ? Enumerable.Empty<Component>()
            : t.gameObject.components.Concat(t.children.SelectMany(c => InChildren(c, includeInactive)));
}

public class Transform : Component
{
    internal Transform parentField;
    internal List<Transform> children = new List<Transform>();
    /// <summary>
    /// A plain field: moving a parent does not move its children, unlike Unity.
    /// </summary>
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Transform parent
    {
        get => parentField;
        set
        {
            parentField?.children.Remove(this);
            parentField = value;
            value?.children.Add(this);
        }
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;

    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
}

public class Behaviour : Component { public bool enabled = true; }

public class Coroutine
{
    internal IEnumerator routine;
    internal MonoBehaviour owner;
}

public class MonoBehaviour : Behaviour
{
    internal static List<Coroutine> running = new List<Coroutine>();

    /// <summary>
    /// Here every yield, whatever it returns, resumes on the next frame; Unity waits on the yielded
    /// value, as with WaitForSeconds.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var c = new Coroutine { routine = routine, owner = this };
        if (routine.MoveNext()) running.Add(c);
        return c;
    }

    public void StopCoroutine(Coroutine c) => running.Remove(c);
}

public static class EngineLoop
{
    /// <summary>
    /// Every component gets all three messages, enabled or not, unlike Unity, which sends no
    /// OnEnable or Start to disabled behaviours.
    /// </summary>
    public static void StartLevel()
    {
        foreach (var message in new[] { "Awake", "OnEnable", "Start" })
        {
            foreach (var go in GameObject.Live()) go.SendMessage(message);
        }
    }

    // Advances time, sends Update to enabled behaviours, then resumes coroutines.
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        Time.unscaledTime += deltaTime;
        Time.realtimeSinceStartup += deltaTime;
        foreach (var b in GameObject.Live().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled)) GameObject.Invoke(b, "Update", null);
        foreach (var c in MonoBehaviour.running.ToList())
        {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) MonoBehaviour.running.Remove(c);
        }
    }
}

public static class Time { public static float time, unscaledTime, realtimeSinceStartup, deltaTime; }

public static class Application
{
    public static int loadedLevel;

    public static void LoadLevel(int index)
    {
        // Only clears the level; no scene objects are loaded, unlike Unity.
        GameObject.all.ForEach(go => Object.Destroy(go));
        GameObject.all.Clear();
        MonoBehaviour.running.Clear();
        loadedLevel = index;
    }
}

public static class PlayerPrefs
{
    private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

    /// <summary>
    /// Kept in memory only; Unity saves these across runs.
    /// </summary>
    public static int GetInt(string key) => ints.GetValueOrDefault(key);

    public static void SetInt(string key, int value) => ints[key] = value;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
}

public static class Mathf { public static float Pow(float f, float p) => MathF.Pow(f, p); }

public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public class Animator : Behaviour { public void SetTrigger(string trigger) => Debug.Log(name + ": animation " + trigger); }

public enum RigidbodyConstraints { None, FreezeAll }

public class Rigidbody : Component { public RigidbodyConstraints constraints; }

public class CharacterController : Component { public bool enabled = true; }

public class Collider : Component { }

public class Collision { public GameObject gameObject; }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

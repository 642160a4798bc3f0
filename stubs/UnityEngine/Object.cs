// A plain stand-in for the Unity engine (not rebuilt): objects, components and the scene hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    public string name;
    internal bool destroyed;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      var source = original as GameObject ?? ((Component)original).gameObject;
      // The clone starts active even when the source is inactive, and children are not copied,
      // unlike Unity, which keeps the source's active state and clones the whole hierarchy.
      var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
      // Components are shallow copies, so their fields still refer to the source's objects; Unity
      // remaps references that point inside the cloned object to the clone.
      foreach (var c in source.components.Skip(1)) clone.Add(c.Copy());
      clone.transform.localScale = source.transform.localScale;
      clone.transform.position = position;
      clone.transform.rotation = rotation;
      foreach (var b in clone.GetComponents<MonoBehaviour>()) Engine.Wake(b);
      return original is Component component ? clone.components[source.components.IndexOf(component)] : clone;
    }

    public static void Destroy(GameObject obj, float t = 0f) => Engine.Run(null, Engine.DestroyAfter(obj, t));

    static bool Dead(Object o) => o is null || (o is Component c ? c.gameObject.destroyed : o.destroyed);
    public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();
  }

  public class GameObject : Object {
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new List<Component>();
    public Transform transform { get; }

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) {
      this.name = name;
      transform = Add(new Transform());
      Engine.objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component, new() => Add(new T());
    internal T Add<T>(T c) where T : Component {
      c.gameObject = this;
      components.Add(c);
      return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    /// <summary>
    /// Also searches inactive children, unlike Unity's default, which skips components on inactive
    /// objects.
    /// </summary>
    public T GetComponentInChildren<T>() where T : class =>
      GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    public void SendMessage(string methodName, object value) {
      // A method no script has is ignored, unlike Unity's default, which logs an error when no
      // receiver exists.
      foreach (var b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
    }

    public static GameObject Find(string name) => Active().FirstOrDefault(o => o.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(o => o.tag == tag).ToArray();
    static IEnumerable<GameObject> Active() => Engine.objects.Where(o => o.activeInHierarchy);
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    internal virtual Component Copy() => (Component)MemberwiseClone();
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    internal bool awoken, started;
    static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

    // Calls one of the script's own methods by name, as Unity calls Awake, Update or OnTriggerEnter2D.
    internal void Call(string name, params object[] args) {
      var key = (GetType(), name);
      if (!methods.TryGetValue(key, out var method))
        methods[key] = method = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Run(this, Repeat(methodName, time, repeatRate));
    IEnumerator Repeat(string methodName, float time, float repeatRate) {
      yield return new WaitForSeconds(time);
      while (true) {
        Call(methodName);
        yield return new WaitForSeconds(repeatRate);
      }
    }

    internal override Component Copy() {
      var b = (MonoBehaviour)base.Copy();
      b.awoken = b.started = false;
      return b;
    }
  }

  public class WaitForSeconds {
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
  }

  public class Transform : Component {
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new Vector3(1, 1, 1);

    public Vector3 position {
      // Ignores the parent's localScale, unlike Unity, where a scaled parent scales its children's
      // offsets.
      get => parentTransform is null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
      set => localPosition = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
    }
    public Quaternion rotation {
      get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
      set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
    }
    public Vector3 eulerAngles {
      get => rotation.eulerAngles;
      set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;

    public Transform parent {
      get => parentTransform;
      set {
        var worldPosition = position;
        var worldRotation = rotation;
        parentTransform?.children.Remove(this);
        parentTransform = value;
        parentTransform?.children.Add(this);
        position = worldPosition;
        rotation = worldRotation;
      }
    }
    public Transform GetChild(int index) => children[index];
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
  }
}

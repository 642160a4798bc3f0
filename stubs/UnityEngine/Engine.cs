// A plain stand-in for the Unity engine (not rebuilt): the frame loop, time, input, screen, levels and console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  // The engine's part: the host sets buildLevel, calls Load for the first level, then Frame for each frame.
  public static class Engine {
    public static Action<int> buildLevel;
    public static readonly List<GameObject> objects = new List<GameObject>();
    internal static int pendingLevel = -1;
    static readonly List<GameObject> doomed = new List<GameObject>();
    static readonly List<Routine> routines = new List<Routine>();

    class Routine {
      public MonoBehaviour owner;
      public IEnumerator steps;
      public float wait;
    }

    internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();

    internal static void Wake(MonoBehaviour b) {
      b.awoken = true;
      b.Call("Awake");
    }

    internal static void Run(MonoBehaviour owner, IEnumerator steps) {
      var routine = new Routine { owner = owner, steps = steps };
      if (Step(routine)) routines.Add(routine);
    }

    static bool Step(Routine routine) {
      if (!routine.steps.MoveNext()) return false;
      routine.wait = routine.steps.Current is WaitForSeconds w ? w.seconds : 0f;
      return true;
    }

    internal static IEnumerator DestroyAfter(GameObject obj, float t) {
      if (t > 0) yield return new WaitForSeconds(t);
      doomed.Add(obj);
    }

    public static void Frame(float seconds) {
      Time.deltaTime = seconds * Time.timeScale;
      foreach (var b in Live<MonoBehaviour>()) if (!b.awoken) Wake(b);
      foreach (var b in Live<MonoBehaviour>()) if (!b.started && b.enabled) { b.started = true; b.Call("Start"); }
      if (Time.timeScale > 0) {
        foreach (var b in Live<MonoBehaviour>()) if (b.started && b.enabled) b.Call("FixedUpdate");
        foreach (var rb in Live<Rigidbody2D>()) rb.Step(Time.deltaTime);
      }
      foreach (var b in Live<MonoBehaviour>()) if (b.started && b.enabled) b.Call("Update");
      foreach (var routine in routines.ToList()) {
        if (routine.owner?.gameObject.destroyed == true || ((routine.wait -= Time.deltaTime) <= 0 && !Step(routine))) routines.Remove(routine);
      }
      Input.keysDown.Clear();
      while (doomed.Count > 0) {
        var obj = doomed[0];
        doomed.RemoveAt(0);
        Kill(obj);
      }
      if (pendingLevel >= 0) Load(pendingLevel);
    }

    // Destroys every object of the level, then has the host build the given one.
    public static void Load(int level) {
      foreach (var obj in objects.ToList()) Kill(obj);
      objects.Clear();
      routines.Clear();
      doomed.Clear();
      pendingLevel = -1;
      Application.loadedLevel = level;
      buildLevel(level);
    }

    static void Kill(GameObject obj) {
      if (obj.destroyed) return;
      foreach (var child in obj.transform.children.ToList()) Kill(child.gameObject);
      foreach (var b in obj.GetComponents<MonoBehaviour>()) if (b.awoken) b.Call("OnDestroy");
      obj.destroyed = true;
      obj.transform.parent?.children.Remove(obj.transform);
      objects.Remove(obj);
    }
  }

  public static class Time {
    public static float deltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
  }

  public enum KeyCode { R, Escape, Q }

  // The host sets the device state; keysDown holds the keys pressed in this frame.
  public static class Input {
    public static Vector3 mousePosition { get; set; }
    public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    public static readonly HashSet<string> buttons = new HashSet<string>();
    public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    /// <summary>
    /// Returns the host's value as set, or 0 for an unset axis; Unity's GetAxis for keyboard axes
    /// eases toward the pressed value over several frames instead.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
  }

  public static class Screen {
    public static int width, height;
  }

  public static class Application {
    public static int loadedLevel { get; internal set; }
    public static event Action quitting;
    public static void LoadLevel(int index) => Engine.pendingLevel = index;
    public static void Quit() => quitting?.Invoke();
  }

  public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine(message);
  }

  public enum CursorMode { Auto }

  public class Texture2D : Object { }

  public static class Cursor {
    public static Texture2D texture { get; private set; }
    /// <summary>
    /// Keeps the texture for Show and ignores hotspot and cursorMode, which Unity uses to place and
    /// draw the cursor.
    /// </summary>
    public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
  }
}

// A plain stand-in for the Unity engine (not rebuilt): camera, 2D physics, animation, audio and UI components.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Camera : Behaviour {
    public float orthographicSize = 5f;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    public float aspect => (float)Screen.width / Screen.height;

    // Orthographic: a screen pixel to the world around the camera; z is the camera's z plus the point's.
    public Vector3 ScreenToWorldPoint(Vector3 position) {
      var c = transform.position;
      return new Vector3(c.x + (2 * position.x / Screen.width - 1) * orthographicSize * aspect,
                         c.y + (2 * position.y / Screen.height - 1) * orthographicSize,
                         c.z + position.z);
    }
  }

  // No collision detection: contacts come from the host.
  public class Rigidbody2D : Component {
    public float mass = 1f, drag, angularVelocity;
    public Vector2 velocity;
    Vector2 force;

    public void AddForce(Vector2 force) => this.force += force;

    internal void Step(float dt) {
      velocity = (velocity + force * (dt / mass)) * (1f / (1f + drag * dt));
      force = Vector2.zero;
      transform.position += (Vector3)(velocity * dt);
    }
  }

  public class Collider2D : Behaviour { }
  public class CircleCollider2D : Collider2D { }
  public class EdgeCollider2D : Collider2D { }
  public class BoxCollider2D : Collider2D { }

  public static class Physics2D {
    /// <summary>
    /// Tests only each collider's object position against the radius, unlike Unity, which tests the
    /// collider's shape, so a large collider centred outside the circle is missed here.
    /// </summary>
    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
      Engine.Live<Collider2D>().Where(c => c.enabled && ((Vector2)c.transform.position - point).magnitude <= radius).ToArray();
  }

  public class Animator : Behaviour {
    Dictionary<string, bool> parameters = new Dictionary<string, bool>();
    public void SetBool(string name, bool value) => parameters[name] = value;
    /// <summary>
    /// The trigger stays set until SetBool changes it, unlike Unity, where a trigger resets once a
    /// transition uses it.
    /// </summary>
    public void SetTrigger(string name) => parameters[name] = true;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name);

    internal override Component Copy() {
      var a = (Animator)base.Copy();
      a.parameters = new Dictionary<string, bool>(parameters);
      return a;
    }
  }

  public class AudioClip : Object { }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = enabled;
    public void Stop() => isPlaying = false;
    public void Pause() => isPlaying = false;
  }
}

namespace UnityEngine.UI {
  public class Text : Behaviour {
    public string text;
  }

  public class Slider : Behaviour {
    public float value, maxValue;
  }
}

namespace UnityEngine.Audio {
  public class AudioMixer : Object {
    readonly Dictionary<string, float> exposed = new Dictionary<string, float>();
    public AudioMixer(params string[] exposedNames) {
      foreach (var n in exposedNames) exposed[n] = 0f;
    }
    public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    public bool SetFloat(string name, float value) {
      if (!exposed.ContainsKey(name)) return false;
      exposed[name] = value;
      return true;
    }
  }
}

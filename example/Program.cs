// Plays the Unity engine's part for the game's scripts: sets the screen, loads level 0, runs 0.02 s frames and
// turns each line of standard input into input from a device or a contact from the physics engine.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Runs the game from standard input: the loop feeds each line to Host.Command until input ends or
// Application.Quit fires the quitting event, which sets the quit flag. Host.Start resets screen
// size, time scale and input, points Engine.buildLevel at Levels.Build and loads level 0. Command
// splits a line on spaces and Run dispatches on the first word; wait, key and touch advance frames
// of 0.02 s, while move, mouse and fire only change input state read in later frames, and click
// calls a menu method at once.
bool quit = false;
Application.quitting += () => quit = true;
Host.Start(0);
for (string line; !quit && (line = Console.ReadLine()) != null;) Host.Command(line);

public static class Host {
  const float frame = 0.02f;

  public static void Start(int level) {
    Screen.width = 1920;
    Screen.height = 1080;
    Time.timeScale = 1f;
    // Axes and held buttons are cleared here; keysDown needs no reset since every frame clears it.
    Input.axes.Clear();
    Input.buttons.Clear();
    // Must be set before Load, which calls buildLevel.
    Engine.buildLevel = Levels.Build;
    Engine.Load(level);
  }

  public static void Command(string line) {
    // Bad numbers, missing words, unknown key names and a wrong argument count for click land in
    // the catch below; any other exception propagates.
    try {
      Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is TargetParameterCountException) {
      Console.WriteLine($"cannot do: {line}");
    }
  }

  static void Run(string[] a) {
    switch (a[0]) {
      case "wait":
        // Seconds become a rounded frame count: wait 1 runs 50 frames, wait 0 none.
        for (int i = (int)Math.Round(Number(a[1]) / frame); i > 0; i--) Engine.Frame(frame);
        break;
      case "key":
        // The press is seen during exactly one frame, since Frame clears keysDown at its end.
        Input.keysDown.Add(Enum.Parse<KeyCode>(a[1]));
        Engine.Frame(frame);
        break;
      case "move":
        Input.axes["Horizontal"] = Number(a[1]);
        Input.axes["Vertical"] = Number(a[2]);
        break;
      case "mouse":
        Input.mousePosition = new Vector3(Number(a[1]), Number(a[2]), 0);
        break;
      case "fire":
        if (a[1] == "1") Input.buttons.Add("Fire1"); else Input.buttons.Remove("Fire1");
        break;
      case "click":
        // Searches every object, inactive ones too, and takes the first menu or volume script with
        // a public method of that name.
        var target = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
          .Where(b => b is MenuBehaviour || b is VolumeAdjuster)
          .Select(b => (b, method: b.GetType().GetMethod(a[1]))).FirstOrDefault(t => t.method != null);
        if (target.method == null) Console.WriteLine($"no button {a[1]}");
        else target.method.Invoke(target.b, a.Length > 2 ? new object[] { Number(a[2]) } : null);
        break;
      case "touch":
        Touch(a[1], a[2], a.Length > 3 ? int.Parse(a[3]) : 1);
        break;
      case "show":
        Show();
        break;
      default:
        Console.WriteLine($"unknown command: {a[0]}");
        break;
    }
  }

  // A contact: the TAG object nearest the player (or the camera) meets the OTHER object nearest to it.
  static void Touch(string tag, string otherTag, int times) {
    var anchor = GameObject.FindGameObjectWithTag("Player") ?? Camera.main.gameObject;
    var target = Nearest(tag, anchor.transform.position);
    // With tag equal to otherTag the nearest match is the target itself, at distance 0.
    var other = target == null ? null : Nearest(otherTag, target.transform.position)?.GetComponent<Collider2D>();
    if (other == null) {
      Console.WriteLine($"no {(target == null ? tag : otherTag)} to touch");
      return;
    }
    for (int i = 0; i < times; i++) target.SendMessage("OnTriggerEnter2D", other);
    Engine.Frame(frame);
  }

  static GameObject Nearest(string tag, Vector2 position) =>
    GameObject.FindGameObjectsWithTag(tag).OrderBy(o => ((Vector2)o.transform.position - position).magnitude).FirstOrDefault();

  static void Show() {
    Console.WriteLine($"level {Application.loadedLevel}");
    foreach (var text in Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Text>()))
      Console.WriteLine($"{text.gameObject.name}: {text.text}");
    var player = GameObject.FindGameObjectWithTag("Player");
    var gun = GameObject.FindGameObjectWithTag("Gun")?.GetComponent<SplashGun>();
    var music = GameObject.Find("MusicPlayer")?.GetComponent<AudioSource>();
    Console.WriteLine($"ammo {gun?.ammo.ToString() ?? "-"}, player {player?.transform.position.ToString() ?? "-"}, camera {Camera.main.transform.position}");
    Console.WriteLine(string.Join(", ", new[] { "Girl", "Enemy", "Ammo", "Water" }.Select(t => $"{t} {GameObject.FindGameObjectsWithTag(t).Length}")));
    Levels.mixer.GetFloat("MusicVolume", out var musicVolume);
    Levels.mixer.GetFloat("FXVolume", out var fxVolume);
    Console.WriteLine($"music {(music != null && music.isPlaying ? music.clip.name : "-")}, cursor {Cursor.texture?.name ?? "-"}, MusicVolume {musicVolume}, FXVolume {fxVolume}");
  }

  /// <summary>
  /// Invariant culture, so 0.5 parses the same in every locale.
  /// </summary>
  static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}

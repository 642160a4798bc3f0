// Plays the Unity engine's part of loading a level: builds each level's objects in code, as its scene would,
// with their components and fields set. Textures and sounds are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Builds each level's objects in code: Build gives the menu for level 0 and the game for any other
/// index, and Engine.Load calls it once the previous level's objects are destroyed. Every object
/// comes from Make, which sets tag, world position, optional parent and active state; Label adds a
/// Text and Popup an inactive object with DestroySelf. Each GameObject joins Engine.objects as it
/// is constructed, so no separate registration step is needed. Objects built inactive, such as the
/// girl, enemy, ammo, water and popups, are skipped by tag searches and by the frame loop until
/// they are activated. Script fields are wired straight to the components they use, and only the
/// static mixer outlives a level change.
/// </summary>
public static class Levels {
  // An asset, kept across levels.
  public static readonly AudioMixer mixer = new AudioMixer("MusicVolume", "FXVolume");

  public static void Build(int level) {
    if (level == 0) {
      Menu();
    } else {
      Game();
    }
  }

  static void Menu() {
    // Tagged MainCamera so Camera.main finds it.
    var cam = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10));
    cam.AddComponent<Camera>();
    var menu = Make("Menu").AddComponent<MenuBehaviour>();
    menu.camAnim = cam.AddComponent<Animator>();
    menu.titleAnim = Make("Title").AddComponent<Animator>();
    menu.mainMenu = Make("MainMenu");
    menu.mainMenu.AddComponent<Animator>();
    // Built inactive; its sliders are children, so they stay inactive in hierarchy until this menu
    // is activated.
    menu.optionsMenu = Make("OptionsMenu", active: false);
    var volume = menu.optionsMenu.AddComponent<VolumeAdjuster>();
    volume.mainMixer = mixer;
    volume.musicSlider = Make("MusicSlider", parent: menu.optionsMenu).AddComponent<Slider>();
    volume.FXSlider = Make("FXSlider", parent: menu.optionsMenu).AddComponent<Slider>();
    menu.aboutText = Label("AboutText", "Soak them all in 30 seconds.", false).gameObject;
  }

  static void Game() {
    var player = Make("Player", "Player");
    var playerControl = player.AddComponent<PlayerControl>();
    playerControl.speed = 10f;
    player.AddComponent<Rigidbody2D>();
    player.AddComponent<Animator>();
    player.AddComponent<AudioSource>();
    player.AddComponent<CircleCollider2D>();

    var water = Make("Water", "Water", active: false);
    water.AddComponent<Rigidbody2D>();
    water.AddComponent<CircleCollider2D>();
    water.AddComponent<DestroySelf>();
    // A child of the player, so Transform.position follows the player as it moves.
    var gunObject = Make("Gun", "Gun", parent: player);
    var gun = gunObject.AddComponent<SplashGun>();
    gunObject.AddComponent<AudioSource>();
    // Two sources on one object; GetComponent returns the one added first.
    gunObject.AddComponent<AudioSource>();
    gun.ammoSlider = Make("AmmoSlider").AddComponent<Slider>();
    gun.waterParticle = water.GetComponent<Rigidbody2D>();

    var music = Make("MusicPlayer").AddComponent<MusicPlayer>();
    music.gameObject.AddComponent<AudioSource>();
    music.gameObject.AddComponent<AudioSource>();
    music.calmMusic = Clip("calm");
    music.technoMusic = Clip("techno");
    music.failSound = Clip("fail");
    var score = Label("Score", "0");

    var cam = Make("Main Camera", "MainCamera", new Vector3(0, 0, -10));
    // With the 1920×1080 screen, size 10 means ScreenToWorldPoint spans 10 units above and below
    // the camera and 10 × 1920/1080 ≈ 17.8 units to each side.
    cam.AddComponent<Camera>().orthographicSize = 10f;
    var follow = cam.AddComponent<CameraFollow>();
    follow.deathAnnounce = Label("DeathText", "You drowned!", false);
    follow.catchAnnounce = Label("CatchText", "You got caught!", false);
    follow.timeAnnounce = Label("TimeText", "Time is up!", false);
    follow.smallScore = score;
    follow.bigScore = Label("BigScore", "", false);
    follow.pauseText = Label("PauseText", "Paused", false).gameObject;
    follow.music = music;
    var timer = cam.AddComponent<Timer>();
    timer.player = playerControl;
    timer.timeSignNum = Label("TimeSignNum", "30");
    timer.timeSignDec = Label("TimeSignDec", "00");
    var counter = cam.AddComponent<CounterScript>();
    counter.counterValues = new[] { "3", "2", "1", "Go!" }.Select(t => Label("Counter " + t, t, false).gameObject).ToArray();
    counter.player = playerControl;
    counter.gun = gun;
    counter.music = music;

    var spawner = cam.AddComponent<ObjectSpawner>();
    // Bounds x −36 to 36 and y −54 to 16; the four edges built below sit at the midpoints of these
    // sides, e.g. y −19 = (−54 + 16) / 2.
    spawner.leftX = -36f;
    spawner.rightX = 36f;
    spawner.downY = -54f;
    spawner.topY = 16f;
    spawner.probs = new[] { 0.5f, 0.3f, 0.2f };
    spawner.girl = Make("Girl", "Girl", active: false);
    spawner.girl.AddComponent<GirlControl>().girlScore = Popup("GirlScore");
    spawner.girl.AddComponent<Rigidbody2D>();
    spawner.girl.AddComponent<Animator>();
    spawner.girl.AddComponent<AudioSource>();
    // Disabled, so Physics2D.OverlapCircleAll skips this collider; the edge and box colliders stay
    // enabled.
    spawner.girl.AddComponent<CircleCollider2D>().enabled = false;
    spawner.girl.AddComponent<EdgeCollider2D>();
    spawner.girl.AddComponent<BoxCollider2D>();
    spawner.enemy = Make("Enemy", "Enemy", active: false);
    var enemy = spawner.enemy.AddComponent<EnemyControl>();
    enemy.speed = 20f;
    enemy.enemyHitSounds = new[] { Clip("hit") };
    enemy.enemyYellSounds = new[] { Clip("yell") };
    enemy.paralyzedSound = Clip("paralyzed");
    enemy.enemyScore = Popup("EnemyScore");
    // With drag 2, each 0.02 s step divides the velocity by 1 + 2 × 0.02 = 1.04.
    spawner.enemy.AddComponent<Rigidbody2D>().drag = 2f;
    spawner.enemy.AddComponent<Animator>();
    spawner.enemy.AddComponent<AudioSource>();
    spawner.enemy.AddComponent<CircleCollider2D>();
    spawner.ammo = Make("Ammo", "Ammo", active: false);
    spawner.ammo.AddComponent<WaterRefill>();
    spawner.ammo.AddComponent<CircleCollider2D>();

    Make("Cursor").AddComponent<CursorChange>().cursorTexture = new Texture2D { name = "cursor" };

    var splash = Popup("Splash");
    foreach (var (x, y) in new[] { (-36f, -19f), (36f, -19f), (0f, 16f), (0f, -54f) }) {
      var edge = Make("Edge", "Edge", new Vector3(x, y, 0));
      edge.AddComponent<MapEdge>().splash = splash;
      edge.AddComponent<BoxCollider2D>();
    }
  }

  /// <summary>
  /// Position is in world space: the parent setter keeps the world position, so assigning the
  /// parent after it leaves the object where given.
  /// </summary>
  static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null, bool active = true) {
    var obj = new GameObject(name) { tag = tag };
    obj.transform.position = position;
    if (parent != null) obj.transform.parent = parent.transform;
    obj.SetActive(active);
    return obj;
  }

  static Text Label(string name, string text, bool active = true) {
    var label = Make(name, active: active).AddComponent<Text>();
    label.text = text;
    return label;
  }

  // A prefab, kept out of play, that shows for a while and goes.
  static GameObject Popup(string name) {
    var popup = Make(name, active: false);
    popup.AddComponent<DestroySelf>();
    return popup;
  }

  static AudioClip Clip(string name) => new AudioClip { name = name };
}

/*
 * Drives the game's menu scene (level 0) and play scene (level 1) by starting a level with
 * Host.Start and then feeding Host one text command at a time. After each command it checks scene
 * objects, components and engine statics such as Application.loadedLevel, Time.timeScale and
 * Cursor.texture. The helpers look objects up by name or tag on every call, so a reference taken
 * earlier can go null once its object is destroyed or the scene reloads. Put adds spawner prefabs
 * at the player, so a test can set up girls, enemies and pickups before sending touch commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The levels as the example builds them, driven by its commands. One class: the stand-in's state is static.
public class GameTests {
  /// <summary>
  /// Commands run in the given order, so each one sees the effects of the ones before it.
  /// </summary>
  static void Do(params string[] lines) {
    foreach (var line in lines) Host.Command(line);
  }

  /// <summary>
  /// GameObject.Find returns only active objects and null otherwise, so Get throws on a missing or
  /// inactive name instead of returning null.
  /// </summary>
  static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
  static string Text(string name) => Get<Text>(name).text;
  /// <summary>
  /// An object that exists but is inactive also counts as not shown.
  /// </summary>
  static bool Shown(string name) => GameObject.Find(name) != null;
  static PlayerControl Player => Get<PlayerControl>("Player");
  static SplashGun Gun => GameObject.FindGameObjectWithTag("Gun").GetComponent<SplashGun>();
  static AudioSource Music => Get<AudioSource>("MusicPlayer");
  /// <summary>
  /// The result is grouped by tag in this order, and later set differences with Except compare
  /// these objects by reference.
  /// </summary>
  static GameObject[] Spawned() => new[] { "Girl", "Enemy", "Ammo" }.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();

  // Level 1, past the countdown.
  static void Play() {
    Host.Start(1);
    // The countdown shows four numbers for 0.8 s each, ending at 3.2 s, so 3.3 s lands just after
    // the game is free to start.
    Do("wait 3.3");
  }

  // One of the spawner's prefabs, placed on the player so that touch finds it first, after its first frame.
  static T Put<T>(System.Func<ObjectSpawner, GameObject> prefab) {
    // The prefab is read from the ObjectSpawner on the main camera, so this works only in the game
    // scene.
    var obj = (GameObject)Object.Instantiate(prefab(Camera.main.GetComponent<ObjectSpawner>()), GameObject.Find("Player").transform.position, Quaternion.identity);
    Do("wait 0.02");
    return obj.GetComponent<T>();
  }

  /// <summary>
  /// Aims right, fires for 0.1 s and stops, so later water touches happen in a scene where water
  /// has been shot.
  /// </summary>
  static void Soak() => Do("mouse 1900 540", "fire 1", "wait 0.1", "fire 0");

  [Fact]
  public void MenuButtonsOpenTheirPanelAndBackReturns() {
    Host.Start(0);
    Do("click clickOptionsButton");
    Assert.True(Shown("OptionsMenu") && !Shown("MainMenu"));
    Do("click clickOptionsBackButton");
    Assert.True(!Shown("OptionsMenu") && Shown("MainMenu"));
    Do("click clickAboutButton");
    Assert.True(Shown("AboutText") && !Shown("MainMenu"));
    Do("click clickAboutBackButton");
    Assert.True(!Shown("AboutText") && Shown("MainMenu"));
  }

  [Fact]
  public void PlaySetsTheAnimatorsAndLoadsTheGameAfterOneAndAHalfSeconds() {
    Host.Start(0);
    Do("click clickPlayButton");
    // Pressing Play sets flags on three animators at once: the camera's, the title's and the main
    // menu's.
    Assert.True(Camera.main.GetComponent<Animator>().GetBool("PlayPressed"));
    Assert.True(Get<Animator>("Title").GetBool("PlayPressed"));
    Assert.True(Get<Animator>("MainMenu").GetBool("move"));
    Do("wait 1.4");
    // Still at the menu after 1.4 s but loaded by 1.6 s, which brackets the delay at 1.5 s.
    Assert.Equal(0, Application.loadedLevel);
    Do("wait 0.2");
    Assert.Equal(1, Application.loadedLevel);
  }

  [Fact]
  public void ExitQuits() {
    Host.Start(0);
    bool quit = false;
    System.Action onQuit = () => quit = true;
    Application.quitting += onQuit;
    Do("click clickExitButton");
    // The handler is removed before asserting, so it does not stay on the static event for later
    // tests.
    Application.quitting -= onQuit;
    Assert.True(quit);
  }

  [Fact]
  public void SlidersStartAtTheMixerAndSetIt() {
    Host.Start(0);
    Levels.mixer.SetFloat("MusicVolume", -20);
    Levels.mixer.SetFloat("FXVolume", -30);
    // The short wait lets the options panel read the mixer into its sliders before they are
    // checked.
    Do("click clickOptionsButton", "wait 0.02");
    Assert.Equal(-20, Get<Slider>("MusicSlider").value);
    Assert.Equal(-30, Get<Slider>("FXSlider").value);
    Do("click setMusicVolume -5", "click setFXVolume -7");
    Levels.mixer.GetFloat("MusicVolume", out var music);
    Levels.mixer.GetFloat("FXVolume", out var fx);
    Assert.Equal((-5f, -7f), (music, fx));
  }

  [Fact]
  public void TheGameSetsTheCursorAndLeavingResetsIt() {
    Host.Start(1);
    Do("wait 0.02");
    Assert.Same(Get<CursorChange>("Cursor").cursorTexture, Cursor.texture);
    // Escape pauses first, because Q on its own does nothing during play.
    Do("key Escape", "key Q");
    Assert.Equal(0, Application.loadedLevel);
    // Leaving the game must clear the custom cursor back to the default.
    Assert.Null(Cursor.texture);
  }

  [Fact]
  public void CountdownShowsEachNumberThenStartsTheGame() {
    Host.Start(1);
    var counters = Camera.main.GetComponent<CounterScript>().counterValues;
    for (int i = 0; i < 4; i++) {
      Do("wait 0.4");
      // At 0.4, 1.2, 2.0 and 2.8 s exactly one counter is active, and it is number i; player, gun
      // and music stay locked throughout.
      Assert.Equal(new[] { i }, Enumerable.Range(0, 4).Where(j => counters[j].activeSelf));
      Assert.False(Player.freeToMove || Gun.freeToShoot || Music.isPlaying);
      Do("wait 0.4");
    }
    Do("wait 0.2");
    Assert.DoesNotContain(counters, c => c.activeSelf);
    Assert.True(Player.freeToMove && Gun.freeToShoot && Camera.main.GetComponent<Timer>().timerRunning);
    Assert.True(Music.isPlaying && Music.clip.name == "calm");
  }

  [Fact]
  public void HeldAxesMoveThePlayerWhoFacesTheMouse() {
    Play();
    Do("mouse 1900 540", "move 1 0", "wait 0.5");
    // With the axis held at 1, velocity is 8 and after 0.5 s the player is near x = 8 × 0.5 = 4.
    Assert.Equal(8f, GameObject.Find("Player").GetComponent<Rigidbody2D>().velocity.x, 3);
    Assert.True(Get<Animator>("Player").GetBool("Running"));
    Assert.Equal(4f, Player.transform.position.x, 1);
    // The mouse at x 1900 lies to the right, so the player's up vector turns to point along +x.
    Assert.True(Player.transform.up.x > 0.99f);
    Do("move 0 0", "wait 0.1");
    Assert.False(Get<Animator>("Player").GetBool("Running"));
  }

  [Fact]
  public void CameraFollowsThePlayerWithinItsBorders() {
    Play();
    Do("move 0.5 -0.5", "wait 1");
    Assert.True(Player.transform.position.x > 3);
    Assert.Equal((Player.transform.position.x, Player.transform.position.y), (Camera.main.transform.position.x, Camera.main.transform.position.y));
    Do("move 1 1", "wait 3");
    // After holding up-right for 3 s the camera stops at its border, x 18 and y 6, with z kept at
    // −10.
    Assert.Equal((18f, 6f, -10f), (Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z));
  }

  [Fact]
  public void FireShootsWaterTowardTheMouseWhileThereIsAmmo() {
    Host.Start(1);
    // Starts without Play, so fire is held through the countdown, and no water appears in the
    // first second.
    Do("mouse 1900 1000", "fire 1", "wait 1");
    Assert.Empty(GameObject.FindGameObjectsWithTag("Water"));
    Do("wait 2.5", "fire 0", "wait 0.02");
    var water = GameObject.FindGameObjectsWithTag("Water");
    Assert.NotEmpty(water);
    Assert.All(water, w => Assert.True(w.GetComponent<Rigidbody2D>().velocity.x > 0 && w.GetComponent<Rigidbody2D>().velocity.y > 0));
    // Each water object costs one ammo, and the slider mirrors the count.
    Assert.Equal(Gun.maxAmmo - water.Length, Gun.ammo);
    Assert.Equal(Gun.ammo, Gun.ammoSlider.value);
    Gun.ammo = 0;
    Do("fire 1", "wait 0.2");
    // With ammo at 0, holding fire adds no water.
    Assert.Equal(water.Length, GameObject.FindGameObjectsWithTag("Water").Length);
  }

  [Fact]
  public void AmmoPickupRefillsTheGunAndGoes() {
    Play();
    Gun.ammo = 100;
    var pickup = Put<WaterRefill>(s => s.ammo);
    Do("touch Ammo Player");
    Assert.Equal(Gun.maxAmmo, Gun.ammo);
    // Uses == rather than Assert.Null, because Unity's overloaded == reports a destroyed object as
    // null.
    Assert.True(pickup == null);
  }

  [Fact]
  public void SoakedGirlRunsScoresAndSetsTheEnemiesAroundRunning() {
    Play();
    var near = Put<EnemyControl>(s => s.enemy);
    var far = Put<EnemyControl>(s => s.enemy);
    // Moves this enemy far from the girl, so only the near one should be set running.
    far.transform.position = new Vector3(0, -30, 0);
    var girl = Put<GirlControl>(s => s.girl);
    Soak();
    // The number is a hit count, and 11 is the lowest that affects a girl; see the threshold test
    // below.
    Do("touch Girl Water 11");
    Assert.Equal("50", Text("Score"));
    Assert.True(girl.GetComponent<Animator>().GetBool("Running"));
    Assert.NotNull(girl.GetComponentInChildren<DestroySelf>());
    Assert.True(near.running);
    Assert.False(far.running);
  }

  [Fact]
  public void SoakedEnemyScoresChasesCatchesAndCanBeParalysed() {
    Play();
    var enemy = Put<EnemyControl>(s => s.enemy);
    Soak();
    Do("touch Enemy Water 11");
    Assert.Equal("100", Text("Score"));
    Assert.True(enemy.running);
    Assert.Equal("techno", Music.clip.name);
    // While paralysed, the enemy touching the player neither scores nor catches.
    Do("touch Enemy Water 101", "touch Enemy Player");
    Assert.True(enemy.GetComponent<Animator>().GetBool("Paralyzed"));
    Assert.Equal("100", Text("Score"));
    Assert.False(Player.catched);
    // After 3 s the paralysis wears off and the same touch catches the player.
    Do("wait 3", "touch Enemy Player");
    Assert.False(enemy.GetComponent<Animator>().GetBool("Paralyzed"));
    Assert.True(Player.catched && Shown("CatchText"));
    Assert.Equal("fail", Music.clip.name);
  }

  [Fact]
  public void TouchingTheEdgeDrownsThePlayer() {
    Play();
    var enemy = Put<EnemyControl>(s => s.enemy);
    enemy.startRun();
    var player = GameObject.Find("Player");
    Do("touch Edge Player");
    Assert.True(player == null);
    // The player fell in below y 14, so the splash appears at y 0; compare the test with y above
    // 14.
    Assert.Equal(0f, GameObject.Find("Splash(Clone)").transform.position.y);
    Assert.True(Shown("DeathText"));
    Assert.False(Camera.main.GetComponent<Timer>().timerRunning);
    // The running enemy keeps a non-null player transform at y 0 after the player's object is
    // gone.
    Assert.True(enemy.player != null && enemy.player.position.y == 0f);
  }

  [Fact]
  public void TimeUpShowsTheScoreAndStopsScoring() {
    Play();
    var girl = Put<GirlControl>(s => s.girl);
    var enemy = Put<EnemyControl>(s => s.enemy);
    // The timer runs 30 s from the end of the countdown, so 30.2 s is past time up.
    Do("wait 30.2");
    Assert.True(Shown("TimeText"));
    Assert.Equal("0", Text("BigScore"));
    Assert.Equal(("0", "00"), (Text("TimeSignNum"), Text("TimeSignDec")));
    Soak();
    // After time up, hits still make the girl and enemy run but add nothing to the score.
    Do("touch Enemy Water 11", "touch Girl Water 11");
    Assert.True(girl.GetComponent<Animator>().GetBool("Running") && enemy.running);
    Assert.Equal("0", Text("Score"));
  }

  [Fact]
  public void EscapePausesAndResumesAndQLeavesForTheMenu() {
    Play();
    Do("key Q");
    Assert.Equal(1, Application.loadedLevel);
    Do("key Escape");
    Assert.True(Time.timeScale == 0 && Shown("PauseText") && !Music.isPlaying && Gun.gamePaused);
    var sign = Text("TimeSignNum") + Text("TimeSignDec");
    Do("wait 1");
    // While paused, the time sign shows the same digits after a full second.
    Assert.Equal(sign, Text("TimeSignNum") + Text("TimeSignDec"));
    Do("key Escape");
    Assert.True(Time.timeScale == 1 && !Shown("PauseText") && Music.isPlaying && !Gun.gamePaused);
    Do("key Escape", "key Q");
    Assert.Equal(0, Application.loadedLevel);
    // Quitting from pause restores the time scale, so the menu does not stay frozen.
    Assert.Equal(1, Time.timeScale);
  }

  [Fact]
  public void RRestartsOnlyWhenTheGameIsOver() {
    Play();
    var player = GameObject.Find("Player");
    Do("key R");
    // During play, R is ignored and the same Player object remains.
    Assert.Same(player, GameObject.Find("Player"));
    Do("touch Edge Player", "key R", "wait 0.02");
    Assert.True(GameObject.Find("Player") != null && !Shown("DeathText"));
  }

  [Fact]
  public void SpawnerAddsOneASecondOutsideTheViewUntilTheGameIsOver() {
    Host.Start(1);
    // Even during the countdown the scene already holds 22 tagged objects.
    Do("wait 2.3");
    var spawner = Camera.main.GetComponent<ObjectSpawner>();
    var before = Spawned();
    Assert.Equal(22, before.Length);
    // With these weights, every new object in this test is tagged Enemy.
    spawner.probs = new[] { 0f, 1f, 0f };
    Do("wait 3");
    var added = Spawned().Except(before).ToArray();
    // Three seconds give three new objects, one a second.
    Assert.Equal(3, added.Length);
    Assert.All(added, o => {
      Assert.Equal("Enemy", o.tag);
      var p = o.transform.position;
      Assert.True(p.x >= -36 && p.x <= 36 && p.y >= -54 && p.y <= 16);
      // Each one lies inside the x ±36, y −54..16 area but outside the box with |x| < 17.7 and |y|
      // < 10 around the camera.
      Assert.True(System.Math.Abs(p.x) >= 17.7f || System.Math.Abs(p.y) >= 10f);
    });
    spawner.maxNumOfObjs = 0;
    // A cap of 0 halts spawning, so the count stays at 22 + 3 = 25.
    Do("wait 2");
    Assert.Equal(25, Spawned().Length);
    spawner.maxNumOfObjs = 300;
    Do("touch Edge Player", "wait 2");
    // With the cap back at 300 but the player drowned, the game is over and nothing more spawns.
    Assert.Equal(25, Spawned().Length);
  }

  [Fact]
  public void TimeSignShowsSecondsAndHundredths() {
    Play();
    Do("wait 0.5");
    // 0.5 s into a 30 s timer leaves 29.5, and the pattern allows hundredths from 30 to 59 for
    // frame timing.
    Assert.Equal("29", Text("TimeSignNum"));
    Assert.Matches("^[3-5][0-9]$", Text("TimeSignDec"));
  }

  [Fact]
  public void HitsAtOrBelowTheThresholdsChangeNothing() {
    Play();
    var enemy = Put<EnemyControl>(s => s.enemy);
    var girl = Put<GirlControl>(s => s.girl);
    Soak();
    Do("touch Girl Water 10", "touch Enemy Water 10");
    Assert.False(girl.GetComponent<Animator>().GetBool("Running") || enemy.running);
    Assert.Equal("0", Text("Score"));
    Do("touch Enemy Water 1", "touch Enemy Water 100");
    Assert.True(enemy.running);
    Assert.False(enemy.GetComponent<Animator>().GetBool("Paralyzed"));
    Do("touch Enemy Water 1");
    Assert.True(enemy.GetComponent<Animator>().GetBool("Paralyzed"));
  }

  [Fact]
  public void AnEnemySetRunningByAGirlScoresWhenParalysed() {
    Play();
    var enemy = Put<EnemyControl>(s => s.enemy);
    Put<GirlControl>(s => s.girl);
    Soak();
    Do("touch Girl Water 11");
    Assert.True(enemy.running);
    Assert.Equal("50", Text("Score"));
    Do("touch Enemy Water 101");
    Assert.True(enemy.GetComponent<Animator>().GetBool("Paralyzed"));
    Assert.Equal("150", Text("Score"));
  }

  [Fact]
  public void TheEdgeLiftsWhatFallsInAboveY14() {
    Play();
    Do("move 0 1", "wait 1.9", "move 0 0", "wait 0.02");
    var y = Player.transform.position.y;
    Assert.True(y > 14);
    Do("touch Edge Player");
    // Above y 14 the splash is placed 2 higher than the player was.
    Assert.Equal(y + 2, GameObject.Find("Splash(Clone)").transform.position.y, 3);
  }

  [Fact]
  public void AQuadrantTooSmallPassesToTheNext() {
    Play();
    Do("move 1 1", "wait 3", "move 0 0");
    Assert.Equal((18f, 6f), (Camera.main.transform.position.x, Camera.main.transform.position.y));
    var before = Spawned();
    Do("wait 8");
    var added = Spawned().Except(before).ToArray();
    // With the camera at its corner, eight seconds yield at least seven new objects.
    Assert.True(added.Length >= 7);
    // Only the left and the lower quadrants are big enough.
    Assert.All(added, o => Assert.True(o.transform.position.x < 0.3f || (o.transform.position.y < -3.9f && o.transform.position.x < 35.7f)));
  }
}

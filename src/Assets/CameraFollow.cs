/*
 * Keeps the camera on the player within bounds that depend on the screen aspect, handles the
 * pause, restart and quit keys, and shows the end-of-round messages. Start picks the clamp
 * rectangle once, and Update then follows the player only while the round is still live.
 * PlayerControl and Timer call the announce methods. Each of those methods silences the music
 * through stopTheMusic before it shows its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFollow: MonoBehaviour {

  private GameObject player;
  private PlayerControl playerCont;
  public Text deathAnnounce;
  public Text catchAnnounce;
  public Text timeAnnounce;
  public Text smallScore;
  public Text bigScore;
  public GameObject pauseText;
  public MusicPlayer music;

  private float leftX;
  private float rightX;
  private float downY;
  private float topY;

  private bool gamePaused;

  void Awake() {
    player = GameObject.FindGameObjectWithTag("Player");
    playerCont = player.GetComponent<PlayerControl>();
  }

  /// <summary>
  /// Wider screens show more of the world horizontally, so they get a narrower x range. A 16:9
  /// screen (aspect about 1.78) takes the first branch, and a 4:3 screen (about 1.33) takes the
  /// fourth.
  /// </summary>
  void Start () {
    if (Camera.main.aspect >= 1.7) {
      setCameraBorders(-18.5f, 18f, -44f, 6f);
    } else if (Camera.main.aspect >= 1.55) {
      setCameraBorders(-20.5f, 20f, -44f, 6f);
    } else if (Camera.main.aspect >= 1.5) {
      setCameraBorders(-21f, 20.5f, -44f, 6f);
    } else if (Camera.main.aspect >= 1.3) {
      setCameraBorders(-24f, 23.5f, -44f, 6f);
    } else {
      setCameraBorders(-25f, 24.5f, -44f, 6f);
    }
    Debug.Log(Camera.main.aspect);
  }

  void Update() {
    // Once the round has ended by death, catch or timeout, the camera stops moving and the R key
    // reloads the current scene.
    if(playerCont.alive && !playerCont.catched && !playerCont.timeEnded) {
      transform.position = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
      transform.position = new Vector3(   Mathf.Clamp(transform.position.x, leftX, rightX),
                                          Mathf.Clamp(transform.position.y, downY, topY),
                                          transform.position.z  );
    } else if (Input.GetKeyDown(KeyCode.R)) {
      Application.LoadLevel(Application.loadedLevel);
    }

    // Escape toggles pause. Update still runs at timeScale 0, so the gun gets its own flag,
    // because it reads fire input every frame.
    if(Input.GetKeyDown(KeyCode.Escape)) {
      if(!gamePaused) {
        gamePaused = true;
        announcePause();

        // The player object is gone after drowning, and Unity's null comparison reports destroyed
        // objects as null.
        if (player != null) {
          player.GetComponentInChildren<SplashGun>().gamePaused = true;
        }
        Time.timeScale = 0;
        music.pauseCurrentMusic();
      } else {
        gamePaused = false;
        resumePause();

        if (player != null) {
          player.GetComponentInChildren<SplashGun>().gamePaused = false;
        }
        Time.timeScale = 1;
        music.resumeCurrentMusic();
      }
    }

    if (gamePaused && Input.GetKeyDown(KeyCode.Q)) {
      // timeScale persists across scene loads, so it is set back to 1 before loading scene 0.
      Time.timeScale = 1;
      Application.LoadLevel(0);
    }
  }

  public void announceDeath() {
    stopTheMusic();
    GetComponent<Timer>().stopTimer();
    deathAnnounce.gameObject.SetActive(true);
  }

  public void announceCatch() {
    stopTheMusic();
    GetComponent<Timer>().stopTimer();
    catchAnnounce.gameObject.SetActive(true);
  }

  /// <summary>
  /// Copies the running score into the large display. The timer has already stopped itself before
  /// calling this.
  /// </summary>
  public void announceEndOfTime() {
    stopTheMusic();
    bigScore.gameObject.SetActive(true);
    bigScore.text = smallScore.text;
    timeAnnounce.gameObject.SetActive(true);
  }

  /// <summary>
  /// Plays the fail sound only if music was still playing, so a second announcement does not replay
  /// it.
  /// </summary>
  private void stopTheMusic() {
    if(music.playing) {
      music.stopCurrentMusic();
      music.playFailSound();
    }
  }

  private void announcePause() {
    pauseText.SetActive(true);
  }

  private void resumePause () {
    pauseText.SetActive(false);
  }

  private void setCameraBorders(float leftX, float rightX, float downY, float topY) {
    this.leftX = leftX;
    this.rightX = rightX;
    this.downY = downY;
    this.topY = topY;
  }
}

/*
 * Runs the countdown before the round. It shows four objects of counterValues in turn, 0.8 s each,
 * and after the last one it hands control to the player, the gun, the round timer and the calm
 * music. It needs at least four entries and a Timer on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterScript: MonoBehaviour {

  public GameObject[] counterValues;
  public PlayerControl player;
  public SplashGun gun;
  public MusicPlayer music;
  private float currentTime;
  private bool timerRunning;
  private int currIndex;
  private Timer gameTimer;

  void Awake () {
    currentTime = 0;
    currIndex = 0;
    gameTimer = GetComponent<Timer>();
    counterValues[currIndex].SetActive(true);

    timerRunning = true;
  }

  void Update () {
    if(timerRunning) {
      currentTime += Time.deltaTime;
      // Example: index 0 is shown from Awake and index 1 from 0.8 s. At 3.2 s the index reaches 4,
      // which releases the round.
      if(currentTime >= 0.8 && currIndex < 4) {
        counterValues[currIndex].SetActive(false);
        ++currIndex;
        if(currIndex < 4) {
          counterValues[currIndex].SetActive(true);
        } else {
          player.freeToMove = true;
          gun.freeToShoot = true;
          timerRunning = false;
          gameTimer.timerRunning = true;
          music.playCalmMusic();
        }
        currentTime = 0;
      }
    }
  }
}

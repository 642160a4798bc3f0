/*
 * Counts the round down from timeLimit once CounterScript sets timerRunning, and writes whole
 * seconds and hundredths to two text fields. At zero it stops and flags the player. It then has
 * CameraFollow on the same object show the time-up message, and marks every enemy and girl so that
 * later hits score nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer: MonoBehaviour {
  
  public float timeLimit = 30f;
  public bool timerRunning { get; set; }
  public PlayerControl player;
  public Text timeSignNum;
  public Text timeSignDec;
  private float currentTime = 30f;

  void Start () {
    currentTime = timeLimit;
    timerRunning = false;
    applyTimeToSign();
  }

  void Update () {
    if(timerRunning) {
      currentTime -= Time.deltaTime;
      // currentTime is clamped to 0 so the sign does not show a negative time.
      if(currentTime <= 0) {
        stopTimer();
        currentTime = 0;
        player.timeEnded = true;
        GetComponent<CameraFollow>().announceEndOfTime();
        disableScoringForEnemies();
        disableScoringForGirls();
      }
      applyTimeToSign();
    }
  }

  public void startTimer() {
    currentTime = timeLimit;
    timerRunning = true;
  }

  public void resetTimer() {
    currentTime = timeLimit;
  }

  public void stopTimer() {
    timerRunning = false;
  }

  private void applyTimeToSign() {
      // Example: 12.347 gives big 12, and 0.347 × 100 truncated gives 34, shown as "12" and "34".
      decimal small = (decimal)currentTime;
      int big = (int)currentTime;
      decimal smallCut = (int)((small - big) * 100);

      timeSignNum.text = big.ToString();
      string tmpString = smallCut.ToString("00");
      if(tmpString.Equals("0")) {
        timeSignDec.text = "00";
      } else {
        timeSignDec.text = tmpString;
      }
  }

  private void disableScoringForEnemies() {
    GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
    foreach (GameObject enem in gameObjects) {
        EnemyControl enemControl = enem.GetComponent<EnemyControl>();
        if (enemControl != null) {
          enemControl.timeEnded = true;
        }
      }
 
  }

  private void disableScoringForGirls() {
    GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Girl");
    foreach (GameObject girl in gameObjects) {
        GirlControl girlControl = girl.GetComponent<GirlControl>();
        if (girlControl != null) {
          girlControl.timeEnded = true;
        }
      }

      
  }
}

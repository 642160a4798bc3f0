/*
 * Moves and rotates the player and holds the round-state flags that other scripts read. Input is
 * ignored until the countdown sets freeToMove, and a catch freezes both rotation and movement.
 * When the player is destroyed after drowning, it announces death and leaves an empty object at
 * the last position for running enemies to chase.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl: MonoBehaviour {

  public float speed;
  public Vector2 vel;
  public bool timeEnded { get; set; }
  public bool freeToMove { get; set; } 
  public bool drowned { get; set; } 
  public bool catched { get; set; } 
  public bool alive { get; set; } 
  private Animator anim;

  void Awake () {
    anim = GetComponent<Animator>();
  }

  void Start () {
    timeEnded = false;
    freeToMove = false;
    alive = true;
    drowned = false;
    catched = false;
  }

  void FixedUpdate () {
    if (catched == false) {
      Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      // Looks from the mouse toward the player with forward as the up vector, then keeps only the
      // z angle, so the sprite turns with the cursor on the 2D plane.
      Quaternion dir = Quaternion.LookRotation(transform.position - pos, Vector3.forward);
      transform.rotation = dir;
      transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z);

      GetComponent<Rigidbody2D>().angularVelocity = 0f;

      if (freeToMove) {
        // Lerp from 0 at 0.8 gives 0.8 times the target. For example, speed 10 with full
        // horizontal input gives an x velocity of 8.
        vel = new Vector2(  Mathf.Lerp(0f, Input.GetAxis("Horizontal") * speed, 0.8f),
                                    Mathf.Lerp(0f, Input.GetAxis("Vertical") * speed, 0.8f));
        if(vel.x != 0 || vel.y != 0) {
          anim.SetBool("Running", true);
        } else {
          anim.SetBool("Running", false);
        }
        GetComponent<Rigidbody2D>().velocity = vel;
      }
    }
  }

  void OnDestroy() {
    alive = false;
    if (drowned) {
      CameraFollow cameraScript = Camera.main.gameObject.GetComponent<CameraFollow>();
      if (!catched && !timeEnded) {
        cameraScript.announceDeath();
      }

      // Running enemies hold a Transform reference to the player. Pointing them at this copy gives
      // them a target that still exists.
      GameObject closest = makeTransformCopy();

      GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
      foreach (GameObject enem in gameObjects) {
        EnemyControl enemControl = enem.GetComponent<EnemyControl>();
        if (enemControl != null && enemControl.running) {
          enemControl.player = closest.GetComponent<Transform>();
        }
      }
    }
  }

  private GameObject makeTransformCopy() {
    return new GameObject() {
          transform = {
            localPosition = this.transform.localPosition, 
            localRotation = this.transform.localRotation, 
            localScale = this.transform.localScale 
          }
        };
  }

  public void announceCatch() {
    // The guard makes repeated enemy contacts play the sound and announce only once. The gun is
    // expected on the first child.
    if(!catched) {
      GetComponent<AudioSource>().Play();
      catched = true;
      transform.GetChild(0).gameObject.GetComponent<SplashGun>().catched = true;
      if(!timeEnded) {
        Camera.main.gameObject.GetComponent<CameraFollow>().announceCatch();
      }
    }
  }
}

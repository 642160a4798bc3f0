/*
 * Fills the map with girls, enemies and ammo outside the current view. Start drops two objects at
 * random screen points and numOfStartObjs more off screen. It then spawns one per second while the
 * player is active and fewer than maxNumOfObjs girls and enemies exist. Each spawn picks one of
 * four regions around a view rectangle centred on this object's position, moving on to the next
 * region when the chosen one is under three units deep. chooseProb then picks the type by weight.
 */
using UnityEngine;

public class ObjectSpawner: MonoBehaviour {
  public int numOfStartObjs = 20;
  public int maxNumOfObjs = 300;
  public GameObject enemy;
  public GameObject girl;
  public GameObject ammo;
  public float leftX;
  public float rightX;
  public float downY;
  public float topY;
  public float[] probs;

  private PlayerControl playerCont;
  private int numOfObjs;
  private float offsetWidth;
  private float offsetHeight;
  private const float TOOSMALL = 666f;

  void Awake() {
    playerCont = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerControl>();

    Camera cam = Camera.main;
    // An orthographic size is half the view height. For example, size 10 at aspect 1.6 gives a
    // half-width of 16 and a half-height of 10.
    float height = 2f * cam.orthographicSize;
    float width = height * cam.aspect;
    offsetWidth = width/2f;
    offsetHeight = height/2f;
  }

  void Start () {
    for (int i = 0; i < 2; ++i) {
      // The z of 9 is the depth in front of the camera used for the conversion. These two objects
      // can land inside the view.
      Vector3 position= Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(0, Screen.width), Random.Range(0, Screen.height), 9));
      spawnObject(position);
    }
    for (int i = 0; i < numOfStartObjs; ++i) {
      ChooseQuadrant();
    }
    InvokeRepeating("ChooseQuadrant", 2.4f, 1f);
  }

  void Update () {
  }

  private void ChooseQuadrant() {
    if(numOfObjs < maxNumOfObjs && playerCont.alive && !playerCont.catched && !playerCont.timeEnded) {
      // The regions are 1 left, 2 above, 3 below and 4 right of the view. Random.Range with ints
      // excludes the upper bound, so 5 is never drawn.
      int quadrant = Random.Range(1, 5);
      float[] pos = new float[]{TOOSMALL, TOOSMALL};
      // TOOSMALL in the x slot marks a region that was too small, and the loop then tries the next
      // region in turn.
      while (pos[0] == TOOSMALL) {
        if (quadrant == 1 || quadrant == 4) {
          pos = quadrant == 1 ? getPositionFromHorQuadrant(quadrant, transform.position.x - offsetWidth) :
                                    getPositionFromHorQuadrant(quadrant, transform.position.x + offsetWidth);
        } else {
          pos = quadrant == 2 ? getPositionFromVerQuadrant(quadrant, transform.position.x - offsetWidth, transform.position.x + offsetWidth, transform.position.y + offsetHeight) :
                                    getPositionFromVerQuadrant(quadrant, transform.position.x - offsetWidth, transform.position.x + offsetWidth, transform.position.y - offsetHeight);
        }
        if (pos[0] == TOOSMALL) { // did not generate pos, look at different quadrant
          quadrant = quadrant == 4 ? 1 : quadrant + 1;
        }
      }
      
      Vector3 newPos = new Vector3(pos[0], pos[1], 0);
      spawnObject(newPos);
    }
    // The count is taken again after each attempt, and spawned ammo does not count against the
    // cap.
    numOfObjs = GameObject.FindGameObjectsWithTag("Enemy").Length + GameObject.FindGameObjectsWithTag("Girl").Length;
  }

  private void spawnObject(Vector3 pos) {
    int type = chooseProb();
    if(type == 0) {
      Instantiate(girl, pos, Quaternion.identity);
    } else if(type == 1) {
      Instantiate(enemy, pos, Quaternion.identity);
    } else {
      Instantiate(ammo, pos, Quaternion.identity);
    }
  }

  /// <summary>
  /// Measures the gap between the view edge and the map border on that side. For example, leftX -30
  /// with a view edge at -16 gives 14, which is enough; an edge at -28 gives 2, which is rejected.
  /// </summary>
  private bool isQuadrantBigEnough(int quadrant, float borderVal) {
      float val;
      switch(quadrant) {
        case 1: val = borderVal - leftX;
        break;

        case 2: val = topY - borderVal;
        break;

        case 3: val = borderVal - downY;
        break;

        case 4: val = rightX - borderVal;
        break;

        default: Debug.LogError("This shit should not happen"); val = 0;
          break;
      }
      if(val < 3f) {
        return false;
      } else {
        return true;
      }
  }

  // camX is either x Pos of the cam, if generation is at the side of the screen, or x pos of left corner of cam
  private float[] getPositionFromHorQuadrant(int quadrant, float camX) {
     
     float randY = Random.Range(downY, topY);
     float posX;
     if (isQuadrantBigEnough(quadrant, camX)) {
       if (quadrant == 1) {
         posX = Random.Range(leftX, camX);
       } else {
         posX = Random.Range(camX, rightX);
       }
     } else {
       posX = TOOSMALL;
     }
     return  new float[] {posX, randY};
  }

  // camY is either x Pos of the cam, if generation is at the "up" or "down "of the screen, or y pos of the left corner of the cam
  private float[] getPositionFromVerQuadrant(int quadrant, float camLeftX, float camRightX, float camY) {
    float randX = Random.Range(camLeftX, camRightX);
    float posY = TOOSMALL;
    if (isQuadrantBigEnough(quadrant, camY)) {
      if (quadrant == 2) {
        posY = Random.Range(camY, topY);         
      } else {
        posY = Random.Range(downY, camY);         
      }
    } else {
      randX = TOOSMALL;
    }
    return  new float[] {randX, posY};
  }

  /// <summary>
  /// Weighted pick: with probs {2, 5, 3} the total is 10. Random.value 0.6 gives 6, which passes
  /// index 0 (6 ≥ 2, leaving 4) and falls in index 1, an enemy.
  /// </summary>
  private int chooseProb() {
    
    float total = 0;

    foreach (float elem in probs) {
      total += elem;
    }

    float randomPoint = Random.value * total;

    for (int i= 0; i < probs.Length; ++i) {
      if (randomPoint < probs[i]) {
        return i;
      } else {
        randomPoint -= probs[i];
      }
    }

    // Catches a point equal to the total, which can happen because Random.value can return 1.
    return probs.Length - 1;
  }
}

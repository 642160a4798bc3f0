/*
 * Controls a bystander girl. After enough water hits she swaps to a circle collider, awards 50
 * points, runs off in a random direction and starts every non-running enemy within yellRadius.
 * Once running she ignores further water and is pushed along transform.up every physics step, with
 * drag limiting her speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GirlControl: MonoBehaviour {
  
  public float speed = 50f;
  public int hitsToRun = 10;
  public float yellRadius = 20f;
  public GameObject girlScore;
  public bool timeEnded { get; set; }

  private int numOfHits;
  private bool running;
  private Rigidbody2D rb;
  private Text score;
  private Animator anim;

  void Awake () {
    rb = GetComponent<Rigidbody2D>();
    score = GameObject.Find("Score").GetComponent<Text>();
    anim = GetComponent<Animator>();

    timeEnded = false;

    transform.Rotate(0, 0, Random.Range(0f, 360f));
  }

  void OnTriggerEnter2D(Collider2D other) {
    if(other.gameObject.tag == "Water" && !running) {
      ++numOfHits;
      // The comparison is strict, so with hitsToRun 10 the eleventh hit triggers this block.
      if(numOfHits > hitsToRun) {
        GetComponent<AudioSource>().Play();
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<EdgeCollider2D>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;

        if(!timeEnded) {
          increaseScore();
        }
        startRun();
        informEnemiesAround();
      }
    }
  }

  void FixedUpdate () {
    if (running) {
      rb.AddForce(transform.up * speed);  
    }
  }

  private void startRun() {
    rb.mass = 3;
    rb.drag = 5;

    float angle = Random.Range(0f, 360f);
    transform.eulerAngles = new Vector3(0, 0, angle);
    GetComponent<Rigidbody2D>().AddForce(transform.up * speed);

    running = true;
    anim.SetBool("Running", running);
  }

  private void increaseScore() {
    GameObject newText = Instantiate(girlScore, this.transform.position, Quaternion.identity) as GameObject;
    newText.transform.parent = gameObject.transform;
    int scorenum = int.Parse(score.text);
    scorenum += 50;
    score.text = scorenum.ToString();
  }

  private void informEnemiesAround() {
    // Enemies started here skip their own run scoring, which lets them score later when paralyzed.
    Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2 (transform.position.x, transform.position.y), yellRadius);
    foreach (Collider2D coll in colliders) {
      if (coll.gameObject.tag == "Enemy") {
        EnemyControl enem = coll.gameObject.GetComponent<EnemyControl>();
        if (!enem.running) {
          enem.startRun();
        }
      }
    }
  }
}

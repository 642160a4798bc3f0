/*
 * Drives an enemy that reacts to water hits, counted in numOfHits. Enough hits make it run at the
 * player, which awards 100 points and switches the music to techno. Further hits while it runs
 * paralyze it for three seconds. A running, unparalyzed enemy that touches the player reports a
 * catch. Timer sets timeEnded to stop scoring, and PlayerControl may point player at an empty
 * object left where the player drowned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyControl: MonoBehaviour {

  public int hitsToRun = 10;
  public int hitsToParalyze = 100;
  public float speed;
  public Transform player { get; set; }
  public bool timeEnded { get; set; }
  public AudioClip[] enemyHitSounds;
  public AudioClip[] enemyYellSounds;
  public AudioClip paralyzedSound;
  public GameObject enemyScore;
  public bool running { get; set; }
  public bool scoreIncreased { get; set; }

  private MusicPlayer music;
  private bool paralyzed;
  private int numOfHits;
  private Text score;
  private Rigidbody2D rb;
  private Animator anim;
  private AudioSource audioSrc;

  void Awake() {
    // Needs objects in the scene tagged Player and named Score and MusicPlayer.
    player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
    score = GameObject.Find("Score").GetComponent<Text>();
    music = GameObject.Find("MusicPlayer").GetComponent<MusicPlayer>();
    rb = GetComponent<Rigidbody2D>();
    anim = GetComponent<Animator>();
    audioSrc = GetComponent<AudioSource>();

    transform.Rotate(0, 0, Random.Range(0f, 360f));

  }

  void Start () {
    running = false;
    scoreIncreased = false;
    timeEnded = false;

    Vector3 euler = transform.eulerAngles;
    euler.z = Random.Range(0f, 360f);
    transform.eulerAngles = euler;
  }

  void FixedUpdate () {
    if(running && !paralyzed) {
      // The sprite faces along transform.up, so 90 degrees is subtracted from the atan2 angle to
      // aim up at the player before pushing forward.
      float angle = Mathf.Atan2(player.transform.position.y - transform.position.y, player.transform.position.x - transform.position.x) * Mathf.Rad2Deg - 90;
      transform.eulerAngles = new Vector3(0, 0, angle);
      GetComponent<Rigidbody2D>().AddForce(transform.up * speed);
    }
  }

  void OnTriggerEnter2D(Collider2D other) {
  	if(other.gameObject.tag == "Water" && !running) {
  		++numOfHits;
  		// The comparison is strict, so with hitsToRun 10 the eleventh hit starts the run. The
  		// count is then reset, so paralysis needs another hitsToParalyze + 1 hits.
  		if(numOfHits > hitsToRun) {
        numOfHits = 0;

        if(!timeEnded) {   
          increaseScore();
        }
  			startRun();
  		}
  	} else if(other.gameObject.tag == "Player" && running && !paralyzed) {
      player.gameObject.GetComponent<PlayerControl>().announceCatch();
    } else if(other.gameObject.tag == "Water" && running && !paralyzed) {
      ++numOfHits;
      if(numOfHits > hitsToParalyze) {

        // scoreIncreased is already true when the run was earned by water, so only enemies started
        // by a girl's yell score when paralyzed.
        if(!scoreIncreased && !timeEnded) {
          increaseScore(); 
        }
  			StartCoroutine(beParalyzed());
  		}
    }
  }

  /// <summary>
  /// While paralyzed, both the water branch and the catch branch are skipped. Hits are not counted
  /// and this coroutine is not restarted until it clears the flag.
  /// </summary>
  IEnumerator beParalyzed() {
    paralyzed = true;
    anim.SetBool("Paralyzed", paralyzed);
    audioSrc.Stop();
    audioSrc.clip = paralyzedSound;
    audioSrc.Play();
    yield return new WaitForSeconds(3f);
    numOfHits = 0;
    paralyzed = false;
    anim.SetBool("Paralyzed", paralyzed);

  }

  private void increaseScore() {
    GameObject newText = Instantiate(enemyScore, this.transform.position, Quaternion.identity) as GameObject;
    newText.transform.parent = gameObject.transform;
    // The Score text must hold an integer; for example "250" becomes "350".
    int scorenum = int.Parse(score.text);
    scorenum += 100;
    score.text = scorenum.ToString();
    scoreIncreased = true;
  }

  public void startRun() {
    playTechnoMusic();
    getRandomSoundAndPlayIt(enemyHitSounds);

    rb.mass = 1;
    running = true;
    anim.SetBool("Running", running);

    // The repeat interval is drawn once per run, between 3 and 10 seconds.
    InvokeRepeating("yellRandomly", 3f, Random.Range(3f, 10f));
  }

  private void yellRandomly() {
    if(!paralyzed) {
      getRandomSoundAndPlayIt(enemyYellSounds);
    }
  }

  private void getRandomSoundAndPlayIt(AudioClip[] arr) {
    int index = Random.Range(0, arr.Length);
    audioSrc.clip = arr[index];
    audioSrc.Play();
  }

  private void playTechnoMusic() {
    // playSpeedcore stays true once techno starts, so only the first enemy to run restarts the
    // music.
    if(!music.playSpeedcore) {
      music.stopCurrentMusic();
      music.playTechnoMusic();
    }
  }
}

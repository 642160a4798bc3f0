/*
 * Fires one water particle per frame toward the cursor while Fire1 is held, ammo remains and the
 * round allows it. The ammo slider is updated every frame. The splash sound starts once when
 * firing begins and stops on any frame that does not fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class SplashGun: MonoBehaviour {

  public Rigidbody2D waterParticle;
  public Slider ammoSlider;
  public float speed = 20f;
  public int maxAmmo = 500;
  public int ammo = 500;
  public bool catched { get; set; }
  public bool freeToShoot { get; set; }
  public bool gamePaused { get; set; }

  private bool soundPlaying;

  private AudioSource splashSound;
  private AudioSource refillSound;

  void Awake () {
    // The first AudioSource is the splash sound and the second is the refill sound.
    AudioSource[] audioSources = GetComponents<AudioSource>();
    splashSound = audioSources[0];
    refillSound = audioSources[1];

    catched = false;
    freeToShoot = false;
    ammo = maxAmmo;
    ammoSlider.maxValue = ammo;
    gamePaused = false;
  }

  void Update () {

    ammoSlider.value = ammo;

    if (Input.GetButton("Fire1") && ammo > 0 && freeToShoot && !catched && !gamePaused) {
      ammo--;
      Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
      Vector3 dif = pos - transform.position;
      // Example: a cursor offset equally up and right gives 45 degrees, and the particle is then
      // pushed along its right axis.
      float rot = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg;
      Rigidbody2D cloneRb = Instantiate(waterParticle, transform.position, transform.rotation) as Rigidbody2D;
      cloneRb.transform.rotation = Quaternion.AngleAxis(rot, Vector3.forward);
      cloneRb.AddForce(cloneRb.transform.right * speed);
      if(!soundPlaying) {
        splashSound.Play();
        soundPlaying = true;
      }
    } else {
      splashSound.Stop();
      soundPlaying = false;
    }
  }

  public void Refill() {
    refillSound.Play();
    ammo = maxAmmo;
  }
}

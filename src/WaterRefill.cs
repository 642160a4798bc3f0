/*
 * Pickup that refills the Gun-tagged SplashGun once a Player-tagged collider enters its trigger,
 * then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class WaterRefill : MonoBehaviour
{
    private SplashGun splashGun;
    void Awake()
    {
        // Looked up once in Awake, so a Gun-tagged object with a SplashGun must already exist when
        // this pickup loads.
        splashGun = GameObject.FindGameObjectWithTag("Gun").GetComponent<SplashGun>();
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            splashGun.Refill();
            Destroy(gameObject);
        }
    }
}

/*
 * Destroys its own object lifeTime seconds after it awakes.
 */
using UnityEngine;

public class DestroySelf: MonoBehaviour {
  public float lifeTime = 1f;

  void Awake() {
    Destroy(this.gameObject, lifeTime);
  }
}

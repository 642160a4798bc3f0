/*
 * Removes anything except water that crosses the map edge and leaves a splash in its place. A
 * player is flagged as drowned first, so its OnDestroy reports death. Objects above y 14 are moved
 * up two units before the splash is placed.
 */
using UnityEngine;

public class MapEdge: MonoBehaviour {

  public GameObject splash;

  void OnTriggerEnter2D (Collider2D other) {
    if (other.gameObject.tag != "Water") {
      if (other.gameObject.tag == "Player") {
        other.gameObject.GetComponent<PlayerControl>().drowned = true;
      }
      if (other.transform.position.y > 14) {
        other.transform.position = new Vector3(other.transform.position.x, other.transform.position.y + 2, other.transform.position.z);
      }
      Instantiate(splash, other.transform.position, transform.rotation);
      Destroy(other.gameObject);
    }
  }
}

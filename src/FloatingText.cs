/*
 * Moves its object upward at speedToMoveY units per second and destroys it once timerForDestroy,
 * counted down each frame, reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingText : MonoBehaviour {
  public static FloatingText instance;
  public float timerForDestroy = 1f;
  public float speedToMoveY = 30f;
  // Use this for initialization
  void Start () {
    // Holds whichever FloatingText ran Start most recently.
    instance = this;
  }
	
  void Update () {

    timerForDestroy -= Time.deltaTime;
    this.gameObject.transform.position += new Vector3(0, Time.deltaTime * speedToMoveY, 0);
    if (timerForDestroy <= 0f) {
      Destroy(this.gameObject);
    }
  }
}

/*
 * While a Player-tagged collider overlaps this trigger, sends offset to CameraManager on enter and
 * on each stay callback, and ends the override when it exits.
 */
using UnityEngine;

public class CameraOffset : MonoBehaviour {
  public Vector3 offset;

  void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Player")) {
      CameraManager.instance.OverrideOffsetStart(offset);
    }
  }

  void OnTriggerExit(Collider other) {
    if (other.CompareTag("Player")) {
      CameraManager.instance.OverrideOffsetEnd();
    }
  }
  void OnTriggerStay(Collider other) {
    if (other.CompareTag("Player")) {
      CameraManager.instance.OverrideOffsetStart(offset);
    }
  }
}

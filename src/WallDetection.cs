/*
 * Disables the parent player's attacks while this trigger overlaps a Floor- or Wall-tagged
 * collider and re-enables them on exit. OnTriggerStay reapplies the block on each physics step, so
 * leaving one of two overlapping surfaces lifts it only until the next stay callback.
 */
using UnityEngine;

public class WallDetection : MonoBehaviour {
  UnityStandardAssets.Characters.FirstPerson.SideViewController m_Player;
  // Use this for initialization
  void Start () {
    m_Player = GetComponentInParent<UnityStandardAssets.Characters.FirstPerson.SideViewController>();
  }
	
	// Update is called once per frame
	void Update () {
		
	}

  private void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Floor") || other.CompareTag("Wall")) {
      m_Player.SetCanAttack(false);
    }
  }
  void OnTriggerStay(Collider other) {
    if (other.CompareTag("Floor") || other.CompareTag("Wall")) {
      m_Player.SetCanAttack(false);
    }
  }
  private void OnTriggerExit(Collider other) {
    if (other.CompareTag("Floor") || other.CompareTag("Wall")) {
      m_Player.SetCanAttack(true);
    }
  }
}

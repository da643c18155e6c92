/*
 * When this trigger touches a Floor- or Wall-tagged collider, spawns HitFX at its own position and
 * rotation and tells the parent SwordMov, if one was found, to return.
 */
using UnityEngine;

public class SwordDetection : MonoBehaviour {
  private SwordMov m_Script;
  public GameObject HitFX;
	void Start () {
    m_Script = GetComponentInParent<SwordMov>();
	}
	
	void Update () {
		
	}

  private void OnTriggerEnter(Collider other) {
    if (other.CompareTag("Floor") || other.CompareTag("Wall")) {
      Instantiate(HitFX, GetComponent<Collider>().gameObject.transform.position,
        GetComponent<Collider>().gameObject.transform.rotation);
      if(m_Script != null)
        m_Script.SetReturn(true);
    }
  }
}

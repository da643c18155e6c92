/*
 * Destroys its own GameObject m_DelayInSecond seconds after Start runs.
 */
using UnityEngine;

public class AutoDestroyAfterDelay : MonoBehaviour {

  public float m_DelayInSecond;

  // Use this for initialization
  void Start () {
    Invoke("DestroyMyself", m_DelayInSecond);
  }
	
  void DestroyMyself() {
    Destroy(gameObject);
  }
}

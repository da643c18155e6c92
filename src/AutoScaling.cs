using UnityEngine;

public class AutoScaling : MonoBehaviour {
  public Vector3 m_ScaleEffect;

  // Update is called once per frame
  void Update () {
    // Scale changes by m_ScaleEffect each second. Negative components shrink the object and can
    // pass through zero.
    gameObject.transform.localScale += m_ScaleEffect * Time.deltaTime;
  }
}

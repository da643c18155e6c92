/*
 * Aims this transform at m_TargetOffset in each LateUpdate, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraTarget : MonoBehaviour {

  public Transform m_TargetOffset;

	void LateUpdate () {
    transform.LookAt(m_TargetOffset);
	}
}

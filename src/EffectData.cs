/*
 * Serializable record for one effect entry: a time in seconds, the effect prefab, its sorting
 * layer and order, a transform, and editor foldout flags.
 */
using UnityEngine;

[System.Serializable]
public class EffectData
{
  #region GUI
  public float m_fTimeSec = 0.0f; // 시간
  public GameObject m_goEffect;
  public int m_SortingLayerID;
  public int m_SortingOrder;

  public bool m_bFoldoutOpen = true;
  public bool m_bTransformFoldout = true;
  public Vector3 m_goPos = new Vector3(0, 0, 0);
  public Vector3 m_goRotation = new Vector3(0, 0, 0);
  public Vector3 m_goScale = new Vector3(1.0f, 1.0f, 1.0f);
  public bool m_bSortingFoldout = true;
  #endregion
}

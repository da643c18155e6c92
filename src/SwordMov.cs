/*
 * Moves a thrown sword from its spawn point to a target fixed at Start from the player's
 * SideViewController, then back to the player. Outbound it moves at m_Speed until within 0.3
 * units, then snaps onto the target and sets m_CanReturn. SideViewController or SwordDetection
 * then call SetReturn(true). On the way back it homes on the player's current position. Within 0.5
 * units it clears the player's attacking and inside-bar flags and destroys itself.
 */
using UnityEngine;

public class SwordMov : MonoBehaviour {

  public float m_Speed;
  public float m_WaitTime;
  public Transform visualContainer;

  private Rigidbody m_Rb;
  private Vector3 m_Target;
  private bool m_IsReturning;
  private GameObject m_Player;

  private Vector3 m_OriginPosi;
  private bool m_CanReturn;

  void Start() {
    m_Rb = gameObject.GetComponent<Rigidbody>();
    m_IsReturning = false;
    m_CanReturn = false;
    m_Player = GameObject.FindGameObjectWithTag("Player");
    m_OriginPosi = m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().GetOriginePosi();
    m_Target = m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().GetDestiAttack();
  }

  // Update is called once per frame
  void Update() {
    if (m_IsReturning) {
      m_Rb.position = Vector3.MoveTowards(transform.position, m_Player.transform.position, m_Speed * Time.deltaTime);
      float angle = AngleTo(transform.position, m_Player.transform.position);
      transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle + 90));
      if (Vector3.Distance(m_Player.transform.position, transform.position) < 0.5f) {
        m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().SetIsAttacking(false);
        m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().SetIsInsideBar(false);
        Destroy(gameObject);
      }
    }
    else {
      float dist = Vector3.Distance(transform.position, m_Target);
      transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
      if (dist >= 0.3f) {
        m_Rb.position = Vector3.MoveTowards(transform.position, m_Target, m_Speed * Time.deltaTime);
      }
      else {
        transform.position = m_Target;
        m_CanReturn = true;
      }
    }
  }

  /// <summary>
  /// Signed angle in degrees from +x to the target in the XY plane, since the Vector3 arguments
  /// lose z. It is negative when the target is below pos. Example: pos (0,0) and target (0,-1) give
  /// 90 * -1 = -90, and Update adds 90, so the sword's z rotation becomes 0.
  /// </summary>
  float AngleTo(Vector2 pos, Vector2 target) {
    Vector2 dir = target - pos;
    float rightDir = target.y < pos.y ? -1 : 1;
    return Vector2.Angle(Vector2.right, dir) * rightDir;
  }

  private void OnTriggerEnter(Collider other) {

  }

  private void OnTriggerExit(Collider other) {
    if (other.CompareTag("Barreau")) {
      m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().SetIsInsideBar(false);
    }
  }
  /// <summary>
  /// Keeps the player's inside-bar flag true while overlapping a Barreau collider, and exit clears
  /// it. SideViewController refuses to teleport while the flag is set.
  /// </summary>
  private void OnTriggerStay(Collider other) {
    if (other.CompareTag("Barreau")) {
      m_Player.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController>().SetIsInsideBar(true);
    }
  }

  public void RotateVisual(float rotation) {
    visualContainer.localRotation = Quaternion.Euler(0, 0, rotation);
  }

  public bool CanReturn() {
    return m_CanReturn;
  }

  public void SetReturn(bool isReturning) {
    m_IsReturning = isReturning;
    m_CanReturn = true;
  }
}

/*
 * Gives an airborne player a ground-pound on Space. Movement control is switched off and the
 * player is made invulnerable, then a model spins one full turn, the player falls with amplified
 * gravity until grounded, an impact effect is spawned and control is handed back. Update steps
 * through a small state machine while FixedUpdate supplies the fall, and the two share
 * m_GroundAttackState and m_MoveDir.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(SideViewController))]
public class GroundAttack : MonoBehaviour {

    CharacterController m_CharacterController;
    SideViewController m_SideViewController;

    bool m_IsGroundAttackEnabled;
    EGroundAttackState m_GroundAttackState;

    public float m_InvulnerableDelayInSecond = 1.0f;

    public float m_SpeedDown = 4.0f;

    public Transform m_TransformToRotate;
    public float m_SpeedToRotate = 5.0f;

    Vector3 m_MoveDir = Vector3.zero;

    float m_CurrentRotation = 0.0f;

    public GameObject m_GroudningFX = null;
    public GameObject m_GroundingAttackEffect = null;

    public AudioSource stun;
    public AudioSource groundAfterStun;

    // Use this for initialization
    void Start ()
    {
        m_CharacterController = GetComponent<CharacterController>();
        m_SideViewController = GetComponent<SideViewController>();
        m_GroundAttackState = EGroundAttackState.START_ANIMATION;
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Only starts in the air; pressing again mid-attack restarts it from the spin.
            if (!m_CharacterController.isGrounded)
            {
                stun.Play();
                // Vertical speed is reset so the fall starts from rest.
                m_MoveDir = new Vector3();
                m_IsGroundAttackEnabled = true;
                m_SideViewController.enabled = false;
                m_SideViewController.SetInvulnerableFor(m_InvulnerableDelayInSecond, true);
                m_CurrentRotation = 0.0f;
                m_GroundAttackState = EGroundAttackState.START_ANIMATION;
            }
        }

        if (m_IsGroundAttackEnabled)
        {
            switch (m_GroundAttackState)
            {
                case EGroundAttackState.START_ANIMATION:
                    // Spins m_SpeedToRotate degrees per frame, e.g. at 5 per frame it takes 73
                    // frames to pass 360.
                    m_TransformToRotate.transform.Rotate(new Vector3(0, 0, m_SpeedToRotate));
                    m_CurrentRotation += m_SpeedToRotate;

                    if (m_CurrentRotation > 360.0f)
                    {
                        m_TransformToRotate.transform.rotation = Quaternion.identity;
                        // ++ moves to the next declared value, so the enum's declaration order is
                        // the order of the steps.
                        ++m_GroundAttackState;
                        groundAfterStun.Play();
                        m_GroudningFX.SetActive(true);
                    }
                    break;

                case EGroundAttackState.FALLING:
                    if (m_CharacterController.isGrounded)
                    {
                        m_GroudningFX.SetActive(false);
                        ++m_GroundAttackState;
                    }
                    break;
               
                case EGroundAttackState.GROUND_EFFECT:
                    
                    Instantiate(m_GroundingAttackEffect, gameObject.transform.position, Quaternion.identity);
                    
                    ++m_GroundAttackState;
                    break;
               
                // The state stays at ENDING with the flag off, so nothing runs until the next
                // Space press resets it.
                case EGroundAttackState.ENDING:
                    m_IsGroundAttackEnabled = false;
                    m_SideViewController.enabled = true;
                    break;

                default:
                    break;
            }
        }
    }

    void FixedUpdate()
    {
        if (m_GroundAttackState == EGroundAttackState.FALLING)
        {
            // Velocity grows by gravity times m_SpeedDown each physics step, and horizontal parts
            // are dropped so the fall is straight down.
            m_MoveDir += Physics.gravity * m_SpeedDown * Time.fixedDeltaTime;
            m_MoveDir = new Vector3(0, m_MoveDir.y, 0);
            m_CharacterController.Move(m_MoveDir * Time.fixedDeltaTime);
        }
    }
}

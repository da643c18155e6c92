/*
 * Moves the player to a target over several physics steps. TeleportToTarget disables the movement
 * controller and starts the effects, and FixedUpdate closes in on the target. On arrival
 * TeleportCompleted grants invulnerability, re-enables the controller and schedules the particle
 * effect to stop.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(SideViewController))]
public class TeleportController : MonoBehaviour
{
    CharacterController m_CharacterController;
    SideViewController m_SideViewController;

    bool m_IsTeleporting = false;
    Vector3 m_TargetPosition;
    public ParticleSystem m_TeleportFx;

    public float m_TeleportSpeed = 0.4f;
    public float m_DelayStopFX = 0.4f;

    public float m_InvulnerableDelayInSecond = 1.0f;

    public AudioSource teleportSFX;

    // Use this for initialization
    void Start ()
    {
        m_CharacterController = GetComponent<CharacterController>();
        m_SideViewController = GetComponent<SideViewController>();
    }
    	
    void FixedUpdate ()
    {
        if (m_IsTeleporting)
        {
            // Snaps once within twice m_TeleportSpeed units, 0.8 with the default.
            if (Vector3.Distance(gameObject.transform.position, m_TargetPosition) <= m_TeleportSpeed * 2)
            {
                gameObject.transform.position = m_TargetPosition;
                m_SideViewController.SetInvulnerableFor(m_InvulnerableDelayInSecond, false);
                TeleportCompleted();
            }
            else
            {
                // With the default each step covers 40% of the remaining distance, so 10 units
                // shrink to 6, 3.6, 2.16 and so on.
                Vector3 newPos = Vector3.Lerp(gameObject.transform.position, m_TargetPosition, m_TeleportSpeed);
                gameObject.transform.position = newPos;
            }
        }
    }

    void TeleportCompleted()
    {
        m_IsTeleporting = false;
        Invoke("DelayStopFX", m_DelayStopFX);
        teleportSFX.Stop();
        m_SideViewController.enabled = true;
        m_SideViewController.TeleportCompleted();
    }

    void DelayStopFX()
    {
        // Leaves the effect running if another teleport started during the delay.
        if (!m_IsTeleporting && m_TeleportFx != null)
        {
            m_TeleportFx.Stop();
        }
    }

    public void TeleportToTarget(Vector3 aPosition)
    {
        m_TargetPosition = aPosition;
        if (m_TeleportFx != null)
        {
            m_TeleportFx.Play();
            teleportSFX.Play();
        }
        // The controller stays off for the whole move so its input does not fight the position
        // updates.
        m_SideViewController.enabled = false;
        m_IsTeleporting = true;
    }
}

/*
 * Moves a camera smoothly after the player each frame. The target's x follows the player, while
 * its height changes only once the player leaves a band of JumpDeadzone above or below it. A lead
 * along the player's movement and a right-stick offset are then added. FocusCamera can pin the
 * target to a fixed point until the camera comes close, and OverrideOffsetStart/End swap the
 * offset used when comparing camera and target. Update's order matters: the height difference is
 * measured against the previous frame's target before that target is recomputed.
 */
using UnityEngine;


public class CameraManager : MonoBehaviour
{

    public float AimOffsetX = 5;
    public float JumpDeadzone = 11;
    public float CameraLearpFactor = 0.04f;
    public float CameraCatchupLearpFactor = 0.25f;
    public float DirectionalOffset = -14;

    public Vector3 CameraOffset = new Vector3(0, 0, 30);

    public GameObject Camera;
    public GameObject Player;

    /// <summary>
    /// Start sets this to the last CameraManager to start, so other scripts such as EnemyAI reach
    /// it without holding a reference.
    /// </summary>
    public static CameraManager instance;

    private Vector3 m_TargetPosition;

    private Vector3 m_PlayerPosition;
    private Vector3 m_CameraPosition;
    private Vector3 m_CameraOffsetOverride;

    private Vector3 m_DirectionalOffset;

    private Vector3 m_PlayerMouvement;

    private Vector3 m_AimOffset;

    private bool m_CameraOverride;

    //For camera catchup on jump
    public float m_PlayerHeightDiference = 0;
    private bool m_CameraCatchup = false;

    //For override
    public float m_OverrideDistanceFromTarget = 1;
    private bool m_OffsetOverride = false;

    // Use this for initialization
    void Start()
    {
        instance = this;
        if (Player)
        {
            m_PlayerPosition = Player.transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        ComputePlayerMovement();

        ComputeCameraPosition();
        ComputeHeightDiference();

        //Calc movement offset
        ComputeDirectionalOffset();

        //Calculate AimOffset
        ComputeAimOffset();        

        //Comute the target per scenarios
        if (Vector3.Distance(m_CameraPosition, m_TargetPosition) < m_OverrideDistanceFromTarget && m_CameraOverride)
        {
            // This is checked before the target is recomputed, so normal following resumes in this
            // same frame once the camera is within m_OverrideDistanceFromTarget of the focus
            // point.
            m_CameraOverride = false;
        }
        if (!m_CameraOverride)
        {
            ComputeTargetPosition();
        }
        //Learp toward target
        LearpCameraTowardTarget();

        Debug.DrawLine(m_TargetPosition - new Vector3(100, JumpDeadzone, 0f), m_TargetPosition - new Vector3(-100, JumpDeadzone, 0f), Color.red);
        Debug.DrawLine(m_TargetPosition - new Vector3(100, -JumpDeadzone, 0f), m_TargetPosition - new Vector3(-100, -JumpDeadzone, 0f), Color.blue);
    }


    void ComputePlayerMovement()
    {
        if (Player)
        {
            Vector3 newPos = Player.transform.position;
            // Old minus new, so this vector points against the player's motion; the negative
            // DirectionalOffset flips it back.
            m_PlayerMouvement = m_PlayerPosition - newPos;
            m_PlayerPosition = newPos;
        }
    }

    void ComputeCameraPosition()
    {
        m_CameraPosition = Camera.transform.position;
        if (m_OffsetOverride)
        {
            m_CameraPosition += m_CameraOffsetOverride;
        }
        else
        {
            m_CameraPosition += CameraOffset;
        }
    }
    void ComputeHeightDiference()
    {
        m_PlayerHeightDiference = Player.transform.position.y - m_TargetPosition.y;
    }

    void ComputeDirectionalOffset()
    {
        // E.g. a player moving right gives (-1,0,0) once normalized, and times -14 that is
        // (14,0,0), so the camera leads 14 units ahead. A still player gives a zero lead, and only
        // x is kept.
        m_DirectionalOffset = m_PlayerMouvement.normalized * DirectionalOffset;
        m_DirectionalOffset.y = 0;
        m_DirectionalOffset.z = 0;
    }

    void ComputeAimOffset()
    {
        m_AimOffset = new Vector3(Input.GetAxis("Right_Horizontal") * AimOffsetX, 0,0);
    }

    void ComputeTargetPosition()
    {

        m_CameraCatchup = false;
        // Normally only x is refreshed, and y and z keep their earlier values; this is what
        // creates the vertical deadzone.
        m_TargetPosition.x = m_PlayerPosition.x;
        if (m_PlayerHeightDiference > JumpDeadzone || m_PlayerHeightDiference < -JumpDeadzone)
        {
            // E.g. with JumpDeadzone 11 and the player 12 above the target, the whole target snaps
            // to the player's position lowered by 11, and the faster catch-up factor is used.
            m_TargetPosition = m_PlayerPosition;
            m_TargetPosition -= new Vector3(0, JumpDeadzone, 0);
            m_CameraCatchup = true;
        }
        m_TargetPosition += m_DirectionalOffset;
        m_TargetPosition += m_AimOffset;

    }

    void LearpCameraTowardTarget()
    {
        //Calculate direction
        Vector3 Direction = (m_TargetPosition - m_CameraPosition);

        //Determine learp factor
        float learpFactor = (m_CameraCatchup ? CameraCatchupLearpFactor : CameraLearpFactor);

        // Covers a fraction of the remaining gap per frame. The ×30 makes the factor apply per
        // 1/30 s, so at 30 fps the default 0.04 closes 4% of the gap each frame.
        Camera.transform.position += Direction * learpFactor * Time.deltaTime * 30f;
    }

    public void FocusCamera(Vector3 cameraPosition)
    {
        m_TargetPosition = cameraPosition;
        // Keeps ComputeTargetPosition from replacing this point until the camera gets close to it.
        m_CameraOverride = true;
    }

    public void OverrideOffsetStart(Vector3 cameraOffset)
    {
        m_CameraOffsetOverride = cameraOffset;
        m_OffsetOverride = true;
    }

    public void OverrideOffsetEnd()
    {
        m_OffsetOverride = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(m_TargetPosition, 0.3f);
        

        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(m_PlayerPosition, 0.3f);

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(m_CameraPosition, 0.3f);

        Gizmos.color = Color.green;
    }
}

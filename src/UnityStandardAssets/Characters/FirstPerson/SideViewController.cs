/*
 * Side-view player controller built on a CharacterController. Update samples the ground state,
 * jump presses and right-stick aim. FixedUpdate turns horizontal input, jumping and gravity into
 * movement locked to the XY plane. Attack spawns a SwordMov, which reads its origin and
 * destination through GetOriginePosi and GetDestiAttack and reports back through SetIsAttacking
 * and SetIsInsideBar. Teleport hands the sword's position to TeleportController, and
 * TeleportCompleted destroys the sword, restores attacking and holds the player in the air
 * briefly. Touching a GameController-tagged trigger, or a GetHit that is accepted, clears
 * m_IsAlive, which stops all movement and input, and opens the level-end score screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson {
  [RequireComponent(typeof(CharacterController))]
  public class SideViewController : MonoBehaviour {
    /// <summary>
    /// Overwritten in every GetInput call: it is true while A or D is held, which selects
    /// m_WalkSpeed and enables footstep sounds. Otherwise m_RunSpeed applies.
    /// </summary>
    [SerializeField] public bool m_IsWalking;
    [SerializeField] private float m_WalkSpeed;
    [SerializeField] private float m_RunSpeed;
    /// <summary>
    /// Scales how much of the movement speed is added to the step cycle in ProgressStepCycle. At 0,
    /// velocity alone advances it.
    /// </summary>
    [SerializeField] [Range(0f, 1f)] private float m_RunstepLenghten;
    [SerializeField] private float m_JumpSpeed;
    /// <summary>
    /// Downward y speed set on every grounded physics step, so the controller keeps touching the
    /// ground.
    /// </summary>
    [SerializeField] private float m_StickToGroundForce;
    [SerializeField] private float m_GravityMultiplier;
    [SerializeField] private bool m_UseHeadBob;
    [SerializeField] private float m_StepInterval;

    [Header("Player Attributes")]
    [SerializeField] private GameObject m_AttObj;
    [SerializeField] private GameObject m_OrigineSword;
    [SerializeField] private GameObject m_PointOrigine;
    /// <summary>
    /// Start shifts the spawned destination marker's x by this amount. Each thrown sword reads the
    /// marker's position as its target.
    /// </summary>
    [SerializeField] private float m_DistanceAttack;
    /// <summary>
    /// Seconds that StayUp suspends gravity after a teleport. The time is counted down only in
    /// airborne physics steps.
    /// </summary>
    [SerializeField] private float m_DelayBeforeFallingBack = 0.5f;
    [SerializeField] private float m_DelayBeforeCanTeleport = 0.5f;
    [SerializeField] private GameObject m_InvulnerableFX;
    [SerializeField] private Transform m_PlayerVisual;

    [Header("Cursor")]
    [SerializeField] private GameObject m_DestiObject;
    [SerializeField] private GameObject m_ArrowObject;

    [Header("Maximum number of times the player can teleport")]
    [SerializeField] private int m_TeleportNum;

    [SerializeField] private HUDController m_HUDController;

    /// <summary>
    /// Velocity in units per second passed to CharacterController.Move. Its y carries jump and
    /// gravity across steps, and its z is zeroed before each move.
    /// </summary>
    private Vector3 m_MoveDir = Vector3.zero;
    private Camera m_Camera;
    private bool m_Jump;
    private float m_YRotation;
    private Vector2 m_Input;
    private CharacterController m_CharacterController;
    private CollisionFlags m_CollisionFlags;
    private bool m_PreviouslyGrounded;
    /// <summary>
    /// False from an airborne throw until the next grounded Update. It gates both CanTeleport and
    /// the reset of m_TimeTeleported.
    /// </summary>
    private bool m_GroundingSinceLastTeleport = true;
    private Vector3 m_OriginalCameraPosition;
    private float m_StepCycle;
    private float m_NextStep;
    private bool m_Jumping;
    private bool m_CanAttack;
    private bool m_IsAttacking;
    private bool m_CanTeleport;
    /// <summary>
    /// Set from the sign of horizontal input and kept while input is zero. It picks the idle facing
    /// of the sword origin and the visual.
    /// </summary>
    private bool isLookingRight = true;
    private GameObject m_ThrownWeapon;
    private bool m_IsAlive;
    private Rigidbody m_IniRig;
    /// <summary>
    /// Seconds of suspended gravity left after a teleport, set by StayUp.
    /// </summary>
    private float delayBeforeFallingAgain;
    /// <summary>
    /// Last right-stick aim angle in degrees about z, applied to each newly thrown sword's visual.
    /// </summary>
    private float swordInitialRotation;
    /// <summary>
    /// Seconds of invulnerability left. IsInvulnerable is true while this is positive, and Update
    /// counts it down.
    /// </summary>
    private float invulnerableDelay;
    public bool IsInvulnerable { get { return invulnerableDelay > 0; } }
    public float GravityMultiplier { get { return m_GravityMultiplier; } }
    private Animator anim;
    private bool isInsideBar;
    private GameObject m_Destination;
    private GameObject m_Arrow;

    /// <summary>
    /// Counts down in FixedUpdate between footstep clips.
    /// </summary>
    private float soundStepTimer;
    public float sountStepDuration = 0.5f;
    private bool m_IsTeleporting;
    private int m_TimeTeleported;
    private GameController m_GameController;

    private void Start() {
      // Needs a GameController-tagged object carrying a GameController component, because both
      // end-of-level paths call its EnableMusic.
      m_GameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
      Time.timeScale = 1;
      // The marker and the arrow are spawned without a parent, so the marker's localPosition here
      // is its world position.
      m_Destination = Instantiate(m_DestiObject);
      m_Arrow = Instantiate(m_ArrowObject);
      m_Destination.transform.localPosition = new Vector3(m_Destination.transform.localPosition.x + m_DistanceAttack, m_Destination.transform.localPosition.y, m_Destination.transform.localPosition.z);
      m_CharacterController = GetComponent<CharacterController>();
      m_Camera = Camera.main;
      m_OriginalCameraPosition = m_Camera.transform.localPosition;
      m_StepCycle = 0f;
      m_NextStep = m_StepCycle / 2f;
      m_Jumping = false;

      m_CanAttack = true;
      m_IsAttacking = false;
      m_CanTeleport = true;
      m_IsAlive = true;
      anim = GetComponentInChildren<Animator>();
      // footSource is this object's own AudioSource. jump, landing and deadScream are separately
      // assigned sources.
      footSource = GetComponent<AudioSource>();

      m_TimeTeleported = 0;
    }

    public bool isgrounded;
    private void Update() {
      // Public copy of the grounded state, refreshed every frame.
      isgrounded = m_CharacterController.isGrounded;

      float rightHorizontal = Input.GetAxis("Right_Horizontal");
      float rightVertical = Input.GetAxis("Right_Vertical");
      if (m_IsAlive) {
        // This is the only place m_TimeTeleported resets to 0: on a grounded frame while the flag
        // is still false, which happens only after an airborne throw.
        if (!m_GroundingSinceLastTeleport) {
          if (m_CharacterController.isGrounded) {
            m_GroundingSinceLastTeleport = true;
            m_TimeTeleported = 0;
          }
        }
        // A new jump press is latched only while grounded. FixedUpdate clears m_Jump when it uses
        // it, so a press made between physics steps is kept.
        if (m_CharacterController.isGrounded && !m_Jump) {
          m_Jump = Input.GetButtonDown("Jump");
        }
        // Landing frame: plays the landing sound and clears vertical speed and the jumping state.
        if (!m_PreviouslyGrounded && m_CharacterController.isGrounded) {
          landing.Play();
          m_MoveDir.y = 0f;
          m_Jumping = false;
        }
        // Walking off a ledge without jumping drops the stick-to-ground push, so the fall starts
        // from zero vertical speed.
        if (!m_CharacterController.isGrounded && !m_Jumping && m_PreviouslyGrounded) {
          m_MoveDir.y = 0f;
        }
        m_PreviouslyGrounded = m_CharacterController.isGrounded;
        // The stick is mapped so that the negated LookRotation yaw becomes the aim angle about z.
        // Example: rightVertical 1 and rightHorizontal 0 give -joyStick (-1,0,0), a yaw of 270 and
        // an angle of -270, which equals +90 about z.
        Vector3 joyStick = new Vector3(rightVertical, 0, -rightHorizontal);
        if (joyStick.x != 0 || joyStick.z != 0) {
          float angle = -Quaternion.LookRotation(-joyStick).eulerAngles.y;
          m_OrigineSword.transform.rotation = Quaternion.Euler(0, 0, angle);
          swordInitialRotation = angle;
        }
        else {
          // With the stick centred, the sword origin and visual snap to the facing direction,
          // while swordInitialRotation keeps the last stick angle.
          if (isLookingRight) {
            m_OrigineSword.transform.rotation = Quaternion.Euler(0, 0, 0);
            m_PlayerVisual.rotation = Quaternion.Euler(0, 0, 0);
          }
          else {
            m_OrigineSword.transform.rotation = Quaternion.Euler(0, 0, 180);
            m_PlayerVisual.rotation = Quaternion.Euler(0, 180, 0);
          }
        }
      }
      // This also runs after death. The FX is hidden on the frame when the delay crosses zero.
      if (IsInvulnerable) {
        invulnerableDelay -= Time.deltaTime;
        if (!IsInvulnerable) {
          m_InvulnerableFX.SetActive(false);
        }
      }
    }

    private void FixedUpdate() {
      if (m_IsAlive) {
        float speed;
        GetInput(out speed);
        // m_Input.y is always 0 after GetInput, so only horizontal input contributes.
        Vector3 desiredMove = transform.forward * m_Input.y + transform.right * m_Input.x;

        // get a normal for the surface that is being touched to move along it
        RaycastHit hitInfo;
        // The sphere cast fetches the normal of the ground below, so the move follows slopes.
        Physics.SphereCast(transform.position, m_CharacterController.radius, Vector3.down, out hitInfo,
                           m_CharacterController.height / 2f, ~0, QueryTriggerInteraction.Ignore);
        // Normalizing discards analog magnitude. Example: a horizontal input of 0.2 still moves at
        // the full walk or run speed.
        desiredMove = Vector3.ProjectOnPlane(desiredMove, hitInfo.normal).normalized;
        m_MoveDir.x = desiredMove.x * speed;
        m_MoveDir.z = desiredMove.z * speed;

        if (m_CharacterController.isGrounded) {
          // Grounded: pushes down by m_StickToGroundForce, replaced by m_JumpSpeed when a jump is
          // pending.
          m_MoveDir.y = -m_StickToGroundForce;
          if (m_Jump) {
            anim.SetTrigger("CharacterJump");
            jump.Play();
            m_MoveDir.y = m_JumpSpeed;
            m_Jump = false;
            m_Jumping = true;
          }
        }
        else {
          // Airborne: gravity is skipped while StayUp's delay runs, so the player hovers at the
          // teleport height. Otherwise velocity gains gravity times m_GravityMultiplier each step.
          if (delayBeforeFallingAgain > 0) {
            delayBeforeFallingAgain -= Time.deltaTime;
          }
          else {
            m_MoveDir += Physics.gravity * m_GravityMultiplier * Time.fixedDeltaTime;
          }
        }

        ///ATTACK
        float attackInput = Input.GetAxis("Fire1");
        float teleportInput = Input.GetAxis("Fire2");
        // Holding Fire1 throws, and Attack ignores repeats while a sword is out. Releasing it
        // starts the sword's return once the sword reports CanReturn.
        if (attackInput != 0) {
          Attack();
        }
        else if (m_IsAttacking) {
          SwordMov swordController = m_ThrownWeapon.GetComponent<SwordMov>();
          if (swordController.CanReturn())
            swordController.SetReturn(true);
        }
        // fire2
        if (m_IsAttacking && teleportInput != 0 && !isInsideBar && m_CanTeleport
            && m_TimeTeleported < m_TeleportNum) {
          // Reached only with a sword out, Fire2 held, the sword outside any Barreau bar, the
          // throw delay passed and fewer than m_TeleportNum teleports counted.
          m_TimeTeleported++;
          Teleport();
        }

        m_MoveDir = new Vector3(m_MoveDir.x, m_MoveDir.y, 0);

        m_CollisionFlags = m_CharacterController.Move(m_MoveDir * Time.fixedDeltaTime);

        ProgressStepCycle(speed);
        UpdateCameraPosition(speed);
        // FOOTSTEP SOUND
        if (m_IsWalking && m_CharacterController.isGrounded) {
          // Footsteps play only while A or D is held on the ground: one clip every
          // sountStepDuration seconds, at a pitch between 0.5 and 0.55.
          if (soundStepTimer <= 0) {
            footSource.pitch = 0.5f + Random.Range(0, 0.05f);
            footSource.PlayOneShot(footSound);
            soundStepTimer = sountStepDuration;
          }
          else
            soundStepTimer -= Time.fixedDeltaTime;
        }
        else {
          footSource.Stop();
          soundStepTimer = 0;
        }
      }
    }

    /// <summary>
    /// Adds distance travelled plus a run bonus. Example: velocity 4, speed 5, m_RunstepLenghten
    /// 0.5 and a 0.02 s step add (4 + 2.5) * 0.02 = 0.13. Once the cycle passes m_NextStep,
    /// m_NextStep moves one m_StepInterval ahead.
    /// </summary>
    private void ProgressStepCycle(float speed) {
      if (m_CharacterController.velocity.sqrMagnitude > 0 && (m_Input.x != 0 || m_Input.y != 0)) {
        m_StepCycle += (m_CharacterController.velocity.magnitude + (speed * m_RunstepLenghten)) * Time.fixedDeltaTime;
      }
      if (!(m_StepCycle > m_NextStep)) {
        return;
      }
      m_NextStep = m_StepCycle + m_StepInterval;
    }

    public GameObject ScreenDead;
    /// <summary>
    /// With head bob on, this only restores the camera's local y to its starting value while the
    /// player is still or airborne. A grounded, moving player keeps the current camera position.
    /// </summary>
    private void UpdateCameraPosition(float speed) {
      if (!m_UseHeadBob) {
        return;
      }
      Vector3 newCameraPosition;
      if (m_CharacterController.velocity.magnitude > 0 && m_CharacterController.isGrounded) {
        newCameraPosition = m_Camera.transform.localPosition;
      }
      else {
        newCameraPosition = m_Camera.transform.localPosition;
        newCameraPosition.y = m_OriginalCameraPosition.y;
      }
      m_Camera.transform.localPosition = newCameraPosition;
    }

    /// <summary>
    /// Sets facing and the Walking animator flag from the Horizontal axis and returns the speed
    /// through the out parameter. The normalization only trims a horizontal value whose magnitude
    /// exceeds 1.
    /// </summary>
    private void GetInput(out float speed) {
      // Read input
      float horizontalInput = Input.GetAxis("Horizontal");

      if (horizontalInput > 0) {
        isLookingRight = true;
        anim.SetBool("Walking", true);
      }
      else if (horizontalInput < 0) {
        isLookingRight = false;
        anim.SetBool("Walking", true);
      }
      else {
        anim.SetBool("Walking", false);
      }

      m_IsWalking = Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D);

      speed = m_IsWalking ? m_WalkSpeed : m_RunSpeed;
      m_Input = new Vector2(horizontalInput, 0);

      // normalize input if it exceeds 1 in combined length:
      if (m_Input.sqrMagnitude > 1) {
        m_Input.Normalize();
      }
    }

    /// <summary>
    /// The flag checks use ==, so combined flags such as Below together with Sides pass both
    /// checks.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit) {
      Rigidbody body = hit.collider.attachedRigidbody;
      //dont move the rigidbody if the character is on top of it
      if (m_CollisionFlags == CollisionFlags.Below) {
        return;
      }

      // Hitting a ceiling during a jump cancels the upward speed.
      if (m_CollisionFlags == CollisionFlags.Above && m_Jumping) {
        m_MoveDir = new Vector3(m_MoveDir.x, 0, m_MoveDir.z);
        m_Jumping = false;
      }
      if (body == null || body.isKinematic) {
        return;
      }

      // Non-kinematic rigidbodies get an impulse of one tenth of the controller's velocity at the
      // contact point.
      body.AddForceAtPosition(m_CharacterController.velocity * 0.1f, hit.point, ForceMode.Impulse);
    }

    public Vector3 GetOriginePosi() {
      return m_PointOrigine.transform.position;
    }
    public Vector3 GetDestiAttack() {
      return m_Destination.transform.position;
    }

    /// <summary>
    /// Only one sword exists at a time. m_IsAttacking stays true until SwordMov reaches the player
    /// or TeleportCompleted runs.
    /// </summary>
    private void Attack() {
      if (m_CanAttack && !m_IsAttacking) {
        m_ThrownWeapon = Instantiate(m_AttObj, m_PointOrigine.transform.position, m_AttObj.transform.rotation);
        m_ThrownWeapon.GetComponent<SwordMov>().RotateVisual(swordInitialRotation);
        m_IsAttacking = true;
        // Teleporting waits m_DelayBeforeCanTeleport; throwing while airborne delays it until the
        // next landing.
        m_CanTeleport = false;
        StartCoroutine(CanTeleport());
      }
    }

    public void SetIsAttacking(bool value) {
      m_IsAttacking = value;
    }

    public void SetCanAttack(bool canAttack) {
      m_CanAttack = canAttack;
    }

    public void SetIsInsideBar(bool insideBar) {
      isInsideBar = insideBar;
    }

    /// <summary>
    /// Teleport le joueur en l'emplacement de l'épée puis détruit l'épée
    /// </summary>
    private void Teleport() {
      // m_IsTeleporting makes GetHit ignore hits until TeleportCompleted clears it.
      m_IsTeleporting = true;
      GetComponent<TeleportController>().TeleportToTarget(m_ThrownWeapon.transform.position);
    }

    /// <summary>
    /// Removes the sword, allows a new throw, sets m_CanAttack true 0.5 s later, and suspends
    /// gravity through StayUp.
    /// </summary>
    public void TeleportCompleted() {
      Destroy(m_ThrownWeapon);
      m_IsAttacking = false;
      StartCoroutine(AttackPerm());
      StayUp();
      m_IsTeleporting = false;
    }

    /// <summary>
    /// After the delay, this polls once per frame until Update reports a landing. For a grounded
    /// throw the loop exits immediately.
    /// </summary>
    private IEnumerator CanTeleport() {
      m_GroundingSinceLastTeleport = m_CharacterController.isGrounded;
      yield return new WaitForSeconds(m_DelayBeforeCanTeleport);
      while(!m_GroundingSinceLastTeleport) {
        yield return 0;
      }
      m_CanTeleport = true;
    }

    private IEnumerator AttackPerm() {
      yield return new WaitForSeconds(0.5f);
      m_CanAttack = true;
    }

    private void StayUp() {
      m_MoveDir = Vector3.zero;
      delayBeforeFallingAgain = m_DelayBeforeFallingBack;
    }

    private bool m_DeathSoundOnce;
    public void GetHit() {
      // Hits are ignored once the player is no longer alive (after a win or a death), and while
      // invulnerable or teleporting. The scream plays once.
      if(m_IsAlive && !IsInvulnerable && !m_IsTeleporting) {
        if (!m_DeathSoundOnce) {
          deadScream.Play();
          m_DeathSoundOnce = true;
        }
        m_GameController.EnableMusic(false);
        m_IsAlive = false;
        // Hides the first MeshRenderer found on this object or its children.
        GetComponentInChildren<MeshRenderer>().enabled = false;
        StartCoroutine(ScreenDeadDelay());
      }
    }

    /// <summary>
    /// Non-positive delays are ignored. A new call replaces the remaining time rather than adding
    /// to it, so it can shorten it. Update hides the FX at expiry even when FXpresent was false.
    /// </summary>
    public void SetInvulnerableFor(float delayInSecond, bool FXpresent) {
      if (delayInSecond > 0) {
        invulnerableDelay = delayInSecond;
        if (FXpresent) {
          m_InvulnerableFX.SetActive(true);
        }
      }
    }

    /// <summary>
    /// Shows the dead screen 0.5 s after the hit, then locks pausing and opens the score screen
    /// with RaisonFinNiveau.JoueurMort.
    /// </summary>
    private IEnumerator ScreenDeadDelay() {
      yield return new WaitForSeconds(0.5f);
      ScreenDead.SetActive(true);
      m_HUDController.SetCanPaused(false);
      FinNiveauScore.instance.OpenScoreReason(RaisonFinNiveau.JoueurMort);
    }

    public bool GetIsAlive() {
      return m_IsAlive;
    }
    public AudioClip footSound;
    private AudioSource footSource;
    public AudioSource jump;
    public AudioSource landing;
    public AudioSource deadScream;
    /// <summary>
    /// Ends the level at once, without GetHit's delay or scream, and reports
    /// RaisonFinNiveau.JoueurVictoire. Clearing m_IsAlive also makes later GetHit calls do nothing.
    /// </summary>
    void OnTriggerEnter(Collider other) {
      if (other.CompareTag("GameController")) {
        m_IsAlive = false;
        m_GameController.EnableMusic(false);
        GetComponentInChildren<MeshRenderer>().enabled = false;
        ScreenDead.SetActive(true);
        m_HUDController.SetCanPaused(false);
        FinNiveauScore.instance.OpenScoreReason(RaisonFinNiveau.JoueurVictoire);
      }
    }
  }
}

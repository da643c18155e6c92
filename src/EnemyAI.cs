/*
 * Drives an enemy through Idle, Activated, RunningAway and Dead, or acts as a door trigger when
 * its type is OpenDoor. Hit lowers health and may start a summon, send the enemy fleeing or kill
 * it. Update then runs either the door logic or the state machine, and ticks the summon timer
 * every frame. While activated, the enemy steers a NavMeshAgent toward or away from the player,
 * fires projectiles from within a distance band and sets animator flags. A dead enemy awards score
 * through GameController once and is destroyed after its death sound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

using UnityStandardAssets.Characters.FirstPerson;

public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// Only OpenDoor changes which update runs. The other values decide which attacks the Can*
    /// properties allow, and Slow counts as melee.
    /// </summary>
    public enum EnemyType
    {
        OpenDoor = 0,
        AttackMelee = 1,
        AttackRanged = 2,
        AttackMeleeAndRanged = 3,
        Slow = 4,
    }

    public enum AI_State
    {
        Idle = 0,
        Activated = 1,
        RunningAway = 2,
        Dead = 3,
    }

    [System.Serializable]
    public class Definition
    {
        [SerializeField]
        public GameObject m_ProjectilePrefab;
        [SerializeField]
        public GameObject m_Origine;

        [SerializeField]
        public EnemyType m_Type = EnemyType.AttackMelee;
        [SerializeField]
        public int m_CurrentHealth = 4;
        [SerializeField]
        public float m_ActivationRange = 20f;

        [SerializeField]
        public float m_MeleeAttackRange = 1.0f;
        [SerializeField]
        public float m_MinAttackRange = 5.0f;
        [SerializeField]
        public float m_MaxAttackRange = 15.0f;
        /// <summary>
        /// Seconds between projectiles. It is also the wait before the first shot, since Start
        /// copies it into m_DelayTime.
        /// </summary>
        [SerializeField]
        public float m_RangeDelay = 5f;
        /// <summary>
        /// Used only as the projectile speed handed to ArrowMove.SetTarget.
        /// </summary>
        [SerializeField]
        public float m_Speed = 10f;
        
    }

    [System.Serializable]
    public class OpenDoorSettings
    {
        [ReadOnly]
        [SerializeField]
        public bool m_HasOpenTheDoor = false;
        [SerializeField]
        public List<EnemyAI> m_EnemiesBeforeOpenDoor = new List<EnemyAI>();
        [SerializeField]
        public List<GameObject> m_DoorToLight = new List<GameObject>();
        [SerializeField]
        public List<GameObject> m_ObjectsToDisappearOnKill = new List<GameObject>();
        public Color light;
        public Vector3 cameraPositionOveride;
    }

    [System.Serializable]
    public class SummonEnemy
    {
        [SerializeField]
        public bool m_CanSummon;
        [SerializeField]
        public GameObject m_SummonPrefab;
        /// <summary>
        /// Hit starts the summon when health after the hit is at least this value. E.g. with
        /// summoning enabled, the default 2 and health going from 4 to 3 starts it on the first
        /// hit.
        /// </summary>
        [SerializeField]
        public int m_MinHealthCheck = 2;
        [ReadOnly]
        [SerializeField]
        public bool m_HasSummoned = false;
        [ReadOnly]
        [SerializeField]
        public bool m_ReadyToSummon = false;
        [SerializeField]
        public float m_WaitBeforeSummon = 3.0f;
        [SerializeField]
        public List<Transform> m_SummonList = new List<Transform>();
        
        object invocation;
        [SerializeField]
        public AudioSource invocationSound;

        public void StartSummon()
        {
            m_ReadyToSummon = true;
        }

        /// <summary>
        /// Counts m_WaitBeforeSummon itself down after StartSummon, so the configured value is used
        /// up. On the frame it reaches zero or below, the sound plays and the summon happens, and
        /// m_HasSummoned then stops any repeat.
        /// </summary>
        public void UpdateSummon(float dt)
        {
            if (m_ReadyToSummon && ! m_HasSummoned)
            {
                if (m_WaitBeforeSummon <= 0.0f)
                {
                    invocationSound.Play();
                    Summon();
                }
                else
                {
                    m_WaitBeforeSummon -= dt;
                }
            }
        }

        void Summon()
        {
            // With no prefab nothing spawns, but the summon is still marked as done.
            if (m_SummonPrefab != null)
            {
                foreach (var go in m_SummonList)
                {
                    GameObject.Instantiate(m_SummonPrefab, go.position, Quaternion.identity);
                }
            }
            m_HasSummoned = true;
        }
    }

    [System.Serializable]
    public class EnemyActivation
    {
        /// <summary>
        /// Hit switches to RunningAway when health after a hit is at or below this value. With the
        /// default 1, an enemy at 2 health flees on its next hit.
        /// </summary>
        [SerializeField]
        public int m_MinHealthCheck = 1;
    }

    [SerializeField]
    public Definition m_Definition = new Definition();

    [SerializeField]
    public OpenDoorSettings m_OpenDoorSettings = new OpenDoorSettings();

    [SerializeField]
    public SummonEnemy m_Summon = new SummonEnemy();

    [SerializeField]
    public EnemyActivation m_Activation = new EnemyActivation();

    public bool CanOpenDoor { get { return m_Definition.m_Type == EnemyType.OpenDoor; } }
    public bool CanAttackRange { get { return m_Definition.m_Type == EnemyType.AttackRanged || m_Definition.m_Type == EnemyType.AttackMeleeAndRanged; } }
    public bool CanAttackMelee { get { return m_Definition.m_Type == EnemyType.AttackMelee || m_Definition.m_Type == EnemyType.AttackMeleeAndRanged || m_Definition.m_Type == EnemyType.Slow; } }
    public bool IsActivated { get { return m_CurrentState != AI_State.Idle; } }
    public bool IsDead { get { return m_CurrentState == AI_State.Dead; } }
    /// <summary>
    /// The player is looked up by tag on first use, and again whenever the cache compares equal to
    /// null, e.g. after the player object is destroyed.
    /// </summary>
    public GameObject Player { get { if (m_PlayerCache == null) { m_PlayerCache = GameObject.FindGameObjectWithTag("Player"); } return m_PlayerCache; } }

    [SerializeField]
    public GameObject FXSpawn;
    [SerializeField]
    public GameObject HitFX;
    [SerializeField]
    public GameObject DeadFX;
    [SerializeField]
    public AudioSource hitSound;
    [SerializeField]
    public AudioSource deadSound;
    [SerializeField]
    public GameObject temporaireScore;
    [SerializeField]
    public Transform tempScoreContainer;

    NavMeshAgent m_Agent;
    GameObject m_PlayerCache;
    GameController m_GameCont;
    float m_DelayTime = 0f;
    Animator m_Animator;
    bool m_IsStuned;
    bool m_IsAlredyDead;

    /// <summary>
    /// Start points this at the same list as m_EnemiesBeforeOpenDoor, so removals from it shrink
    /// that list too.
    /// </summary>
    List<EnemyAI> m_AliveEnemiesBeforeOpenDoor = new List<EnemyAI>();

    [ReadOnly]
    public AI_State m_CurrentState = AI_State.Idle;

    public void Hit(int damage)
    {
        // Health is clamped at zero, so overkill still lands exactly on 0 and the death branch
        // runs. UpdateDead finishes the death on a later frame.
        m_Definition.m_CurrentHealth = System.Math.Max(m_Definition.m_CurrentHealth - damage, 0);
        StartCoroutine (PlaySoundVFXHit ());
        if (m_Definition.m_CurrentHealth == 0)
        {
            deadSound.Play();
            Instantiate(DeadFX, FXSpawn.transform.position, FXSpawn.transform.rotation);
            m_CurrentState = AI_State.Dead;
        }
        else
        {
            if (m_Summon.m_CanSummon && ! m_Summon.m_HasSummoned && m_Summon.m_MinHealthCheck <= m_Definition.m_CurrentHealth)
            {
                m_Summon.StartSummon();
            }
            // This is checked on every non-lethal hit, including one that also started a summon.
            if (m_Activation.m_MinHealthCheck >= m_Definition.m_CurrentHealth)
            {
                m_CurrentState = AI_State.RunningAway;
            }
        }
    }

    IEnumerator PlaySoundVFXHit()
    {
            hitSound.Play();
            Instantiate(HitFX, FXSpawn.transform.position, FXSpawn.transform.rotation);
            yield return new WaitForSeconds(10.0f);
        
            
    }


    /// <summary>
    /// Sets Activated from whatever state the enemy is in. Its callers offer it only to enemies
    /// that are not yet activated.
    /// </summary>
    public void TryActivate(float distance)
    {
        if (distance <= m_Definition.m_ActivationRange)
        {
            m_CurrentState = AI_State.Activated;
        }
    }

    public Transform target;
    public float speed;
    public GameObject doorToTranslate;

	// Use this for initialization
	void Start()
    {
        m_Agent = GetComponent<NavMeshAgent>();
        m_Animator = GetComponentInChildren<Animator>();

        m_GameCont = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        // The first projectile therefore waits one full m_RangeDelay.
        m_DelayTime = m_Definition.m_RangeDelay;

        m_AliveEnemiesBeforeOpenDoor = m_OpenDoorSettings.m_EnemiesBeforeOpenDoor;

        m_IsAlredyDead = false;
	}

	// Update is called once per frame
	void Update()
	{
        float dt = Time.deltaTime;
        
        // Door-type enemies never run the state machine, while summoning ticks for both kinds.
        if (CanOpenDoor)
        {
            UpdateOpenDoor(dt);
        }
        else
        {
            UpdateUnit(dt);
        }
        m_Summon.UpdateSummon(dt);
    }

    void UpdateOpenDoor(float dt)
    {
        // Walks backwards because OnEnnemiDeath removes entries from the list being walked.
        for (int i = m_AliveEnemiesBeforeOpenDoor.Count() - 1; i >= 0 ; --i)
        {
            var enemi = m_AliveEnemiesBeforeOpenDoor[i];
            if (enemi.IsDead)
            {
                OnEnnemiDeath(enemi);
            }
        }
        if (! m_OpenDoorSettings.m_HasOpenTheDoor)
        {
            // Because of the shared list, dead enemies have already been removed above. This is
            // therefore true once the list is empty, since TrueForAll returns true on an empty
            // list, and it is also true if the list started empty.
            if (m_OpenDoorSettings.m_EnemiesBeforeOpenDoor.TrueForAll(ai => ai.IsDead))
            {
                m_OpenDoorSettings.m_ObjectsToDisappearOnKill.ForEach(go => go.SetActive(false));
                // Points the camera at the door. The door object then destroys itself, so this
                // branch runs once.
                CameraManager.instance.FocusCamera(this.transform.position);
                m_OpenDoorSettings.m_HasOpenTheDoor = true;
                GameObject.Destroy(gameObject);
            }
        }
        else if (m_CurrentState == AI_State.Dead)
        {
            UpdateDead(dt);
        }
    }

    void OnEnnemiDeath(EnemyAI enemi)
    {
        m_AliveEnemiesBeforeOpenDoor.Remove(enemi);
        
        // Always lights the first entry, so m_DoorToLight needs at least one element before any
        // tracked enemy dies.
        var go = m_OpenDoorSettings.m_DoorToLight[0];
        go.SetActive(true);
    }

    void UpdateUnit(float dt)
    {
        switch (m_CurrentState)
        {
            case AI_State.Idle:
                {
                    UpdateIdle(dt);
                }
                break;

            case AI_State.Activated:
                {
                    UpdateActivated(dt);
                }
                break;

            case AI_State.RunningAway:
                {
                    UpdateRunningAway(dt);
                }
                break;

            case AI_State.Dead:
                {
                    UpdateDead(dt);
                }
                break;
        }
    }

    void UpdateIdle(float dt)
    {
        TryActivate(Vector3.Distance(transform.position, Player.transform.position));
    }


     void UpdateActivated(float dt)
    {
        bool isPlayerOnLeft = Player.transform.position.x < transform.position.x;

        transform.rotation = Quaternion.Euler(0, isPlayerOnLeft ? 155f : 0f, 0);


        // idle means the agent is told to stop, and walking means the melee block below may still
        // run. E.g. a ranged enemy inside its band clears walking, so it fires but never closes to
        // melee.
        bool idle = true;
        bool walking = true;

        bool attackRange = false;
        bool attackMelee = false;

        float distance = Vector3.Distance(transform.position, Player.transform.position);
        // While the enemy is stunned none of this runs, so the agent and animator keep their last
        // values.
        if(! m_IsStuned)
        {
            //Will the ennemi move towards player.
            if (CanAttackRange)
            {
                // Beyond max range the agent chases. walking is cleared, so the melee logic is
                // skipped while approaching.
                if (distance >= m_Definition.m_MaxAttackRange)
                {
                    m_Agent.destination = Player.transform.position;
                    idle = false;
                    walking = false;
                }
                else if (distance <= m_Definition.m_MinAttackRange)
                {
                    // When too close, a pure ranged enemy backs away along x. A mixed enemy keeps
                    // walking true and falls through to the melee logic.
                    if (!CanAttackMelee)
                    {
                        // E.g. min range 5 at distance 3 moves it 2 units away from the player along x.
                        m_Agent.destination = new Vector3(transform.position.x + ((Player.transform.position.x < transform.position.x) ? 1 : -1 ) * (m_Definition.m_MinAttackRange - distance),
                                                          transform.position.y, transform.position.z);
                        idle = false;
                    }
                }
                else
                {
        			attackRange = true;
                    walking = false;

                    if (m_Definition.m_ProjectilePrefab != null)
                    {
                        // m_DelayTime counts down while the enemy stays in the band, and a shot
                        // fires once it drops below zero and the timer is reloaded. E.g.
                        // RangeDelay 5 gives one shot a little over every 5 s spent in range.
                        if (m_DelayTime >= 0.0f)
                        {
                            m_DelayTime -= Time.deltaTime;
                        }
                        else
                        {
                            //Spawn prefab
                            GameObject myArrow = Instantiate(m_Definition.m_ProjectilePrefab, m_Definition.m_Origine.transform.position, Quaternion.identity);
                            // The projectile is aimed at where the player is now, and ArrowMove
                            // keeps that direction.
                            myArrow.GetComponent<ArrowMove>().SetTarget(Player, m_Definition.m_Speed);
                            m_DelayTime = m_Definition.m_RangeDelay;
                        }
                    }
                }
            }
            if (walking && CanAttackMelee)
            {
                // The enemy chases until it is within melee range, then stays idle and flags the
                // attack.
                if (distance > m_Definition.m_MeleeAttackRange)
                {
                    m_Agent.destination = Player.transform.position;
                    idle = false;
                }
                else
                {
                    attackMelee = true;
                }
            }

            // set the animation state in the animator.
            if (m_Animator.parameters.Any (p => p.name == "AttackMelee"))
            {
                // Each of these flags is set only if the animator defines that parameter, so
                // controllers lacking one of them still work.
                m_Animator.SetBool("AttackMelee", attackMelee);
            }
            if (m_Animator.parameters.Any (p => p.name == "AttackRange"))
            {
                m_Animator.SetBool("AttackRange", attackRange);
            }
            if (m_Animator.parameters.Any (p => p.name == "Walking"))
            {
                m_Animator.SetBool("Walking", !idle);
            }
            // Zeroing the velocity stops the agent's current motion on frames where no new
            // destination was set.
            if (idle)
            {
                m_Agent.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// On each frame, a fleeing enemy offers activation to every Enemy-tagged object that is not
    /// yet activated, measuring distance from itself. Those within their own ActivationRange of it
    /// are activated.
    /// </summary>
    void UpdateRunningAway(float dt)
    {
        foreach (var enemyGO in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            var ai = enemyGO.GetComponent<EnemyAI>();
            if (ai != null && ! ai.IsActivated)
            {
                ai.TryActivate(Vector3.Distance(this.transform.position, enemyGO.transform.position));
            }
        }
    }

    void UpdateDead(float dt)
    {
        // This flag keeps the score, text and destruction to a single frame, although Update keeps
        // calling this method while the object waits to be destroyed.
        if (m_IsAlredyDead == false)
        {
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponentInChildren<BoxCollider>().enabled = false;

            //Affichage des scores
            GameObject temscore = Instantiate(temporaireScore, instanceFloatingText.instance.transform);
            // The floating score text, parented under instanceFloatingText's object, is moved to
            // the enemy's screen position.
            temscore.transform.position = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            Text textScore = temscore.GetComponent<Text>();
            float points = 0;
            // AttackMeleeAndRanged and OpenDoor have no case here, so they show 0 points and hide
            // no visual.
            switch(m_Definition.m_Type)
            {
                case EnemyType.AttackMelee:
                transform.FindChild("MeleeVisual").gameObject.SetActive(false);
                points = GameController.instance.m_MeleeScore;
                break;
                case EnemyType.AttackRanged:
                transform.FindChild("RangedVisual").gameObject.SetActive(false);
                points = GameController.instance.m_DistanceScore;
                break;
                case EnemyType.Slow:
                transform.FindChild("SlowVisual").gameObject.SetActive(false);
                points = GameController.instance.m_SlowScore;
                break;

            }
            textScore.text = points.ToString() + " points";
            // The enum name is passed as a string. GameController.AddScore matches "AttackMelee",
            // "AttackRanged" and "Slow", and counts any other name only in the total kills.
            m_GameCont.AddScore(m_Definition.m_Type.ToString());

            m_IsAlredyDead = true;
        
            // Destruction waits for the death sound's length so the sound can finish.
            Object.Destroy(gameObject, deadSound.clip.length);
        }
    }

    public void SetStuned(bool isStuned)
    {
        m_IsStuned = isStuned;
    }

    private void OnDrawGizmosSelected()
    {
        // A door enemy marks each tracked enemy with a red cross and each object hidden on opening
        // with a blue cross. Other enemies draw their activation radius, their ranged band and
        // their melee radius.
        if (CanOpenDoor)
        {
            Gizmos.color = Color.red;
            m_OpenDoorSettings.m_EnemiesBeforeOpenDoor.ForEach(ai =>
            {
                if (ai != null)
                {
                    Gizmos.DrawLine(ai.gameObject.transform.position, ai.gameObject.transform.position + Vector3.up * 2);
                    Gizmos.DrawLine(ai.gameObject.transform.position - Vector3.right, ai.gameObject.transform.position + Vector3.right);
                }
            });
            Gizmos.color = Color.blue;
            m_OpenDoorSettings.m_ObjectsToDisappearOnKill.ForEach(go =>
            {
                if (go != null)
                {
                    Gizmos.DrawLine(go.transform.position, go.transform.position + Vector3.up * 2);
                    Gizmos.DrawLine(go.transform.position - Vector3.right, go.transform.position + Vector3.right);
                }
            });
        }
        else
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, m_Definition.m_ActivationRange);
            if(CanAttackRange)
            {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(transform.position, m_Definition.m_MaxAttackRange);
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(transform.position, m_Definition.m_MinAttackRange);
            }
            if(CanAttackMelee)
            {
                Gizmos.color = Color.black;
                Gizmos.DrawWireSphere(transform.position, m_Definition.m_MeleeAttackRange);
            }
        }
    }
}

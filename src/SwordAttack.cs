using UnityEngine;

public class SwordAttack : MonoBehaviour 
{
    SwordMov m_Script;
    // Use this for initialization
    void Start () 
    {
        m_Script = GetComponentInParent<SwordMov>();
    }
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Fires only when one collider is a trigger and a rigidbody is involved; one contact both
    /// registers the hit and applies damage.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            Enemy m_Enemy = other.GetComponent<Enemy>();
            if(m_Enemy != null)
            {
                m_Enemy.GetHit();
            }

            // Checked separately, so an enemy may carry both components and receive both calls.
            EnemyAI m_EnemyAI = other.GetComponent<EnemyAI>();
            if(m_EnemyAI != null)
            {
                m_EnemyAI.Hit(1);
            }
        }

        if(other.CompareTag("DesObject"))
        {
            other.GetComponent<DestroyObject>().SetHit();
        }
    }
}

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
    /// Unity calls this once each time another collider enters this trigger, so one swing that
    /// passes through a target counts as one hit.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Enemy"))
        {
            // An enemy may carry Enemy, EnemyAI or both, and each one found is hit.
            Enemy enemy = other.GetComponent<Enemy>();
            if(enemy != null)
            {
                enemy.GetHit();
            }

            EnemyAI enemyAI = other.GetComponent<EnemyAI>();
            if(enemyAI != null)
            {
                // Deals one point per trigger entry.
                enemyAI.Hit(1);
            }
        }

        if(other.CompareTag("DesObject"))
        {
            other.GetComponent<DestroyObject>().SetHit();
        }
    }
}

using UnityEngine;

/// <summary>
/// Stuns anything Stunable that enters, for a time that shrinks as this object ages; with m_Stun
/// off it damages enemies instead.
/// </summary>
public class ApplyStunOnTriggerEnter : MonoBehaviour
{
    public bool m_Stun;
    public int m_Damage;

    public float m_BaseStunDelayInSecond = 1.0f;
    public float m_TimePassMultiplier = -0.1f;

    public float m_PushbackValue = 1.4f;

    private float m_TimePass = 0.0f;

    // Update is called once per frame
    void Update ()
    {
        m_TimePass += Time.deltaTime;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (m_Stun)
        {
            float delay = CalculateStunDelay();
            if (delay > 0)
            {
                Stunable stunable = collider.gameObject.GetComponent<Stunable>();
                if (stunable != null)
                {
                    stunable.StunForDelay(delay);
                    // Pushes the target away from this object along the line between them, in
                    // world space so the target's own rotation does not turn the push.
                    collider.gameObject.transform.Translate((collider.gameObject.transform.position - gameObject.transform.position).normalized * m_PushbackValue, Space.World);
                }
            }
        }
        else
        {
            if (collider.CompareTag("Enemy"))
            {
                // Assumes every object tagged Enemy has an EnemyAI.
                collider.gameObject.GetComponent<EnemyAI>().Hit(m_Damage);
            }
        }
    }

    float CalculateStunDelay()
    {
        // E.g. base 1 s and multiplier -0.1 gives 0.5 s after 5 s and nothing from 10 s on.
        return Mathf.Max(m_BaseStunDelayInSecond + m_TimePass * m_TimePassMultiplier, 0.0f);
    }
}

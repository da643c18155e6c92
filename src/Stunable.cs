/*
 * Counts down a stun timer and tells the EnemyAI on this object whether it is stunned, showing the
 * optional stun effect while it is.
 */
using UnityEngine;

public class Stunable : MonoBehaviour
{
    public GameObject m_StunFX = null;
    private float m_StunDelayInSecond = 0.0f;
    EnemyAI m_EnemyAI;

    // Use this for initialization
    void Start ()
    {
        m_EnemyAI = GetComponent<EnemyAI>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Once the timer is used up, the AI is told it is not stunned on every frame.
        if (m_StunDelayInSecond > 0.0f)
        {
            m_StunDelayInSecond -= Time.deltaTime;
        }
        else
        {
            m_EnemyAI.SetStuned(false);

            if (m_StunFX != null)
            {
                m_StunFX.SetActive(false);
            }
        }
    }

    public void StunForDelay(float aDelayInSecond)
    {
        // Delays add up, so repeated hits extend the stun.
        m_StunDelayInSecond += aDelayInSecond;
        if (m_StunDelayInSecond > 0.0f)
        {
            m_EnemyAI.SetStuned(true);

            if (m_StunFX != null)
            {
                m_StunFX.SetActive(true);
            }
        }
    }
}

/*
 * Moves a projectile in a straight line toward where a target stood when SetTarget was called, and
 * turns it to face that way. It is destroyed when it touches a floor or wall. Nothing moves until
 * SetTarget sets m_CanMove.
 */
using UnityEngine;

public class ArrowMove : MonoBehaviour
{

    private Vector3 m_Target;
    private Vector3 m_Position;
    private bool m_CanMove;

    private float m_Speed;

	// Use this for initialization
	void Start ()
	{

	}

    // Update is called once per frame
    void Update()
    {
        if (m_CanMove)
        {
            transform.position += m_Target * m_Speed * Time.deltaTime ;
        }
    }
    public void SetTarget(GameObject other, float speed)
    {
        m_Target = other.transform.position;
        m_Position = transform.position;
        m_Speed = speed;

        //set the rotation accordingly
        float angle = AngleBetweenTwoPoints(m_Position, m_Target);
        transform.rotation = Quaternion.Euler(new Vector3(0, 180, -angle));
        m_CanMove = true;
        // Replacing the stored target point with a unit direction makes each Update step exactly
        // speed × deltaTime units long.
        m_Target = (m_Target - transform.position).normalized;
    }

  float AngleBetweenTwoPoints(Vector3 a, Vector3 b)
    {
        return Mathf.Atan2(a.y - b.y, a.x - b.x) * Mathf.Rad2Deg;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Floor") || other.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
    }
}

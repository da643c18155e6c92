/*
 * Takes one health per GetHit and destroys itself at zero or below. At exactly one health it
 * starts an endless red flash, alternating every 0.2 s. Touching the player calls the player
 * controller's GetHit.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {

	public int m_Health;
	private Renderer m_Rend;
	private Color m_IniColor;
	private bool m_IsFlashing;

    // Use this for initialization
    void Start(){

		m_Rend = GetComponent<Renderer> ();
		m_IniColor = m_Rend.material.color;
    }
	
	// Update is called once per frame
	void Update () {

		if (m_Health <= 0) 
		{
			Destroy (gameObject);
		}

		if (m_Health == 1 && !m_IsFlashing) 
		{
			// Update sees health 1 on every frame, so this flag keeps it from starting a second
			// flashing coroutine.
			m_IsFlashing = true;
			StartCoroutine (FlashColor ());
		}
	}

	public void GetHit()
	{
		m_Health -= 1;
	}
	IEnumerator FlashColor()
	{
		float waitTime = 0.2f;	
		while (true) 
		{
			m_Rend.material.color = Color.red;
			yield return new WaitForSeconds (waitTime);

			m_Rend.material.color = m_IniColor;
			yield return new WaitForSeconds (waitTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) 
		{
			other.GetComponent<UnityStandardAssets.Characters.FirstPerson.SideViewController> ().GetHit ();
		}
	}
}

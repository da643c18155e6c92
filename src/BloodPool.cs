using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Damages the player on contact; carries no state of its own.
/// </summary>
public class BloodPool : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag ("Player")) 
		{
			// Assumes anything tagged Player carries a SideViewController, otherwise this throws.
			other.GetComponent<SideViewController> ().GetHit ();
		}
	}
}

/*
 * Keeps this object on a circle of radius maxDistancePlayer around the Player, in the direction of
 * the mouse, and can turn it to face the cursor.
 */
using UnityEngine;


public class MoveToMouse : MonoBehaviour {

	public float speedMouseMove= 0.1f;
	public bool m_Pointer = false;
	public float maxDistancePlayer = 2.0f;
	
	private Transform m_PlayerTransform;

	void Start () {
		m_PlayerTransform = GameObject.FindGameObjectWithTag ("Player").transform;
	}
	

	void Update () {
		
		Vector3 mouse = Input.mousePosition;
		// This depth is the camera's distance to the z = 0 plane when it looks along +z, so the
		// cursor is projected onto that plane.
		mouse.z = -Camera.main.transform.position.z;
		Vector3 positionMouse = Camera.main.ScreenToWorldPoint (mouse);

		positionMouse -= m_PlayerTransform.position;
		// If the cursor is on the player, Normalize yields zero and the object sits on the player.
		positionMouse.Normalize ();
		
		transform.position = m_PlayerTransform.position +  positionMouse * maxDistancePlayer;
		if(m_Pointer) 
		{
			float angle = AngleBetweenTwoPoints(Camera.main.WorldToViewportPoint(transform.position), Camera.main.ScreenToViewportPoint(Input.mousePosition));
			transform.rotation = Quaternion.Euler(new Vector3(0,0, angle + 91) );
		}
	}

	private float AngleBetweenTwoPoints(Vector3 a , Vector3 b){
		return Mathf.Atan2(a.y -b.y, a.x- b.x) * Mathf.Rad2Deg;
	}
}

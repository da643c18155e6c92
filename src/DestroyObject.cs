/*
 * Counts hits down from life. Once none remain, it plays a sound and spawns an explosion while the
 * visual is still shown, then hides the visual, turns off the child collider and destroys the
 * object after the sound clip's length.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {

	public int life;
	public AudioClip destroySound;
	public GameObject Explosion;
	public GameObject visual;

	private AudioSource pr_Audio;

	private int m_Life;

	// Use this for initialization
	void Awake () 
	{
		pr_Audio = GetComponent<AudioSource> ();
	}

	void Start()
	{
		m_Life = life;
	}

	// Update is called once per frame
	void Update () 
	{
		if (m_Life <= 0) {

			if (visual.activeSelf) {
				pr_Audio.Play ();
				Instantiate (Explosion, gameObject.transform.position, gameObject.transform.rotation);
			}

			visual.SetActive (false);

			GetComponentInChildren<BoxCollider> ().enabled = false;
			Object.Destroy (gameObject, pr_Audio.clip.length);
		}
	}

	public void SetHit()
	{
		m_Life -= 1;
	}

}

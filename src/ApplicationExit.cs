using UnityEngine;

public class ApplicationExit : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Escape quits at once; there is no confirmation.
        if ( Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
	}

    public void onClickExit()
    {
        Application.Quit();
    }

}

/*
 * Main menu actions: the cursor is shown, and scenes are loaded, with PlayLevel starting at a
 * tenth of normal time scale and a return to the menu restoring it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

    public AudioSource buttonSound;

    public GameObject DeadFX;

    // Use this for initialization
    void Start () {
        Cursor.visible = true;
    }

    public void PlayLevel(string nameLevel)
    {
        Time.timeScale = 0.1f;
        SceneManager.LoadScene(nameLevel);        
    }

    public void GoBackToMainMenu()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }
}

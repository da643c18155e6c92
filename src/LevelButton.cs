/*
 * Menu button that shows a level name and, on click, plays a sound and then loads the named scene
 * after a half-second delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour {

    public string m_SceneName;
    public bool m_IsLocked;

    public Text m_Label;

    public AudioSource audioSource;
    public AudioClip audioClip;

    public GameObject DeadFX;

	public void SetLevelInfo(LevelManager.Level level)
    {
        m_SceneName = level.m_LevelName;
        m_IsLocked = level.m_IsLocked;
        UpdateUI();
    }

    private void UpdateUI()
    {
        m_Label.text = m_SceneName;
    }

    public void OnClick(string levelName)
    {
        if (m_SceneName != null)
        {
            // The name passed to OnClick replaces m_SceneName before the coroutine reads it.
            m_SceneName = levelName;
            audioSource.clip = audioClip;
            audioSource.Play();
            StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        // The wait gives the click sound time to play before the scene change; it uses scaled
        // time.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene(m_SceneName);
    }
}

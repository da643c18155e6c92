/*
 * Drives the in-level HUD. Each frame it redraws the clock and score from m_GameCont, and Escape
 * or joystick button 7 toggles a pause that swaps the HUD for the pause menu, disables the listed
 * behaviours and sets Time.timeScale to 0. Menu buttons call Resume, PlayLevel, GoBackToMainMenu
 * and the controls-panel methods, each of which plays the click clip first. Other objects reach
 * the last started copy through the static Instance and use SetCanPaused, the timer color methods
 * and the intro methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class HUDController : MonoBehaviour
{
    public GameObject m_HUDMenu;
    public GameObject m_PauseMenu;

    /// <summary>
    /// Each listed behaviour is disabled while paused and re-enabled on resume, whatever its state
    /// was before.
    /// </summary>
    public List<MonoBehaviour> m_BehaviourToDisableInPause;

    public GameController m_GameCont;
    
    protected static HUDController m_Self;

    public Text m_Time;
    public Text m_Score;

    public GameObject controlImg;

    public AudioSource audioSource;

    public AudioClip audioClip;

    public GameObject BackgrounIntro;
    public GameObject TextIntro;
    public GameObject TitreIntro;

    private bool m_IsPaused = false;

    /// <summary>
    /// Set true in Start; while false the pause key is ignored.
    /// </summary>
    private bool m_CanPaused = false;

    private bool m_AnimationState = true;

    // Use this for initialization
    void Start()
    {
        m_Self = this;
        m_Score.text = "0";
        m_CanPaused = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown("joystick button 7"))
        {
            if (m_CanPaused)
            {
                audioSource.clip = audioClip;
                audioSource.Play();
                SetPauseState(!m_IsPaused);
            }
        }

        SetTime();
        SetScore();
    }

    public static HUDController Instance
    {
        get
        {
            return m_Self;
        }
    }

    public void SetPauseState(bool isPaused)
    {
        // Calls with the current value change nothing.
        if (m_IsPaused != isPaused)
        {
            m_IsPaused = isPaused;
            m_HUDMenu.SetActive(!m_IsPaused);
            m_PauseMenu.SetActive(m_IsPaused);

            foreach (MonoBehaviour behaviour in m_BehaviourToDisableInPause)
            {
                behaviour.enabled = !m_IsPaused;
            }

            // Scale 0 also freezes scaled-time waits such as the timer pulse coroutine.
            Time.timeScale = m_IsPaused ? 0.0f : 1.0f;
        }
    }

    /// <summary>
    /// Resume sets everything back and clears m_IsPaused, so the next Escape press pauses again.
    /// </summary>
    public void Resume()
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        m_IsPaused = false;
        m_HUDMenu.SetActive(true);
        m_PauseMenu.SetActive(false);

        foreach (MonoBehaviour behaviour in m_BehaviourToDisableInPause)
        {
            behaviour.enabled = true;
        }

        Time.timeScale = 1.0f;
    }

    public void PlayLevel(string nameLevel)
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        // The time scale is restored before loading so the next scene does not start frozen when
        // left from the pause menu.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(nameLevel);
    }

    public void GoBackToMainMenu()
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("MainMenu");
    }

    private void SetTime()
    {
        int second = m_GameCont.GetSeconds();
        int minute = m_GameCont.GetMinutes();

        string seconds = string.Empty;
        string minutes = string.Empty;

        // Zero-pads to mm:ss, e.g. 3 minutes 7 seconds shows 03:07.
        if (second < 10)
        {
            seconds = "0" + second.ToString();
        }
        else
        {
            seconds = second.ToString();
        }

        if (minute < 10)
        {
            minutes = "0" + minute.ToString();
        }
        else
        {
            minutes = minute.ToString();
        }
        m_Time.text = minutes + ":" + seconds;
    }

    public void OnTimeBlink()
    {
        // Red works as a one-time latch: the pulse coroutine starts only on the first call.
        if (m_Time.color != Color.red)
        {
            StartCoroutine(TimerChange());
            m_Time.color = Color.red;
        }
    }

    public void OnTimeYellow()
    {
        // Yellow never replaces red.
        if (m_Time.color != Color.red)
        {
            m_Time.color = Color.yellow;
        }
    }

    IEnumerator TimerChange()
    {
        m_Time.fontSize += 5;
        yield return new WaitForSeconds(1);
        m_Time.fontSize -= 5;
        yield return new WaitForSeconds(1);
        // Restarts itself every two seconds of scaled time until the timer ends.
        if (!GameController.instance.IsTimerEnded())
        {
            StartCoroutine(TimerChange());
        }
    }

    private void SetScore()
    {
        m_Score.text = m_GameCont.GetScore().ToString() + " points";
    }

    public void ControlActive()
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        controlImg.SetActive(true);
        m_PauseMenu.SetActive(false);
    }

    public void ControlDesactive()
    {
        audioSource.clip = audioClip;
        audioSource.Play();
        controlImg.SetActive(false);
        m_PauseMenu.SetActive(true);
    }

    public void SetCanPaused(bool canPause)
    {
        m_CanPaused = canPause;
    }

    public void SetAnimation()
    {
        // Only ever clears the flag; nothing here sets it back to true.
        m_AnimationState = false;
    }

    public bool GetAnimationState()
    {
        return m_AnimationState;
    }

    public void DiactivateBackground()
    {
        BackgrounIntro.SetActive(false);
        TextIntro.SetActive(false);
        TitreIntro.SetActive(false);
    }
}

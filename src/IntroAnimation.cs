/*
 * Runs the intro sequence, then hands control to the game, keeping pausing through HUDController
 * off until the sequence ends. StartObjects or Escape start StartingGame, which shows the controls
 * panel for ten seconds. An Escape press while that panel has been up for at least half a second
 * jumps straight to ForcedStartingGame. Both coroutines end by applying the two object lists,
 * re-enabling pause and destroying this GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IntroAnimation : MonoBehaviour {
  public HUDController m_UiScript;
  public List<GameObject> m_ObjectToActivate = new List<GameObject>();
  public List<GameObject> m_ObjectToDesactivate = new List<GameObject>();

  public GameObject m_Background;
  public GameObject m_Control;

  private Animator m_Anim;
  private bool m_ControlMenuActive = false;
  // Use this for initialization
  void Start () {
    m_UiScript.SetCanPaused(false);
    m_Anim = GetComponent<Animator>();
    m_ControlMenuActive = false;
  }
  	
  private void Update() {
    m_UiScript.SetCanPaused(false);
    // On every frame where GetAnimationState returns false, this object's animator takes over, and
    // the HUD's animator and the background are switched off.
    if(!m_UiScript.GetAnimationState()) {
      m_Anim.enabled = true;
      m_UiScript.gameObject.GetComponent<Animator>().enabled = false;
      m_Background.SetActive(false);
    }
    if (Input.GetKeyDown(KeyCode.Escape)) {
      m_UiScript.DiactivateBackground();
      m_Anim.SetTrigger("ExitAnimation");
      StartCoroutine(StartingGame());
      // m_ControlMenuActive is true only from 0.5 s into a StartingGame run until it finishes.
      // StopAllCoroutines also cancels the run started just above.
      if(m_ControlMenuActive) {
        StopAllCoroutines();
        StartCoroutine(ForcedStartingGame());
      }
    }
  }

  public void StartObjects() {
    m_Anim.enabled = false;
    StartCoroutine(StartingGame());
  }

  /// <summary>
  /// Timeline: controls shown at 0 s, skippable from 0.5 s, hidden at 10 s, then the lists are
  /// applied.
  /// </summary>
  private IEnumerator StartingGame() {
    m_Control.SetActive(true);
    yield return new WaitForSeconds(0.5f);
    m_ControlMenuActive = true;
    yield return new WaitForSeconds(9.5f);
    m_Control.SetActive(false);
    m_ControlMenuActive = false;
    foreach (GameObject obj in m_ObjectToActivate)
    {
      obj.SetActive(true);
    }
    foreach (GameObject obj in m_ObjectToDesactivate)
    {
      obj.SetActive(false);
    }
    m_UiScript.SetCanPaused(true);
    Destroy(gameObject);
  }

  private IEnumerator ForcedStartingGame() {
    yield return new WaitForSeconds(0);
    m_Control.SetActive(false);
    m_ControlMenuActive = false;
    foreach (GameObject obj in m_ObjectToActivate) {
      obj.SetActive(true);
    }
    foreach (GameObject obj in m_ObjectToDesactivate) {
      obj.SetActive(false);
    }
    m_UiScript.SetCanPaused(true);
    Destroy(gameObject);
  }
}

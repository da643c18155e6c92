/*
 * Plays level music from two AudioSources on this object: the first holds the intro, the second
 * the loop.
 */
using UnityEngine;

public class Music : MonoBehaviour
{
    public bool m_PlayIntro;
    private AudioSource[] m_AudioSource;
    private AudioSource m_Start;
    private AudioSource m_Loop;

    public class ScoreBracket
    {
        public float m_ValMaxA; //score serain valMax de A inclu 
        public float m_ValMaxB;
        public float m_ValMaxC;
        public float m_ValMaxD;
        public float m_ValMaxF;
    }

    public ScoreBracket m_ScoreBracket = new ScoreBracket();

    void Start()
    {
        m_AudioSource = GetComponents<AudioSource>();
        m_Start = m_AudioSource[0];
        m_Loop = m_AudioSource[1];

        if (m_PlayIntro)
        {
            // The loop is scheduled 0.025 s before the intro ends, so the two overlap slightly
            // instead of leaving a gap.
            m_Loop.PlayDelayed(m_Start.clip.length - 0.025f);
        }
        else
        {
            m_Start.Stop();
            m_Loop.Play();
        }
    }

    /// <summary>
    /// Turns both components on or off together.
    /// </summary>
    public void SetActiveMusic(bool active)
    {
        m_Start.enabled = active;
        m_Loop.enabled = active;
    }
}

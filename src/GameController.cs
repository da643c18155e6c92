using UnityEngine;

using UnityStandardAssets.Characters.FirstPerson;


/// <summary>
/// Owns the level countdown, kill counts and score.
/// </summary>
public class GameController : MonoBehaviour {

    public int m_MeleeScore; //score rawarded for killing a melee enemy
    public int m_DistanceScore; //score rewarded for killing a distance enemy
    public int m_SlowScore; //score rewarded for killing the heavy enemy
    public float m_MinuteMax; //maximum minute in the counter
    public float m_SecondMax; // maximum seconde in the counter
    public GameObject m_UI; //ui object for the game
    public bool m_ActivateUiOnStart; //activate the ui when the level start
    public Music m_MusicController; //Controller for music

    public float timeForYellow = 62;
    public float timeForRed = 45;

    private int m_EnemiesKilled; //number of enemies killed
    private int m_MeleeKilled; //number of melee enemy killed
    private int m_DistanceKilled; // number of distance enemy killed
    private int m_SlowKilled; // number of slow enemy killed
    private int m_Score; //score of the player
    private int m_TotalEnemies;//total enemie of the wave

    private float m_Time; // timer before the end of the wave
    private int m_Seconds; // seconds convertif in seconds
    private int m_Minutes;// seconds convertit in minutes
    private int m_Heures;// seconds convertit in hour

    private SideViewController m_PlayerController;

    public static GameController instance;

	// Use this for initialization
	void Start () {

        m_PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<SideViewController>();


        // Resets time scale in case an earlier scene paused the game.
        Time.timeScale = 1;
        instance = this;
        // For example, 2 minutes and 30 seconds gives 150 seconds.
        m_Time = m_SecondMax + (m_MinuteMax * 60);
        if (m_ActivateUiOnStart)
        {
            m_UI.SetActive(true);
        }
        // Counts tagged enemies at Start only; enemies summoned later are not included.
        m_TotalEnemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
        print(m_TotalEnemies);

    }
	
	// Update is called once per frame
	void Update () {

        if (m_PlayerController.GetIsAlive())
        {
            if (m_Time > 0)
            {
                m_Time -= Time.deltaTime;
                CalTime();

                // Both checks are strict, so at exactly timeForRed neither call is made.
                if (m_Time < timeForYellow && m_Time > timeForRed)
                    HUDController.Instance.OnTimeYellow();

                if (m_Time < timeForRed)
                    HUDController.Instance.OnTimeBlink();
                
            }
            else
            {
                // After time runs out the player is hit every frame while still alive.
                m_PlayerController.GetHit();
            }
        }
	}
        
    public bool IsTimerEnded()
    {
        return m_Time < 0;
    }
    public void AddScore(string type)
    {
        m_EnemiesKilled += 1;
        switch (type)
        {
            case "AttackMelee":
                m_MeleeKilled += 1;
                break;
            case "AttackRanged":
                m_DistanceKilled += 1;
                break;
            case "Slow":
                m_SlowKilled += 1;
                break;
        }
        CalScore();
    }
    private void CalTime() //calculate the seconds to minutes and hours
    {
        // For example, 125.7 truncates to 125, giving 2 minutes and 5 seconds; hours are never
        // computed.
        int Rest = (int)m_Time;
        m_Minutes = Rest / 60;
        m_Seconds = Rest - (60 * m_Minutes);
    }
    private void CalScore() // calculate the score acumulate
    {
        // The score is recomputed in full from the counts, so changing the per-kill values later
        // reprices earlier kills.
        m_Score = (m_MeleeKilled * m_MeleeScore) + (m_DistanceKilled * m_DistanceScore) + (m_SlowKilled * m_SlowScore);
    }

    public int GetEnemiesKilled() //return the number of enemies killed
    {
        return m_EnemiesKilled;
    }
    public int GetMeleeKilled() // return the number of melee eneimie killed
    {
        return m_MeleeKilled;
    }
    public int getDistanceKilled() //return the numbe of distance enemie killed
    {
        return m_DistanceKilled;
    }
    public int GetSlowKilled() //return the number of slow enemie killed
    {
        return m_SlowKilled;
    }
    public int GetTotalEnemies() // return the total number of enemie
    {
        return m_TotalEnemies;
    }
    public int GetScore() // return the player score
    {
        return m_Score;
    }
    public float GetTime() // return the player time
    {
        return m_Time;
    }
    public int GetSeconds() // return the player seconds
    {
        return m_Seconds;
    }
    public int GetMinutes() // return the player minutes
    {
        return m_Minutes;
    }
    public int GetHeures() // return the player hour
    {
        return m_Heures;
    }
    public void EnableMusic(bool enable) // Enable the music in the game
    {
        m_MusicController.SetActiveMusic(enable);
    }
}

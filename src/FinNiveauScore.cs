/*
 * Runs the end-of-level score screen as a timed tally. A first call to OpenScoreReason with the
 * end reason clears the texts and enters the enemy-score stage. Update then raises scoreRatio by
 * half per second and calls OpenScoreReason again each frame, so the numbers count up. When a
 * stage reaches 1 it hands over to the next (enemy score, then time score, then final total),
 * after which EnabledButtons reveals the grade and the Retry and Exit buttons. All totals are read
 * from GameController.instance, and other objects reach this screen through the static instance
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FinNiveauScore : MonoBehaviour {
    
    public string nameLevel;

    /// <summary>
    /// Base points on a win; the time bonus is added to it, while a death sets the whole time score
    /// to 0 instead.
    /// </summary>
    public float scoreFinNiveau = 3000; //score de base pour finir le niveau

    public GameObject scoreScreen;
    public GameObject textsScreen;
    public GameObject ScreenEnd;

    public Text textConclure;

    public float maxTime = 30; //temps maximum pour terminer le niveau au bonus max
    public GameObject textButton;

    /// <summary>
    /// Points per unit returned by GetTime, e.g. 120 × 6 = 720 added to the 3000 base.
    /// </summary>
    public float pointsBonus = 6; //montant de la bonification par seconde conservée en points

    /// <summary>
    /// Both are whole seconds; FormatTime moves the displayed clock from timeStart down to timeEnd
    /// as scoreRatio goes from 0 to 1.
    /// </summary>
    private int timeStart; //temps de départ de la decrementation du score
    private int timeEnd;

    /// <summary>
    /// Time-stage points for the current end reason, recomputed on every OpenScoreReason call.
    /// </summary>
    private float scoreFinNiveauTemp;

    private float cooldownDuration = 1;
    
    /// <summary>
    /// Progress of the current stage from 0 to 1; at 0.5 per second each counting stage lasts about
    /// two seconds of scaled time.
    /// </summary>
    private float scoreRatio;
    /// <summary>
    /// Update advances the tally only while this is neither Aucune nor ScoreFinal.
    /// </summary>
    private EtapeCalcul scoreCalculating;
    private RaisonFinNiveau calculationReason;
    private bool isWinning;

    public GameObject gameController;
    private AudioSource[] levelMusic;

    public AudioSource scoreIncrease;
    public AudioSource scoreFinalSound;

    /// <summary>
    /// CalcRating checks these thresholds from F upward, so they must rise F ≤ D ≤ C ≤ B ≤ A; a
    /// final score above m_ValMaxA earns S.
    /// </summary>
    [System.Serializable]
    public class ScoreBracket
    {
        public float m_ValMaxA; //score serain valMax de A inclu 
        public float m_ValMaxB;
        public float m_ValMaxC;
        public float m_ValMaxD;
        public float m_ValMaxF;
        public GameObject m_SpriteContainer;
        public Sprite m_SpriteS;
        public Sprite m_SpriteA;
        public Sprite m_SpriteB;
        public Sprite m_SpriteC;
        public Sprite m_SpriteD;
        public Sprite m_SpriteF;
    }

    public ScoreBracket m_ScoreBracket = new ScoreBracket();

    public static FinNiveauScore instance;
    // Use this for initialization
    void Start () {
        // Trigger objects call OpenScoreReason through this static field, which stays unset until
        // this Start runs.
        instance = this;
        isWinning = false;
        levelMusic = gameController.GetComponents<AudioSource>();

    }
	
	// Update is called once per frame
	void Update () {
        if (scoreCalculating != EtapeCalcul.Aucune && scoreCalculating != EtapeCalcul.ScoreFinal)
        {
            scoreRatio += 0.5f * Time.deltaTime;
            // The ratio is clamped and the stage switch happens before the redraw below, so that
            // same frame already draws the next stage, or the final totals, once.
            if (scoreRatio >= 1)
            {
                scoreRatio = 1;
                if (scoreCalculating == EtapeCalcul.ScoreEnemies)
                {
                    OnScoreEnemiesCalculated();
                }
                else
                {
                    OnScoreTimeCalculated();
                }
            }
            // Pitch climbs 0.01 per frame, so the tally sound rises faster at higher frame rates.
            scoreIncrease.pitch += 0.01f;
            OpenScoreReason(calculationReason);        
        }        
    }

    private void OnScoreEnemiesCalculated()
    {
        // Restarting at 0 lets the time stage count up from the beginning.
        scoreRatio = 0;
        scoreCalculating = EtapeCalcul.ScoreTime;
    }

    private void OnScoreTimeCalculated()
    {
        // Moving to ScoreFinal stops Update from redrawing, so the redraw that follows in this
        // frame is the last one, at full values.
        scoreRatio = 1f;
        scoreIncrease.Play();
        scoreIncrease.pitch += 0.1f;
        scoreCalculating = EtapeCalcul.ScoreFinal;
        scoreIncrease.Stop();
        scoreFinalSound.Play();
        StartCoroutine(EnabledButtons());
    }

    IEnumerator EnabledButtons()

    {
        // Waits use scaled time: grade after 0.5 s, Retry 0.5 s later, Exit 1 s after that.
        yield return new WaitForSeconds(0.5f);
        CalcRating();
        yield return new WaitForSeconds(0.5f);
        textButton.transform.FindChild("Retry").gameObject.SetActive(true);
        yield return new WaitForSeconds(1f);
        textButton.transform.FindChild("Exit").gameObject.SetActive(true);
    }

    public void OpenScoreReason(RaisonFinNiveau raison)
    {

        calculationReason = raison;

        // Only the first call resets the screen; the calls from Update skip this and just redraw.
        if (scoreCalculating == EtapeCalcul.Aucune)
        {
            scoreIncrease.Play();
            scoreIncrease.pitch += 0.1f;
            scoreCalculating = EtapeCalcul.ScoreEnemies;
            // Children are found by name on every call, so renaming any of these objects under
            // textsScreen or textButton breaks the screen.
            textsScreen.transform.FindChild("TimeDelay").GetComponent<Text>().text = string.Empty;
            textsScreen.transform.FindChild("ScoreTime").GetComponent<Text>().text = string.Empty;
            textsScreen.transform.FindChild("FinalScore").GetComponent<Text>().text = string.Empty;
            textButton.transform.FindChild("Retry").gameObject.SetActive(false);
            textButton.transform.FindChild("Exit").gameObject.SetActive(false);
            textsScreen.transform.FindChild("TotalScore").GetComponent<Text>().enabled = false;
            textsScreen.transform.FindChild("Time").GetComponent<Text>().enabled = false;
        }

        // Total allowed time in seconds, e.g. 5 minutes and 30 seconds gives 330.
        timeStart = (int)(GameController.instance.m_SecondMax + GameController.instance.m_MinuteMax * 60);

        // The reason is re-read on every redraw, so timeEnd and the time score are recomputed each
        // frame from GameController's current values.
        if (calculationReason == RaisonFinNiveau.JoueurMort)
        {
            
            // With timeEnd at 0 the displayed clock runs down to 00:00.
            timeEnd = 0;
            scoreFinNiveauTemp = 0f; //0 point par temps vu que dead
            textsScreen.transform.FindChild("Sentence").GetComponent<Text>().text = "You were caught by the order and thrown back in the dungeon to die.";
        }
        else if(calculationReason == RaisonFinNiveau.JoueurVictoire)
        {
            timeEnd = GameController.instance.GetSeconds() + GameController.instance.GetMinutes() * 60;
            // E.g. 3000 + 120 × 6 = 3720.
            scoreFinNiveauTemp = (scoreFinNiveau + (GameController.instance.GetTime() * pointsBonus));
            textsScreen.transform.FindChild("Sentence").GetComponent<Text>().text = "You escaped the dungeon and are free to destroy the order.";
        }

        if (scoreCalculating == EtapeCalcul.ScoreEnemies)
        {
            // During the enemy stage both the score and the kill count are scaled by scoreRatio,
            // e.g. a score of 500 at ratio 0.4 shows 200.
            float roundedScore = Mathf.Round(GameController.instance.GetScore() * scoreRatio);

            textsScreen.transform.FindChild("ScoreEnemies").GetComponent<Text>().text = roundedScore.ToString();

            float enemies = GameController.instance.GetTotalEnemies();
            float enemiesKilled = GameController.instance.GetEnemiesKilled() * scoreRatio;

            textsScreen.transform.FindChild("NumberEnemies").GetComponent<Text>().text = Mathf.Round(enemiesKilled).ToString() + " of " + enemies.ToString() + " enemies killed";

        }
        else if(scoreCalculating == EtapeCalcul.ScoreTime)
        {
            float roundedScore = Mathf.Round(GameController.instance.GetScore());

            textsScreen.transform.FindChild("ScoreEnemies").GetComponent<Text>().text = roundedScore.ToString();

            textsScreen.transform.FindChild("Time").GetComponent<Text>().enabled = true;

            float enemies = GameController.instance.GetTotalEnemies();
            float enemiesKilled = GameController.instance.GetEnemiesKilled();

            textsScreen.transform.FindChild("NumberEnemies").GetComponent<Text>().text = Mathf.Round(enemiesKilled).ToString() + " of " + enemies.ToString() + " enemies killed";

            //Calcul temps ennemis
            textsScreen.transform.FindChild("TimeDelay").GetComponent<Text>().text = "Time remaining : " + FormatTime(scoreRatio);

            // The time score counts up with the ratio; negatives are shown as 0 on the next line.
            float roundScoreTime = (scoreFinNiveauTemp * scoreRatio);

            textsScreen.transform.FindChild("ScoreTime").GetComponent<Text>().text = Mathf.Round(Mathf.Max(0f, roundScoreTime)).ToString();


        }
        else
        {
            // The final stage shows every value in full and adds the rounded enemy score to the
            // time score.
            float roundedScore = Mathf.Round(GameController.instance.GetScore());

            textsScreen.transform.FindChild("ScoreEnemies").GetComponent<Text>().text = roundedScore.ToString();

            textsScreen.transform.FindChild("TotalScore").GetComponent<Text>().enabled = true;

            float enemies = GameController.instance.GetTotalEnemies();
            float enemiesKilled = GameController.instance.GetEnemiesKilled();

            textsScreen.transform.FindChild("NumberEnemies").GetComponent<Text>().text = Mathf.Round(enemiesKilled).ToString() + " of " + enemies.ToString() + " enemies killed";

            //Calcul temps ennemis
            textsScreen.transform.FindChild("TimeDelay").GetComponent<Text>().text = "Time remaining : " + FormatTime(1);

            float roundScoreTime = (scoreFinNiveauTemp);

            textsScreen.transform.FindChild("ScoreTime").GetComponent<Text>().text = Mathf.Round(Mathf.Max(0f, roundScoreTime)).ToString();

            float finalScore = Mathf.Round(roundedScore + roundScoreTime);

            textsScreen.transform.FindChild("FinalScore").GetComponent<Text>().text = finalScore.ToString();
        }

        
    }

    private string FormatTime(float scorRatioTemp)
    {
        // E.g. timeStart 300 and timeEnd 120 at ratio 0.5 give 120 + 180 × 0.5 = 210 seconds,
        // shown as 03:30.
        int time = timeEnd + (int)((timeStart-timeEnd) * (1f-scorRatioTemp));

        int seconds = time % 60;
        int minutes = time / 60;

        string second = string.Empty;
        string minute = string.Empty;

        // Each part is zero-padded to two digits; minutes of 100 or more print in full.
        if (seconds < 10)
        {
            second = "0" + seconds.ToString();
        }
        else
        {
            second = seconds.ToString();
        }

        if (minutes < 10)
        {
            minute = "0" + minutes.ToString();
        }
        else
        {
            minute = minutes.ToString();
        }

        return minute + ":" + second;
    }

    private void CalcRating()
    {
        // Rebuilds the same total as the final-stage text, so the grade matches the number on
        // screen.
        float timeScore = scoreFinNiveauTemp;
        float enemiesScore = Mathf.Round(GameController.instance.GetScore());
        float finalScore = Mathf.Round((enemiesScore + (timeScore)));

        Sprite chosenSprit;
        
        // With thresholds F 1000, D 2000, C 3000, B 4000, A 5000, a total of 4220 fails the F, D,
        // C and B tests and gets A.
        if (finalScore <= m_ScoreBracket.m_ValMaxF)
        {
            chosenSprit = m_ScoreBracket.m_SpriteF;
        }
        else if (finalScore <= m_ScoreBracket.m_ValMaxD)
        {
            chosenSprit = m_ScoreBracket.m_SpriteD;
        }
        else if (finalScore <= m_ScoreBracket.m_ValMaxC)
        {
            chosenSprit = m_ScoreBracket.m_SpriteC;
        }
        else if (finalScore <= m_ScoreBracket.m_ValMaxB)
        {
            chosenSprit = m_ScoreBracket.m_SpriteB;
        }
        else if (finalScore <= m_ScoreBracket.m_ValMaxA)
        {
            chosenSprit = m_ScoreBracket.m_SpriteA;
        }
        else
        {
            chosenSprit = m_ScoreBracket.m_SpriteS;
        }

        // The image is enabled only here, so the grade appears as part of the delayed reveal.
        m_ScoreBracket.m_SpriteContainer.GetComponent<Image>().sprite = chosenSprit;

        m_ScoreBracket.m_SpriteContainer.GetComponent<Image>().enabled = true;
    }
}

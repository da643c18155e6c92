/// <summary>
/// The end screen's counting step; Aucune, the default, means the counting has not started.
/// </summary>
public enum EtapeCalcul
{
    Aucune,
    ScoreEnemies,
    ScoreTime,
    ScoreFinal,
}

/// <summary>
/// Why the level ended: the player died or reached the exit.
/// </summary>
public enum RaisonFinNiveau
{
    JoueurMort,
    JoueurVictoire,
}

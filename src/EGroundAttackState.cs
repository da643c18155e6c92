/// <summary>
/// Steps of the ground slam, in the order GroundAttack moves through them with ++.
/// </summary>
public enum EGroundAttackState
{
    START_ANIMATION,
    FALLING,
    GROUND_EFFECT,
    ENDING,
}

/// <summary>
/// Four game modes, from Run (0) to AttackEndless (3).
/// </summary>
public enum GameMode
{
    Run,
    RunAttack,
    Attack,
    AttackEndless,
}

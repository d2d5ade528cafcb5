/// <summary>
/// Five trap kinds, from groundTrap (0) to destroy (4).
/// </summary>
public enum trapType
{
    groundTrap,
    elevlatorU,
    elevatorD,
    door,
    destroy,
}

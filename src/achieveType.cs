/// <summary>
/// Nine achievement kinds, from Coin (0) through Skill4 (8).
/// </summary>
public enum achieveType
{
    Coin,
    Diamond,
    Shield,
    Player,
    Wing,
    Pet,
    PetFood,
    Feather,
    Skill4,
}

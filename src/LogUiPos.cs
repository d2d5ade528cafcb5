public enum LogUiPos
{
    Start = 1,
    SelectRole = 2,
    WeaponUp = 3,
    /// <summary>
    /// Numbers are explicit, so listing order does not change any value.
    /// </summary>
    SelectCapter = 5,
    WingUp = 4,
    gamePause = 6,
    Dead = 7,
    GamePanel = 8,
    Pet = 9,
    VipHonour = 10,
    Shop = 11,
    Player1Pack = 12,
    Win = 13,
    Player1Shop = 14,
    Player2Pack = 15,
    Player2Shop = 16,
    PetPack = 17,
}

/// <summary>
/// Four chapter modes, from Main (0) to CoinGain (3).
/// </summary>
public enum ChapterMode
{
    Main,
    AttackEndless,
    InfiniteFight,
    CoinGain,
}

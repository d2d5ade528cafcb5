/// <summary>
/// Three secondSureType values, Gold, Diamond and Shield, numbered from 0.
/// </summary>
public enum secondSureType
{
    Gold,
    Diamond,
    Shield,
}

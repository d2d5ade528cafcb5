/// <summary>
/// The heroes that can be bought, by their index in Data.players: 1 is Nava, 2 is Atalaes.
/// </summary>
public enum roleName
{
	Squeak = 1,
	Force = 2,
}

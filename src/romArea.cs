using UnityEngine;

/// <summary>
/// A room of the run-attack lane, from start to end along z.
/// </summary>
[System.Serializable]
public class romArea
{
	public Transform start;
	public Transform end;
}

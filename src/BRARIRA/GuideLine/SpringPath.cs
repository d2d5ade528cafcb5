/*
 * A Path variant used by Spring, adding a roll mode and a cached transform.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine{
public class SpringPath : Path{

	[Tooltip("0滚着转1竖着转")]
	public int rollLoopI;
	/// <summary>
	/// Set in Awake; Spring compares it with Player.pathTF to tell which path the player is riding.
	/// </summary>
	[System.NonSerialized]
	public Transform thisTF;
	void Awake () {
		thisTF=transform;
	}
}
}

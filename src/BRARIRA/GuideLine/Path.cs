/*
 * Base class that turns an ordered list of point transforms into a DOTween path tween for a given
 * transform and draws that path as gizmos in the editor; CoinSpawnPath, RopePath and SpringPath
 * reuse SetPathMove with their own start points.
 */
using UnityEngine;
using DG.Tweening;

namespace BRARIRA.GuideLine{
public class Path : MonoBehaviour
{
	public Transform[] pathPointTFs;

	public bool isClosePath;

	public bool isMoveToPath;

	public LoopMode loopMode;

	public PathType pathType = PathType.CatmullRom;

	/// <summary>
	/// Read as units per second when timeValue is speed, otherwise as the tween's duration in
	/// seconds.
	/// </summary>
	public float speed;

	public TimeValue timeValue = TimeValue.speed;

	public enum TimeValue
	{
		time,
		speed
	}

	public enum LoopMode
	{
		none,
		loop,
		pingPong,
		random,
		yoyo
	}



	public Tween SetPathMove (Transform moveTF, int startPointI = 0)
	{
		// startPointI must be less than the point count; with 5 points and startPointI 2, the
		// tween runs through points 2, 3 and 4.
		Vector3[] tempPathPointV3s = new Vector3[pathPointTFs.Length - startPointI];
		for (int i = 0; i < tempPathPointV3s.Length; i++) {
			tempPathPointV3s [i] = pathPointTFs [i + startPointI].position;
		}
		return SetPathMove (moveTF, tempPathPointV3s);
	}

	public Tween SetPathMove (Transform moveTF, Vector3[] pathPointV3s)
	{

		// Without isMoveToPath the mover snaps to the first point; with it, DOPath starts from the
		// mover's current position.
		if (!isMoveToPath) {
			moveTF.position = pathPointV3s [0];
		}
		TweenParams tempTweenParams = new TweenParams ();
		if (timeValue == TimeValue.speed) {
			tempTweenParams.SetSpeedBased ();
		}

		// Only loop and yoyo add infinite loops (-1); pingPong and random leave the tween playing
		// once.
		if (loopMode == LoopMode.loop) {
			tempTweenParams.SetLoops (-1, DG.Tweening.LoopType.Restart);
		} else if (loopMode == LoopMode.yoyo) {
			tempTweenParams.SetLoops (-1, DG.Tweening.LoopType.Yoyo);
		}
		
		return moveTF.DOPath (pathPointV3s, speed, pathType).SetAs (tempTweenParams).SetEase (Ease.Linear).SetOptions (isClosePath);
	}

	void OnDrawGizmos ()
	{
		if (pathPointTFs.Length <= 1) {
			return;
		}
		for (int i = 0; i < pathPointTFs.Length; i++) {
			if (pathPointTFs [i] == null) {
				return;
			}
		}
		
		// A closed path repeats the first point at the end so the gizmo draws the closing segment.
		Vector3[] pathPointV3s = new Vector3[pathPointTFs.Length + (isClosePath ? 1 : 0)];
		
		for (int i = 0; i < pathPointTFs.Length; i++) {
			pathPointV3s [i] = pathPointTFs [i].position;
		}

		if (isClosePath) {
			pathPointV3s [pathPointV3s.Length - 1] = pathPointV3s [0];
		}

		Gizmos.color = Color.red;
		if (pathType == PathType.Linear) {
			Tool.SetDrawGizmosStraight (pathPointV3s);
		} else {
			Tool.SetDrawGizmosCurved (pathPointV3s);
		}

	}

}
}

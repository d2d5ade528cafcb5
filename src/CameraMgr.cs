using UnityEngine;
using System.Collections;

/// <summary>
/// Camera rig for the flight and endless parts: the rig sits on the point looked at, follows a
/// target, and holds the main camera at attachV3 from it.
/// </summary>
public class CameraMgr : MonoBehaviour
{
	public static CameraMgr self;

	public Transform mainCameraTF;
	public GameObject skillCameraObj;
	[System.NonSerialized]
	public Vector3 attachV3;

	public float shakeTime = 0.2f;
	public float shakeRange = 0.15f;

	Transform myTF;
	Transform followTF;
	// Each move takes a new number, so an older move still running sees it is replaced and stops.
	int lookMoveI;
	int attachMoveI;
	bool isLooking;
	bool isAttaching;
	bool isShaking;

	void Awake ()
	{
		self = this;
		myTF = transform;
		attachV3 = mainCameraTF.localPosition;
	}

	void OnDisable ()
	{
		// Coroutines stop with the object, so nothing is left half-moved on the next enable.
		isLooking = false;
		isAttaching = false;
		isShaking = false;
		mainCameraTF.localPosition = attachV3;
	}

	void LateUpdate ()
	{
		if (followTF != null && !isLooking) {
			myTF.position = followTF.position;
		}
	}

	/// <summary>
	/// A null target leaves the rig where it is.
	/// </summary>
	public void SetFollowTarget (Transform targetTF)
	{
		followTF = targetTF;
	}

	/// <summary>
	/// Moves the rig to the point over duration seconds, of real time when isUnscaled is set (the
	/// boss entrances run at time scale 0); 0 moves it at once. Following waits until it is there.
	/// </summary>
	public void SetLookPosition (Vector3 lookV3, float duration, bool isUnscaled)
	{
		lookMoveI++;
		isLooking = false;
		if (duration <= 0 || !gameObject.activeInHierarchy) {
			myTF.position = lookV3;
		} else {
			StartCoroutine (StartMove (false, lookMoveI, lookV3, duration, isUnscaled));
		}
	}

	public void SetAttachV3 (Vector3 v3, float duration)
	{
		attachV3 = v3;
		attachMoveI++;
		isAttaching = false;
		if (duration <= 0 || !gameObject.activeInHierarchy) {
			mainCameraTF.localPosition = v3;
		} else {
			StartCoroutine (StartMove (true, attachMoveI, v3, duration, true));
		}
	}

	IEnumerator StartMove (bool isAttach, int moveI, Vector3 targetV3, float duration, bool isUnscaled)
	{
		Vector3 startV3 = isAttach ? mainCameraTF.localPosition : myTF.position;
		if (isAttach) {
			isAttaching = true;
		} else {
			isLooking = true;
		}
		float passTime = 0;
		while (passTime < duration) {
			yield return null;
			if (moveI != (isAttach ? attachMoveI : lookMoveI)) {
				yield break;
			}
			passTime += isUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			Vector3 v3 = Vector3.Lerp (startV3, targetV3, passTime / duration);
			if (isAttach) {
				mainCameraTF.localPosition = v3;
			} else {
				myTF.position = v3;
			}
		}
		if (isAttach) {
			isAttaching = false;
		} else {
			isLooking = false;
		}
	}

	/// <summary>
	/// Shakes the camera around attachV3 for shakeTime of real time; a shake already running is
	/// not restarted.
	/// </summary>
	public void SetShake ()
	{
		if (isShaking || !gameObject.activeInHierarchy) {
			return;
		}
		StartCoroutine (StartShake ());
	}

	IEnumerator StartShake ()
	{
		isShaking = true;
		float endTime = Time.unscaledTime + shakeTime;
		while (Time.unscaledTime < endTime) {
			if (!isAttaching) {
				mainCameraTF.localPosition = attachV3 + new Vector3 (Random.Range (-shakeRange, shakeRange), Random.Range (-shakeRange, shakeRange), 0);
			}
			yield return null;
		}
		if (!isAttaching) {
			mainCameraTF.localPosition = attachV3;
		}
		isShaking = false;
	}

	public void SetShowSkillCamera (bool isShow)
	{
		skillCameraObj.SetActive (isShow);
	}
}

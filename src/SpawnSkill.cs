/*
 * Runs a player skill as parallel timed sequences: moves of the owning Biont via DOTween, set
 * rotations, calls to the main camera's CameraMove.skillCameraOpen, and pooled spawns, each
 * stepping through its array on a TimeMgr.deltaTime countdown. OnEnable resets the indices and
 * fires undelayed spawns at once; Update advances every sequence each frame, and the object
 * deactivates itself once the fire timer and the move, rotate and camera sequences are all done.
 */
using UnityEngine;
using DG.Tweening;

public class SpawnSkill : PlayerSkill {

	Transform thisTF;
	Rigidbody playerRigidbody;
	[System.Serializable()]
	public class Spawn
	{
		public GameObject[] Objs;
		public float delayTime = 0;
		/// <summary>
		/// Runtime countdown, not saved with the asset; a value above zero marks a spawn still
		/// waiting.
		/// </summary>
		[System.NonSerialized]
		public float curDelayTime = 0;
		public bool isOnGround = false;
		public Vector3 addPointLocalV3 = Vector3.zero;		
		public bool isChangeRotate = false;
	}
	public Spawn[] spawns;
	[System.Serializable()]
	public class Move
	{
		public Vector3 addLocalV3;		
		public float duration;		
		public bool isLoopYoyo;	
		public float nextInterval = 0;
	}
	public Move[] moves;	
	Tweener moveTweener;
	/// <summary>
	/// Base for move targets; after a yoyo move the next step offsets from this same base, not from
	/// the position the loop had reached.
	/// </summary>
	Vector3 lastConfirmLocalV3;
	int curMoveI;
	float curMoveInterval;
	bool isMoved;
	[System.Serializable()]
	public class Rotate
	{
		public Vector3 localRotateV3;		
		public bool isToInitRotate;		
		public float nextInterval = 0;
	}
	public Rotate[] rotates;	
	Vector3 initLocalRotateV3;
	int curRotateI;
	float curRotateInterval;
	bool isRotated;
	[System.Serializable()]
	public class BlackCamera
	{
		public bool isShow;
		public float nextInterval = 0;
	}
	public BlackCamera[] blackCameras;
	int curBlackCameraI;
	float curBlackCameraInterval;
	bool isBlackCameraed;
    
	void Awake () {
        thisTF = this.transform;
        biont = GetComponentInParent<Biont>();
		playerRigidbody = biont.GetComponent<Rigidbody>();
	}

	void OnEnable () {
		curMoveInterval = 0;
		curMoveI = 0;
		curRotateInterval = 0;
		curRotateI = 0;
		curBlackCameraI = 0;
		curBlackCameraInterval = 0;
		isMoved = false;
		isRotated = false;		
		isBlackCameraed = false;

		curFireTime = FireTime;

		for (int i = 0; i < spawns.Length; i++) {
			if (spawns [i].delayTime > 0) {
				spawns [i].curDelayTime = spawns [i].delayTime;
				// The skill lasts at least until its last delayed spawn has fired.
				if (spawns [i].delayTime > curFireTime)
					curFireTime = spawns [i].delayTime;
			} 
			else {
				SetSpawn (spawns, i);
			}
		}
	}

	/// <summary>
	/// An endless yoyo loop still running ends with the skill.
	/// </summary>
	void OnDisable () {
		if (curMoveI > 0 && moves [curMoveI - 1].isLoopYoyo)
			moveTweener.Kill (false);
	}

	void Update () {
		SetCheckMove ();
		SetCheckRotate ();
		SetCheckBlackCamera ();
		SetCheckDelaySpawn ();
		SetCheckSkilled ();
	}

	/// <summary>
	/// Each step tweens to base plus addLocalV3 over duration, then waits nextInterval. Gravity
	/// goes off at the first step and back on at the last, so with one move it is switched off and
	/// on in the same call.
	/// </summary>
	void SetCheckMove() {
		if (isMoved)
			return;

		curMoveInterval -= TimeMgr.deltaTime;

		if (curMoveInterval <= 0) {	
			if (curMoveI < moves.Length) {	
				if (playerRigidbody != null) {
					if (curMoveI == 0)
						playerRigidbody.useGravity = false;
					if (curMoveI == moves.Length - 1)
						playerRigidbody.useGravity = true;
				}
				
				if (curMoveI == 0 || !moves [curMoveI - 1].isLoopYoyo)
					lastConfirmLocalV3 = biont.myTF.localPosition;
				
				// Stops the previous step's tween, including an endless yoyo loop, before starting
				// the next.
				moveTweener.Kill (false);
				moveTweener = biont.myTF.DOLocalMove (lastConfirmLocalV3 + moves [curMoveI].addLocalV3, moves [curMoveI].duration, false);
				if (moves [curMoveI].isLoopYoyo)
					moveTweener.SetLoops (-1, LoopType.Yoyo);

				curMoveInterval = moves [curMoveI].nextInterval;
				curMoveI++;				
			} 
			else {	
				isMoved = true;
			}
		}
	}

	/// <summary>
	/// Rotations set local Euler angles outright with no tween; start (0,90,0), then (0,180,0),
	/// then an isToInitRotate entry returns to (0,90,0).
	/// </summary>
	void SetCheckRotate() {
		if (isRotated)
			return;

		curRotateInterval -= TimeMgr.deltaTime;

		if (curRotateInterval <= 0) {
			if (curRotateI < rotates.Length) {
				if (curRotateI == 0)
					initLocalRotateV3 = biont.myTF.localEulerAngles;
				if(rotates[curRotateI].isToInitRotate)
					biont.myTF.localEulerAngles = initLocalRotateV3;
				else 
					biont.myTF.localEulerAngles = rotates [curRotateI].localRotateV3;

				curRotateInterval = rotates [curRotateI].nextInterval;
				curRotateI++;
			} 
			else {
				isRotated = true;
			}
		}
	}

	void SetCheckBlackCamera() {
		if (isBlackCameraed)
			return;

		curBlackCameraInterval -= TimeMgr.deltaTime;

		if (curBlackCameraInterval <= 0) {
			if (curBlackCameraI < blackCameras.Length) {	
				Camera.main.GetComponent<CameraMove> ().skillCameraOpen (blackCameras [curBlackCameraI].isShow);

				curBlackCameraInterval = blackCameras [curBlackCameraI].nextInterval;
				curBlackCameraI++;
			} 
			else {
				isBlackCameraed = true;
			}
		}
	}

	/// <summary>
	/// Only pending spawns count down; one crossing zero fires once and is skipped from then on.
	/// </summary>
	void SetCheckDelaySpawn() {
		for (int i = 0; i < spawns.Length; i++) {
			if (spawns [i].curDelayTime > 0) {
				spawns [i].curDelayTime -= TimeMgr.deltaTime;
				if (spawns [i].curDelayTime <= 0) 
					SetSpawn (spawns, i);
			}			
		}
	}

	/// <summary>
	/// The fire timer was stretched in OnEnable to cover the latest delayed spawn, so the skill
	/// outlives all spawns.
	/// </summary>
	void SetCheckSkilled() {
		curFireTime -= TimeMgr.deltaTime;
		if (curFireTime <= 0 && isMoved && isRotated && isBlackCameraed)
			gameObject.SetActive (false);
	}

	void SetSpawn(Spawn[] spawns, int index) {
		Vector3 spawnPoint = biont.myTF.position;
		RaycastHit rayHit;

		// isOnGround casts down up to 5 units against the scene layers; with no hit the Biont's
		// own position is used.
		if (spawns [index].isOnGround && Physics.Raycast(biont.myTF.position , -Vector3.up, out rayHit, 5 , Data.self.sceneLayerMask))
			spawnPoint = rayHit.point;		
		// The offset is scaled by this object's world x scale and rotated by the Biont; offset
		// (0,0,1) at scale 2, Biont facing +x, adds 2 on x.
		spawnPoint += biont.myTF.TransformDirection (spawns [index].addPointLocalV3 * thisTF.lossyScale.x);

		for (int i = 0; i < spawns [index].Objs.Length; i++) {
			Data.self.objectPool.SetSpawn (spawns[index].Objs [i]
				, spawnPoint
                , !spawns [index].isChangeRotate ? Quaternion.identity : Quaternion.Euler (biont.myTF.eulerAngles)
				, null
				, true);
		}
	}
}

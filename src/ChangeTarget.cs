/*
 * Plays three separate timed sequences on a target each time this object is enabled: tweened local
 * moves, instant local rotations and camera toggles. Each sequence counts its own interval down
 * with TimeMgr.deltaTime, runs its next entry when the interval reaches zero, then waits that
 * entry's NextInterval. OnEnable zeroes all counters, so the sequences start on the first Update.
 */
using UnityEngine;
using DG.Tweening;
using KV.EditorTool;

public class ChangeTarget : MonoBehaviour {
	public Transform TargetTF;
	private Rigidbody TargetRigidbody;
	private void Awake(){
		TargetRigidbody = TargetTF.GetComponent<Rigidbody>();
	}
	
	[System.Serializable]
	public class Move{
		public Vector3 AddLocalV3;
		public float Duration;
		public bool IsLoopYoyo;
		public float NextInterval;
	}
	public Move[] _Moves;
	
	private Tweener MoveTweener;	//tweener直接取得
	private Vector3 LastConfirmLocalV3;
	
	private int CurMoveI;
	private float CurMoveInterval;
	private bool isMoved;
	/// <summary>
	/// Each move tweens to LastConfirmLocalV3 plus AddLocalV3. The base is read again from the
	/// target's position, except after a yoyo entry, whose endless loop leaves the target
	/// mid-swing, so the previous base is reused. Gravity goes off on the first move and back on at
	/// the last.
	/// </summary>
	private void UpdateCheckMove(){
	if(isMoved){
		return;
	}
	
	CurMoveInterval -= TimeMgr.deltaTime;
	if(CurMoveInterval<=0){
		if(CurMoveI<_Moves.Length){
			if(TargetRigidbody){
				if(CurMoveI==0){
					TargetRigidbody.useGravity = false;
				}
				else if(CurMoveI==_Moves.Length-1){
					TargetRigidbody.useGravity = true;
				}
			}
			
			if(CurMoveI==0 || !_Moves[CurMoveI-1].IsLoopYoyo){
				LastConfirmLocalV3 = TargetTF.localPosition;
			}
			
			// Killing without completing leaves the target where it is, and the next tween starts
			// from there.
			MoveTweener.Kill(false);
			MoveTweener = TargetTF.DOLocalMove(LastConfirmLocalV3+_Moves[CurMoveI].AddLocalV3, _Moves[CurMoveI].Duration);
			if(_Moves[CurMoveI].IsLoopYoyo){
				// A loop count of -1 repeats the move back and forth until the next entry kills
				// it.
				MoveTweener.SetLoops(-1, LoopType.Yoyo);
			}
			
			CurMoveInterval = _Moves[CurMoveI].NextInterval;
			CurMoveI++;
		}
		else{
			isMoved = true;
		}
	}
	}
	
	[System.Serializable]
	public class Rotate{
		public Vector3 LocalRotateV3;
		public bool IsToInitRotate;
		public float NextInterval;
	}
	public Rotate[] _Rotates;
	
	private Vector3 initLocalRotateV3;
	
	private int CurRotateI;
	private float CurRotateInterval;
	private bool isRotated;
	private void UpdateCheckRotate(){
	if(isRotated){
		return;
	}
	
	CurRotateInterval -= TimeMgr.deltaTime;
	if(CurRotateInterval<=0){
		if(CurRotateI<_Rotates.Length){
			// The rotation at the first step is stored so later IsToInitRotate entries can snap
			// back to it.
			if(CurRotateI==0){
				initLocalRotateV3 = TargetTF.localEulerAngles;
			}
			
			if(_Rotates[CurRotateI].IsToInitRotate){
				TargetTF.localEulerAngles = initLocalRotateV3;
			}
			else{
				TargetTF.localEulerAngles = _Rotates[CurRotateI].LocalRotateV3;
			}
			
			CurRotateInterval = _Rotates[CurRotateI].NextInterval;
			CurRotateI++;
		}
		else{
			isRotated = true;
		}
	}
	}
	
	public enum ActiveEnum{
		BlackCamera
	}
	[System.Serializable]
	public class Active{
		public ActiveEnum _ActiveEnum;
		
		[System.NonSerialized]
		public int CurActiveI;
		[System.NonSerialized]
		public float CurActiveInterval;
		
		public ActiveWave[] _ActiveWaves;
	}
	[System.Serializable]
	public class ActiveWave{
		public bool IsShow;
		public float NextInterval;
	}
	public Active[] _Active;
	/// <summary>
	/// Each Active entry walks its own waves. For BlackCamera, each wave turns the main camera's
	/// skill camera on or off.
	/// </summary>
	private void UpdateCheckActive(){
		for(int i=0; i<_Active.Length; i++){
			_Active[i].CurActiveInterval -= TimeMgr.deltaTime;
			if(_Active[i].CurActiveInterval<=0 && _Active[i].CurActiveI<_Active[i]._ActiveWaves.Length){
				if(_Active[i]._ActiveEnum==ActiveEnum.BlackCamera){
					Camera.main.GetComponent<CameraMove>().skillCameraOpen(_Active[i]._ActiveWaves[_Active[i].CurActiveI].IsShow);
				}
				
				_Active[i].CurActiveInterval = _Active[i]._ActiveWaves[_Active[i].CurActiveI].NextInterval;
				_Active[i].CurActiveI++;
			}
		}
	}
	
	private void OnEnable(){
		CurMoveInterval = 0;
		CurMoveI = 0;
		isMoved = false;
		
		CurRotateInterval = 0;
		CurRotateI = 0;
		isRotated = false;
		
		for(int i=0; i<_Active.Length; i++){
			_Active[i].CurActiveI = 0;
			_Active[i].CurActiveInterval = 0;
		}
	}
	
	private void Update(){
		UpdateCheckMove();
		UpdateCheckRotate();
		
		UpdateCheckActive();
	}
}

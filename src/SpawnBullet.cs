/*
 * Spawns pooled objects in a scripted series of steps, then removes itself. Each step waits
 * delayTime, works out one base position and rotation from this transform, spawns spawnNum
 * randomly chosen objects around it, and repeats loopNum more times before moving on. After the
 * last step, autoDestroyMode decides whether the object is recycled or hidden.
 */
using UnityEngine;
using KV.EditorTool;

public class SpawnBullet : MonoBehaviour {	//在指定步驟后生產
	private Transform myTF;
	
	[System.Serializable]
	public class Step{		//使用Step前再次初始化
		public GameObject[] randomSpawnObjs;	//在指定坐標處生產的物體
		public int loopNum;	//步驟單楨生產N次
		public float delayTime;	//延遲時間
		public int spawnNum;	//在指定坐標處生產的物體數量
		public bool isOnGround=false;	//在腳下生存（檢查腳下有無生存地面，有則生存）
		public Space addPositionSpace;	//生產坐標增加位置軸距相對類型
		public Vector3 addPositionV3;	//生產坐標增加位置軸距
		public Space rotationSpace;	//生產坐標增加位置旋轉相對類型
		public Vector3 rotationV3;	//生產坐標增加集體旋轉
		public bool isChangeLocalScale=false;	//是否改變本體localScale比例
		[VisibilityWithBool("isChangeLocalScale", true)]
		public float changeLocalScaleMultiple;	//改變本體localScale比例
		public Vector3 spawnRadiusV3;	//生產的每個實體周圍的隨機距離
		public float AddPointForward;	//生產點向發射方向前進距離
	}
	public Step[] steps;
	
	private float curDelayTime;	//當前延遲時間
	private int curStepI;	//當前步驟的序號
	private int curStepLoopNum;	//當前步驟循環的輪數
	
	private bool isStarted=false;	//是否已經執行過啟動
	
	public AutoDestroyMode autoDestroyMode;	//自動毀滅類型

	void Awake () {
		myTF = transform;
	}
	
	void OnEnable(){
		if(isStarted){
			SetInit();
		}
	}
	
	void Start () {
		isStarted=true;
		SetInit();
	}
	
	/// <summary>
	/// With no steps, curDelayTime is not set here, so Update goes straight to the removal branch.
	/// </summary>
	void SetInit(){
		curStepI = 0;	//初始化
		
		//第一步
		if(steps.Length>0){
			curDelayTime = steps[0].delayTime + TimeMgr.time;  //目標為啟動時間
			curStepLoopNum = 0;
		}
	}
	
	void Update () {
		if(curDelayTime<=TimeMgr.time){
			if(curStepI<steps.Length){	//剛開始判斷不會為0成立
				Quaternion steerToRotation=Quaternion.Euler(steps[curStepI].rotationV3);
				if(steps[curStepI].rotationSpace==Space.Self){
					// In Self space the step's Euler rotation is applied on top of this object's
					// rotation. In World space it is used as is.
					steerToRotation = myTF.rotation * steerToRotation;	//以自身的世界旋轉軸為相對基準進行轉向
				}
				
				Vector3 steerToPosition=myTF.position;
				RaycastHit hit;
				// The base moves to the ground only when scene geometry lies within 5 units
				// straight below. Otherwise this object's own position is kept.
				if(steps[curStepI].isOnGround && Physics.Raycast(myTF.position,-Vector3.up,out hit,5.0f,Data.self.sceneLayerMask)){
					//若碰撞到即為地面
					steerToPosition = hit.point;	//射線碰撞到的平面位置
				}
				
				//增減最終位置
				if(steps[curStepI].addPositionV3!=Vector3.zero){
					if(steps[curStepI].addPositionSpace==Space.World){
						steerToPosition += steps[curStepI].addPositionV3;	//以世界軸距為基準增減
					}
					else{
						steerToPosition += myTF.TransformDirection(steps[curStepI].addPositionV3);	//以本身世界軸距為基準增減
					}
				}
				
				//生產 （使用基礎生產位置計算）
				for(int i=0; i<steps[curStepI].spawnNum; i++){
					Vector3 spawnPosition = steerToPosition;
					// Random offsets apply per world axis, and only on axes with a positive
					// radius. Each spawned object gets its own offset.
					if(steps[curStepI].spawnRadiusV3.x>0){
						spawnPosition.x += Random.Range(-steps[curStepI].spawnRadiusV3.x, steps[curStepI].spawnRadiusV3.x);
					}
					if(steps[curStepI].spawnRadiusV3.y>0){
						spawnPosition.y += Random.Range(-steps[curStepI].spawnRadiusV3.y, steps[curStepI].spawnRadiusV3.y);
					}
					if(steps[curStepI].spawnRadiusV3.z>0){
						spawnPosition.z += Random.Range(-steps[curStepI].spawnRadiusV3.z, steps[curStepI].spawnRadiusV3.z);
					}
					
					if(steps[curStepI].AddPointForward!=0){
						spawnPosition += myTF.forward * steps[curStepI].AddPointForward;
					}
					
					GameObject tempObj = Data.self.objectPool.SetSpawn(steps[curStepI].randomSpawnObjs[Random.Range(0, steps[curStepI].randomSpawnObjs.Length)], spawnPosition, steerToRotation);
					
					if(steps[curStepI].isChangeLocalScale){
						tempObj.transform.localScale *= steps[curStepI].changeLocalScaleMultiple;
					}
				}
				
				//步驟次數判斷
				if(curStepLoopNum<steps[curStepI].loopNum){
					curStepLoopNum++;
					curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
				}
				else{
					curStepLoopNum = 0;
					
					//進入下一步
					curStepI++;
					if(curStepI<steps.Length){
						curDelayTime = steps[curStepI].delayTime + TimeMgr.time;
					}
				}
			}
			else{
				// Any other autoDestroyMode leaves the object active and reaching this branch
				// every frame without spawning anything.
				if(autoDestroyMode==AutoDestroyMode.RecycleOrDestroy){
					Pool.SetRecycleOrDestroy(gameObject);
				}
				else if(autoDestroyMode==AutoDestroyMode.Hide){
					gameObject.SetActive(false);
				}
			}
		}
	}
}

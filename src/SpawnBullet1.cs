/*
 * Spawns pooled objects in waves from this transform and hides itself when every group is done.
 * Each Spawn entry fires SpawnNum objects per wave, WaveNum waves, WaveInterval apart. OnEnable
 * resets the counters so the pattern replays.
 */
using UnityEngine;

public class SpawnBullet1 : MonoBehaviour {	//循環形式
	private Transform ThisTF;
	
	public GameObject[] SpawnObjs = new GameObject[1];
	
	[System.Serializable]
	public class Spawn{
		public int WaveNum;	//本波次發送次數
		public float WaveInterval;	//本波次發送間隔
		public int SpawnNum;	//發送的物體數量
		
		public Vector3 AddRotateV3;	//生產點增加旋轉
		public float AddPointForward;	//生產世界審角度平移
		public Vector3 LocalScaleV3;	//生產物體scale縮放
	}
	public Spawn[] _Spawns;

	public float SpawnRadiusX=0;	//生產的每個實體周圍的隨機距離X
	public float SpawnRadiusY=0;	//生產的每個實體周圍的隨機距離Y
	public float SpawnRadiusZ=0;	//生產的每個實體周圍的隨機距離Z
	
	private float CurWaveInterval;
	
	private int CurSpawnI;
	private int CurSpawnWaveI;
	
	void Awake () {
		ThisTF = transform;
	}
	
	private void OnEnable(){
		CurWaveInterval = 0;
		
		CurSpawnI = 0;
		CurSpawnWaveI = 0;
	}
	
	private void Update(){
		CurWaveInterval -= TimeMgr.deltaTime;
		if(CurWaveInterval <= 0){
			if(CurSpawnI<_Spawns.Length){
				//發送次數
				for(int i=0; i<_Spawns[CurSpawnI].SpawnNum; i++){
					Vector3 spawnPos = ThisTF.position;
					
					//隨機加
					if(SpawnRadiusX>0){
						spawnPos.x += Random.Range(-SpawnRadiusX, SpawnRadiusX);
					}
					if(SpawnRadiusY>0){
						spawnPos.y += Random.Range(-SpawnRadiusY, SpawnRadiusY);
					}
					if(SpawnRadiusZ>0){
						spawnPos.z += Random.Range(-SpawnRadiusZ, SpawnRadiusZ);
					}
					
					//距離增加
					if(_Spawns[CurSpawnI].AddPointForward!=0){
						spawnPos += ThisTF.forward * _Spawns[CurSpawnI].AddPointForward;
					}
					
					// The rotation is this object's rotation with AddRotateV3 applied on top. The
					// prefab is picked at random from SpawnObjs.
					Transform effectTF = Data.self.objectPool.SetSpawn(SpawnObjs[Random.Range(0, SpawnObjs.Length)], spawnPos, ThisTF.rotation * Quaternion.Euler(_Spawns[CurSpawnI].AddRotateV3), null, true).transform;
					
					//比例
					if(_Spawns[CurSpawnI].LocalScaleV3!=Vector3.zero){
						effectTF.localScale = _Spawns[CurSpawnI].LocalScaleV3;
					}
				}
				
				//波次
				CurWaveInterval = _Spawns[CurSpawnI].WaveInterval;
				
				CurSpawnWaveI++;
				// Example: WaveNum 3 with WaveInterval 0.5 fires at 0, 0.5 and 1.0 s. The next
				// entry starts at 1.5 s, after the third wave's interval.
				if(CurSpawnWaveI==_Spawns[CurSpawnI].WaveNum){
					CurSpawnI++;
					CurSpawnWaveI = 0;
				}
			}
			else{
				gameObject.SetActive(false);
			}
		}
	}
}

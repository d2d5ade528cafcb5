/*
 * Spawns pooled objects in timed waves: each Spawn entry fires WaveNum waves of SpawnNum objects,
 * WaveInterval apart, and entries run in array order. Update counts down with TimeMgr.deltaTime,
 * emits one wave when the timer is due and advances the wave and entry counters. OnEnable resets
 * the counters, so a reused object starts again from the first entry, and once every entry is done
 * the object deactivates itself.
 */
using UnityEngine;

public class SpawnBullet2 : MonoBehaviour {

    Transform ThisTF;    
    public GameObject[] SpawnObjs = new GameObject[1];
    [System.Serializable()]
    public class Spawn
    {      
        public int WaveNum;
        public float WaveInterval ;
        public int SpawnNum;
        public Vector3 AddRotateV3;
        public float AddPointForward;
        public Vector3 LocalScaleV3;
    }
    public Spawn[] _Spawns;
    public float SpawnRadiusX;
    public float SpawnRadiusY;
    public float SpawnRadiusZ;
    float CurWaveInterval;
    int CurSpawnI;
    int CurSpawnWaveI;

    void Awake() {
        ThisTF = this.transform;
    }

    void OnEnable() {
        // A zero timer makes the first wave fire on the first Update after enabling.
        CurWaveInterval = 0;
        CurSpawnI = 0;
        CurSpawnWaveI = 0;
    }

	void Update () {
        CurWaveInterval -= TimeMgr.deltaTime;
        if (CurWaveInterval <= 0)
        {
            if (CurSpawnI < _Spawns.Length) {                

                for (int j = 0; j < _Spawns[CurSpawnI].SpawnNum; j++)
                {
                    Vector3 spawnPointV3 = ThisTF.position;
                    // Each axis gets its own random offset in [-radius, radius] only when that
                    // radius is positive; SpawnRadiusX 2 moves x by up to 2 either way.
                    if (SpawnRadiusX > 0)
                    {
                        spawnPointV3.x += Random.Range(-SpawnRadiusX, SpawnRadiusX);
                    }
                    if (SpawnRadiusY > 0)
                    {
                        spawnPointV3.y += Random.Range(-SpawnRadiusY, SpawnRadiusY);
                    }
                    if (SpawnRadiusZ > 0)
                    {
                        spawnPointV3.z += Random.Range(-SpawnRadiusZ, SpawnRadiusZ);
                    }

                    if (_Spawns[CurSpawnI].AddPointForward != 0)
                    {
                        spawnPointV3 += ThisTF.forward * _Spawns[CurSpawnI].AddPointForward;
                    }
                    
                    // Each object is a random pick from SpawnObjs, turned by this transform's
                    // rotation followed by the entry's AddRotateV3 Euler angles.
                    GameObject tempObj = Data.self.objectPool.SetSpawn(SpawnObjs[Random.Range(0, SpawnObjs.Length)], spawnPointV3, ThisTF.rotation*Quaternion.Euler(_Spawns[CurSpawnI].AddRotateV3), null, true);

                    // A zero LocalScaleV3 keeps the spawned object's own scale.
                    if (_Spawns[CurSpawnI].LocalScaleV3 != Vector3.zero) {
                        tempObj.transform.localScale = _Spawns[CurSpawnI].LocalScaleV3;
                    }
                    
                }
                
                CurWaveInterval = _Spawns[CurSpawnI].WaveInterval;
                CurSpawnWaveI++;
                if (CurSpawnWaveI == _Spawns[CurSpawnI].WaveNum)
                {
                    CurSpawnI++;
                    CurSpawnWaveI = 0;
                }
            }
            else {
                gameObject.SetActive(false);
            }
        }
            
	}
}

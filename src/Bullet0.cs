/*
 * Drives one projectile or hit zone: each time it is enabled it works out its damage from its
 * owner type and level, then each frame it moves forward, deals damage in one of three modes,
 * reacts to scene geometry and can expire after a set time. Once mode strikes everything in
 * attackRadius during init. Loop mode strikes on a cooldown. Collider mode sphere-casts ahead
 * every frame. Every hit uses the same damage value and force from GetForceV3, and unless
 * isPenetrateTarget is set it ends the bullet after spawning destroyEffectObj.
 */
using UnityEngine;
using KV.EditorTool;
using LitJson;

[RequireComponent(typeof(BoxCollider))]
public class Bullet0 : Bullet {
	#region 自動毀滅
	public bool isAutoDestroy = false;	//是否自動毀滅
	[VisibilityWithBool("isAutoDestroy", true)]
	public float autoDestroyDelayTime;	//自動毀滅延遲時間
	private float curAutoDestroyDelayTime;	//當前自動毀滅延遲時間
	#endregion
	
	#region Attack
	public bool isCameraShake;	//遊戲攝影機震動
	
	public AudioClip bornAC;	//出生音效
	public AudioClip hitBiontAC;	//碰撞生物
	public GameObject hitBiontEffectObj;	//擊中生物特效

	public bool isAttackOneHp;	//是否這是生命值1點傷害
	[VisibilityWithBool("isAttackOneHp", false)]
	public float weaponAttackMultiple=1;	//武器攻擊加成倍數
	[VisibilityWithBool("isAttackOneHp", false)]
	public int attackBase;	//此子彈基礎傷害
	[VisibilityWithBool("isAttackOneHp", false)]
	public int attackAddWithLevel;	//等級額外的傷害，用於(角色)
	private int attack;	//此子彈傷害最終值
	public float attackRadius;	//攻擊半徑
	public bool isPenetrateTarget;	//是否穿透目標
	
	public enum SceneAffectMode{
		Null,	//無影響
		Destroy,	//毀滅
		Stay	//停留
	}
	public SceneAffectMode sceneAffectMode;	//場景碰撞影響模式
	
	public enum AttackMode{
		Once,	//單次攻擊
		Loop,	//循環攻擊
		Collider	//碰撞攻擊
	}
	public AttackMode attackMode;	//攻擊模式
	[VisibilityWithEnum("attackMode", true, (int)AttackMode.Loop)]
	public float attackCd;	//攻擊間隔
	public float triggerDelayTime;	//觸發延遲時間
	[VisibilityWithEnum("attackMode", false, (int)AttackMode.Once)]
	public bool isAutoStopTrigger=false;	//自動停止觸發
	[VisibilityWithBoolAndEnum("isAutoStopTrigger", true, "attackMode", false, (int)AttackMode.Once)]
	public float autoStopTriggerTime;	//自動停止觸發時間
	private float curAttackCdTime;	//當前攻擊間隔時間
	private bool curIsPauseAttack;	//當前是否暫停攻擊
	#endregion
	
	public float speed;	//移動速度
	private float curSpeed;
	
	public float delayFireTime;	//延遲發送時間
	private float curDelayTime;	//當前延遲時間
	private bool isColliderScene;	//是否碰撞到場景
	
	public enum ForceType{
		RelativeWorld,	//與世界空間相對
		RelativeSelf,	//與自己相對
		RandomZ		//Z隨機
	}
	public ForceType forceType;
	public Vector3 forceV3;
	public GameObject destroyEffectObj;	//毀滅特效
	
	private bool isStarted;	//是否已經啟動了

	/// <summary>
	/// Editor callback when the component is added or reset: makes the box a trigger and ensures a
	/// Rigidbody with gravity off, so trigger events can fire without the bullet falling.
	/// </summary>
	private void Reset(){
		GetComponent<BoxCollider>().isTrigger=true;
		if(GetComponent<Rigidbody>()==null){
			gameObject.AddComponent<Rigidbody>();
		}
		
		GetComponent<Rigidbody>().useGravity=false;
	}
	
	void Awake(){
		thisTF = transform;	//填充子彈的Transform變量
		
		SetCheckTargetLayerMask();
	}
	
	/// <summary>
	/// Start runs once, after the first OnEnable, so isStarted stops init running twice on first
	/// spawn while still re-initialising the object every later time it is enabled.
	/// </summary>
	void OnEnable(){
		if(isStarted){
			SetInit();
		}
	}
	
	void Start () {
		isStarted=true;
		SetInit();	//包含此人初始化
	}
	
	void SetInit () {
		curDelayTime = delayFireTime + Time.time;
		
		if(bornAC!=null){
			Data.self.SetPlayEffectAC(bornAC);
		}
		
		#region 傷害
		//傷害值
		if(isAttackOneHp){
			attack = 1;
		}
		else{
		// Example for a player bullet: attackBase 10, attackAddWithLevel 2, level 5,
		// curWeaponAttack 7 and weaponAttackMultiple 1.5 give 10 + 10 + (int)10.5 = 30. If
		// selfType matches none of the three branches, attack keeps its previous value.
		if(selfType==SelfType.Player){
			attack = attackBase + attackAddWithLevel*(int)Data.self.savePlayers[Data.self.curPlayerI].level + (int)(Player.self.curWeaponAttack*weaponAttackMultiple);	//傷害值 + 玩家攻擊值 + 武器屬性值
		}
		else if(selfType==SelfType.Enemy){
			attack = attackBase+attackAddWithLevel*Data.self.curEnemyLevelI;	//傷害值 + 怪物等級傷害
		}
		else if(selfType==SelfType.Pet){
			attack = attackBase+attackAddWithLevel*(int)Data.self.savePetLevels[Data.self.curPetI];	//傷害值 + 寵物等級傷害
		}
		}
		#endregion
		
		// Once mode deals all its damage here, so attack must already be set above. CameraMove is
		// preferred over CameraMgr for the shake.
		if(attackMode==AttackMode.Once){
			SetAttack();
			
			if(CameraMove.self!=null){
				CameraMove.self.shakeScreen();
			}
            else if (CameraMgr.self != null)
            {
                CameraMgr.self.SetShake();
            }
		}
		
		#region 自動毀滅
		curAutoDestroyDelayTime = autoDestroyDelayTime + TimeMgr.time;
		#endregion
		
		#region 攻擊
		// Loop bullets start paused, so OnTriggerStay cannot hit before Update has run the
		// cooldown check. Only Loop mode reads this flag.
		if(attackMode==AttackMode.Loop){
			curIsPauseAttack=true;
		}
		else{
			curIsPauseAttack=false;
		}
		#endregion
		
		// A Stay scene hit zeroes curSpeed and the scene check latches isColliderScene, so both
		// are restored for the next use.
		curSpeed = speed;
		isColliderScene = false;
	}

		void SetAttack(){
		// Hits every collider on attackTargetLayer within attackRadius, and each one must carry a
		// Biont. Without penetration the object is deactivated with SetActive rather than passed
		// to Pool.
		Collider[] attackTargets = Physics.OverlapSphere(thisTF.position,attackRadius,attackTargetLayer);
		if(attackTargets.Length>0){
			for(int i=0;i<attackTargets.Length;i++){
				attackTargets[i].GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3());	//傷害值 + 玩家攻擊值 + 武器屬性值  受到傷害
				
				if(hitBiontAC!=null){
					Data.self.SetPlayEffectAC(hitBiontAC);
				}
				
				if(!isPenetrateTarget){
                	//特效在毀滅之前創建
                	if(destroyEffectObj!=null){
						Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                	}
					
					gameObject.SetActive(false);	//子彈自身消失
				}
			}
		}
	}
	
	void Update () {
		#region 等速移動
		// A speed of zero, including curSpeed zeroed by a Stay scene hit, skips movement.
		// Otherwise the bullet moves along its local forward axis, after the Time.time delay when
		// one is set.
		if(curSpeed!=0){
		if(delayFireTime!=0){
			if(curDelayTime <= Time.time){
				thisTF.Translate(Vector3.forward * curSpeed * TimeMgr.deltaTime);	//子彈移動
			}
		}
		else{
			thisTF.Translate(Vector3.forward * curSpeed * TimeMgr.deltaTime);	//子彈移動
		}
		}
		#endregion
		
		#region 攻擊方式
		// For player and pet Loop bullets, Update opens a short window. When the deadline passes
		// it sets a new deadline and unpauses, and every other frame it pauses, so OnTriggerStay
		// can only deal damage until the next Update.
		if(attackMode==AttackMode.Loop){
		if(selfType==SelfType.Player || selfType==SelfType.Pet){
			if(curAttackCdTime<=TimeMgr.time){
				if(Data.self.curChapterMode==ChapterMode.InfiniteFight && Data.self.isPlayer2Skill4Release){
					int bearClassLevel = (int)Data.self.savePlayers[Data.self.curPlayerI].level;
						
					// In InfiniteFight with the flag set, each 10 levels cut 0.1s from the
					// cooldown, up to 0.4s from level 40.
					if(bearClassLevel<10){
						curAttackCdTime = attackCd + TimeMgr.time;
					    curIsPauseAttack = false;
					}
					else if(bearClassLevel>=10 && bearClassLevel<=19){
						curAttackCdTime = attackCd-0.1f + TimeMgr.time;
					    curIsPauseAttack = false;
					}
					else if(bearClassLevel>=20 && bearClassLevel<=29){
						// Example: attackCd 1.0 at level 25 puts the next deadline 0.8 s ahead.
						curAttackCdTime = attackCd-0.2f + TimeMgr.time;
					    curIsPauseAttack = false;
					}
					else if(bearClassLevel>=30 && bearClassLevel<=39){
						curAttackCdTime = attackCd-0.3f + TimeMgr.time;
					    curIsPauseAttack = false;
					}
					else if(bearClassLevel>=40){
						curAttackCdTime = attackCd-0.4f + TimeMgr.time;
					    curIsPauseAttack = false;
					}
				}
				else{
					curAttackCdTime = attackCd + TimeMgr.time;
				    curIsPauseAttack = false;
				}
			}
			else{
				curIsPauseAttack = true;
			}
		}
		else if(selfType==SelfType.Enemy){
			// Enemy Loop bullets count down a remaining time instead of comparing against a
			// deadline, and they strike through the overlap sphere rather than triggers. With the
			// field still at 0, the first strike comes on the first Update.
			curAttackCdTime -= TimeMgr.deltaTime;
			if(curAttackCdTime<=0){
				curAttackCdTime = attackCd;
				
				SetAttack();
				
				if(CameraMove.self!=null){
					CameraMove.self.shakeScreen();
				}
				else if(CameraMgr.self!=null){
					CameraMgr.self.SetShake();
				}
			}
		}
		}
		else if(attackMode==AttackMode.Collider){
			SetColliderAttack();
		}
		#endregion
		
		// Looks ahead by one frame of travel for scene geometry. isColliderScene latches, so the
		// effect and shake happen once per activation. In Stay mode the bullet keeps moving here,
		// and only the trigger path sets curSpeed to zero.
		if(!isColliderScene){
			if(sceneAffectMode!=SceneAffectMode.Null
			   && Physics.Raycast(thisTF.position,thisTF.forward,speed*TimeMgr.deltaTime,Data.self.sceneLayerMask)){
				isColliderScene = true;
				
				if(sceneAffectMode==SceneAffectMode.Destroy){
                    //特效在毀滅之前創建
                	if(destroyEffectObj!=null){
						Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                	}
					
					gameObject.SetActive(false);
				}
				
				if(CameraMove.self!=null){
					CameraMove.self.shakeScreen();
				}
                else if (CameraMgr.self != null)
                {
                    CameraMgr.self.SetShake();
                }
			}
		}

		#region 自動毀滅
		if(isAutoDestroy){
			if(curAutoDestroyDelayTime<=TimeMgr.time){
				//特效在毀滅之前創建
				if(destroyEffectObj!=null){
					Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
				}
				
				Pool.SetRecycleOrDestroy(gameObject);
			}
		}
		#endregion
	}
	
	#region Collider
	/// <summary>
	/// Loop bullets deal damage through trigger-stay, and only while Update has them unpaused.
	/// Every other mode uses trigger-enter below, so a target is struck once per entry.
	/// </summary>
	private void OnTriggerStay(Collider other){
		if(attackMode!=AttackMode.Loop || curIsPauseAttack){
			return;
		}
		
		SetTriggerOperate(other.gameObject);
	}
	
	private void OnTriggerEnter(Collider other){
		if(attackMode==AttackMode.Loop){
			return;
		}
		
		SetTriggerOperate(other.gameObject);
	}
	
	/// <summary>
	/// Enemy-layer objects are damaged only by bullets not fired by enemies, and they get the hit
	/// effect at their own position. On the scene layer, Destroy recycles the bullet and Stay sets
	/// curSpeed to zero so Update stops moving it. Other layers are ignored.
	/// </summary>
	void SetTriggerOperate(GameObject other){
		if(other.layer==Data.self.enemyLayer && selfType!=SelfType.Enemy){
			other.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3());	//傷害值 + 玩家攻擊值 + 武器屬性值  受到傷害
			
			if(hitBiontAC!=null){
				Data.self.SetPlayEffectAC(hitBiontAC);
			}
			
			if(hitBiontEffectObj!=null){
				Data.self.objectPool.SetSpawn(hitBiontEffectObj, other.transform.position, Quaternion.identity);
			}
			
			if(!isPenetrateTarget){
                //特效在毀滅之前創建
                if(destroyEffectObj!=null){
					Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                }
				
				Pool.SetRecycleOrDestroy(gameObject);
			}
		}
		else if(other.layer==Data.self.sceneLayer){
			if(sceneAffectMode!=SceneAffectMode.Null){
			if(sceneAffectMode==SceneAffectMode.Destroy){
                //特效在毀滅之前創建
                if(destroyEffectObj!=null){
					Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                }
				
				Pool.SetRecycleOrDestroy(gameObject);
			}
			else if(sceneAffectMode==SceneAffectMode.Stay){
				curSpeed=0;
			}
			
			if(CameraMove.self!=null){
				CameraMove.self.shakeScreen();
			}
            else if (CameraMgr.self != null)
            {
                CameraMgr.self.SetShake();
            }
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Gives the knock-back vector sent with each hit. RelativeSelf rotates forceV3 into world
	/// space. RandomZ keeps x and y and picks z between -z and +z, so forceV3 (0, 2, 5) gives a z
	/// anywhere in -5..5. RelativeWorld returns forceV3 unchanged.
	/// </summary>
	Vector3 GetForceV3(){
		switch(forceType){
			case ForceType.RelativeSelf:
				return thisTF.TransformDirection(forceV3);
			case ForceType.RandomZ:
				return new Vector3(forceV3.x, forceV3.y, Random.Range(-forceV3.z, forceV3.z));
		default:
			return forceV3;
		}
	}
	
	#region GizmosDrawLine
	void OnDrawGizmos () {
		Gizmos.color = Color.clear;
		Gizmos.DrawSphere(transform.position,attackRadius);
	}
	#endregion
	
	#region 碰撞攻擊方式
	/// <summary>
	/// Sweeps a sphere of attackRadius forward by one frame of travel at the base speed and damages
	/// each Biont it hits. A non-penetrating bullet stops after the first hit. The shake here also
	/// needs isCameraShake and uses only CameraMove.
	/// </summary>
	void SetColliderAttack(){
		RaycastHit[] attackInfos = Physics.SphereCastAll(thisTF.position,attackRadius,thisTF.forward,speed*TimeMgr.deltaTime,attackTargetLayer);
		for(int i=0;i<attackInfos.Length;i++){
			attackInfos[i].transform.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3());	//受到傷害
				
			if(hitBiontAC!=null){
				Data.self.SetPlayEffectAC(hitBiontAC);
			}
			
			if(!isPenetrateTarget){
                //特效在毀滅之前創建
                if(destroyEffectObj!=null){
					Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                }
				
				gameObject.SetActive(false);	//子彈單次消失
				break;
			}
		}
		
		if(CameraMove.self!=null && isCameraShake){
			CameraMove.self.shakeScreen();
		}
	}
	#endregion
}

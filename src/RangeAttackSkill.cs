/*
 * Deals area damage around the parent Biont at a fixed interval. Awake picks the opposing layer,
 * OnEnable sets the damage from level, weapon and multiplier, and Update strikes every target in
 * range each time the cooldown deadline passes.
 */
using UnityEngine;

public class RangeAttackSkill : MonoBehaviour {
	public enum SelfType{	//施放者類型
		Player,
		Enemy
	}
	public SelfType selfType;
	
	private Biont parentBiont;

	private LayerMask attackTargetLayerMask;
	
	public AudioClip hitAC;	//碰撞生物
	
	public int attackBase;	//此子彈基礎傷害
	public int attackAddWithLevel;	//等級額外的傷害，用於(角色)
	private int attack;	//此子彈傷害最終值
	public float attackRadius;	//攻擊半徑
	public float attackCd;	//攻擊間隔
	private float curAttackCdTime;	//當前攻擊間隔時間

    public float weaponAttackMultiple = 1f;	//武器攻擊加成倍數
	
	void Awake () {
		parentBiont = GetComponentInParent<Biont>();

        if (selfType == SelfType.Player)
        {
            attackTargetLayerMask = Data.self.enemyLayerMask;
        }
        else if (selfType == SelfType.Enemy)
        {
            attackTargetLayerMask = Data.self.playerLayerMask;
        }
	}
	
	void OnEnable(){
		if(selfType==SelfType.Player){
			// Uses the save entry at Player.self.id. Example: base 20, 3 per level at level 4,
			// weapon 10 at multiple 1 give 20 + 12 + 10 = 42.
			attack = attackBase+attackAddWithLevel*(int)Data.self.savePlayers[Player.self.id].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);	//傷害值 + 主角等級傷害 + 武器屬性值
		}
		else if(selfType==SelfType.Enemy){
			attack = attackBase+attackAddWithLevel*Data.self.curEnemyLevelI;	//傷害值 + 怪物等級傷害
		}
	}
	
	void Update () {
		// The deadline starts at 0, so the first strike happens on the first Update. Sound and
		// shake play once for each target hit, not once per strike.
		if(curAttackCdTime<=TimeMgr.time){
			curAttackCdTime = attackCd + TimeMgr.time;
			Collider[] attackTargets = Physics.OverlapSphere(parentBiont.myTF.position,attackRadius,attackTargetLayerMask);
			foreach(Collider attackTargetCollider in attackTargets){
				// A zero force means this damage has no knock-back.
				attackTargetCollider.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), Vector3.zero);	//傷害值 + 玩家攻擊值 + 武器屬性值  受到傷害

				if(hitAC != null)
				{
					Data.self.SetPlayEffectAC(hitAC);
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
}

/*
 * Holds inspector settings for a player skill, such as animation loop range, cooldown, MP cost,
 * fire time and movement, plus effect transforms that can be kept on follow targets.
 */
using UnityEngine;

public class PlayerSkill : MonoBehaviour {
	protected Biont biont;
	
	#region RangeLoopAnim
	[System.Serializable]
	public class RangeLoopAnimClass{
		public bool isRangeLoop;
		[Range(0f,1f)]
		public float start;
		[Range(0f,1f)]
		public float end;
	}
	public RangeLoopAnimClass _rangeLoopAnim;
	#endregion
	
	[Range(0f,1f)]
	public float FireWithAnim;	//使用動畫時，與動畫播放到達此處進度差之後才發動
	
	public float SkillCd;	//技能冷卻時間
	
	public int CostMp;	//消耗
	public int CostMpUpWithLevel;	//消耗隨等級增加
	
	public float FireTime;	//放大技能
	protected float curFireTime;	//當前技能放出時間
	
	public float moveSpeed=0;	//移動速度
	public bool isAutoMove;	//是否自動移動
	
	[System.Serializable]
	public class ShowEffect{
		public Transform targetTF;	//要建立的目標
		public Transform followTF;	//跟隨目標
		public Vector3 localOffsetV3;	//在目標本地偏移
	}
	public ShowEffect[] showEffects;
	
	/// <summary>
	/// Puts each effect on its follow target, then shifts it by localOffsetV3 in its parent's
	/// space. Entries without followTF are left alone.
	/// </summary>
	public void SetEffectsFollow(){
		for(int i=0; i<showEffects.Length; i++){
			if(showEffects[i].followTF!=null){
				showEffects[i].targetTF.position = showEffects[i].followTF.position;
				showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
			}
		}
	}
}

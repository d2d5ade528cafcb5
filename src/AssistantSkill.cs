/*
 * Applies a one-shot support effect when enabled, then deactivates its own object, so each
 * activation applies the effect once.
 */
using UnityEngine;

public class AssistantSkill : PlayerSkill
{
	public SelfType selfType;
	public enum SelfType
	{
		Player,
		Enemy,
		Pet,
	}

	public SkillType skillType;
	public enum SkillType
	{
		RecoverHpWithMultiple, //加血默认拿Player值
	}
	public float baseNum;
	public float addNumWithLevel;

	float totalNum;

	void OnEnable()
	{
		if(selfType == SelfType.Pet)
		{
			// For a pet, baseNum 10, addNumWithLevel 2 and pet level 3 give a total of 16.
			totalNum = baseNum + addNumWithLevel * (int)Data.self.savePetLevels[Data.self.curPetI];
		}
		SetSkill(skillType, totalNum);
		gameObject.SetActive(false);
	}

	void SetSkill(SkillType type, float Num)
	{
		switch (type)
		{
			case SkillType.RecoverHpWithMultiple:

				if(selfType == SelfType.Pet)
				{
					Player.self.SetRecoverHp(totalNum);
				}
				break;
		}
	}
}

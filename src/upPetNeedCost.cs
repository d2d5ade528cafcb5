/*
 * Serializable settings for pet upgrade costs, filled in through the inspector; nothing here
 * computes a cost.
 */
using UnityEngine;
using System;

/// <summary>
/// 宠物培养花费
/// </summary>
[System.Serializable]
public class upPetNeedCost
{
    public int coinBase;
    public int coinAddWithLevel;
    public int petFoodBase;
    public int diamondBase;
    public float costCliff;
    public int maxLevel;//宠物骨骼最大等级，借助ui来进行配置
}

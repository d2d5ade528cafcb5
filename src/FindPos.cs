/*
 * Holds the character anchor points that RoleWeaAndWing reads.
 */
using UnityEngine;
/// <summary>
/// 挂载在person上，用于查找武器的坐标
/// </summary>
public class FindPos : MonoBehaviour
{
    public Transform[] WeaponPos;
    public Transform WingPos;
    public Transform BlackSkin;
}

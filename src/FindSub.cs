using UnityEngine;
/// <summary>
/// 挂载于翅膀上
/// </summary>
public class FindSub : MonoBehaviour
{
    public Transform[] subTFs;
    /// <summary>
    /// Stored in RoleWeaAndWing's black-skin slot 3 and toggled by ShowBlack.
    /// </summary>
    public Transform BlackSkin;
}

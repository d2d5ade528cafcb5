using UnityEngine;
/// <summary>
/// 挂载于武器上
/// </summary>
public class FindWeapon : MonoBehaviour
{
    /// <summary>
    /// Stored in RoleWeaAndWing's black-skin slots 1 and 2 with each weapon clone.
    /// </summary>
    public Transform WeaponBlack;
}

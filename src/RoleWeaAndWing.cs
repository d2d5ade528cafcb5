/*
 * Attaches weapon and wing prefabs from UiMgr to the FindPos anchors of the character for the
 * saved player RoleId, and toggles the "black" objects. BlackTF holds the body in slot 0, weapons
 * in slots 1–2 and the wing in slot 3.
 */
using UnityEngine;

public class RoleWeaAndWing : MonoBehaviour
{

    public int RoleId;


    //武器
    private Transform WingTF;

    private Transform[] WeaponTFs=new Transform[2];

    private Transform[] BlackTF = new Transform[4]; // [WeaponTFs,wing]
 
    private void CloneWeapon()
    {
        int id = (int)Data.self.savePlayers[RoleId].weaponI;
        // A level of 0 uses the last prefab in the role's weapon list instead of the saved weapon
        // index.
        id = Data.self.savePlayers[RoleId].level != 0 ? id : UiMgr.self.WeaponsPre[RoleId].Weapons.Length - 1;
       
        // Role 0 gets a weapon in both WeaponPos slots; any other role gets one.
        int loopI = RoleId != 0 ? 1 : 2;
        for(int i=0;i< loopI; i++)
        {
            if (WeaponTFs[i])
            {
                BlackTF[i + 1] = null;
                // Clearing BlackTF first keeps ShowBlack from toggling an object that is about to
                // be destroyed.
                GameObject.Destroy(WeaponTFs[i].gameObject);
            }
        }
        for(int i=0;i< loopI; i++)
        {
            WeaponTFs[i] = UnityEngine.Object.Instantiate(UiMgr.self.WeaponsPre[RoleId].Weapons[id]);
            WeaponTFs[i].SetParent(transform.GetComponent<FindPos>().WeaponPos[i], false);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject, WeaponTFs[i].gameObject);
            BlackTF[i+1] = WeaponTFs[i].GetComponent<FindWeapon>().WeaponBlack;
        }
    }

    private void CloneWing()
    {
        int roleId = RoleId;
        
        int wingIndexId = (int)Data.self.savePlayers[roleId].normalWingI;
       
        if (WingTF)
        {
            BlackTF[3] = null;
            GameObject.Destroy(WingTF.gameObject);
        }
        // -1 means no wing, so slot 3 stays null and ShowBlack skips it.
        if (wingIndexId != -1)
        {
            int id = UiMgr.self.GetWingPre(roleId, wingIndexId);
            WingTF = UnityEngine.Object.Instantiate(UiMgr.self.WingsPre[id]);
            WingTF.SetParent(transform.GetComponent<FindPos>().WingPos, false);
            WingTF.localScale = Vector3.one * 0.85f;
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject, WingTF.gameObject);
            BlackTF[3] = WingTF.GetComponent<FindSub>().BlackSkin;
        }
    }

    /// <summary>
    /// Cloning runs before the loop so that newly created pieces receive the IsShowBlack state too.
    /// Slot 0 is filled lazily on the first call.
    /// </summary>
    public void ShowBlack(bool IsShowBlack, bool IsCloneWeapon, bool IsCloneWing)
    {
        if (BlackTF[0] == null)
        {
            BlackTF[0] = transform.GetComponent<FindPos>().BlackSkin;
        }
        if (IsCloneWeapon)
        {
            CloneWeapon();
        }
        if (IsCloneWing)
        {
            CloneWing();
        }

        for(int i=0;i< BlackTF.Length; i++)
        {
            if(BlackTF[i]!=null)
                BlackTF[i].gameObject.SetActive(IsShowBlack);
        }

    }
}

/*
 * Drives the strengthen menu that sends the player to the role, wing, weapon or pet upgrade
 * screens. While enabled, it keeps its close handler on the shared UiMgr.self.PanelAction list and
 * hides the tutorial overlay. Each go method sets isFromStrong, logs the page jump, then opens its
 * target. For weapon and pet, if the win screen is still up, StartGoBackCapter first tears down
 * the level and loads the Clear scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 跳转强化界面脚本
/// </summary>
public class BeStrong : MonoBehaviour
{

    void OnEnable()
    {
        // OnDisable pops whatever entry is last, so this relies on panels being opened and closed
        // in stack order.
        UiMgr.self.PanelAction.Add(delegate() { closeStrongTF(); });

        if (UiMgr.self.teachPanel.isTeaching == true)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        // The count check matters because StartGoBackCapter empties the list before this object is
        // disabled.
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count-1);
        }
    }

    /// <summary>
    /// 跳转到人物升级
    /// </summary>
    public void goRoleUp()
    {
        UiMgr.self.isFromStrong = true;
        PageLog pl = new PageLog();
        pl.type = 1;
        pl.OriPage = "升级界面";
        pl.GoalPage = "人物升级界面";
        pl.remark = "";
        Logment.self.setPageGoto(pl);

        UiMgr.self.roleUpgrade.OpenPanel();
    }


    /// <summary>
    ///  跳转翅膀升级
    /// </summary>
    public void goWingUp()
    {
        UiMgr.self.isFromStrong = true;

         PageLog pl = new PageLog();
        pl.type = 1;
        pl.OriPage = "升级界面";
        pl.GoalPage = "翅膀界面";
        pl.remark = "";
        Logment.self.setPageGoto(pl);

        UiMgr.self.wingUpgrade.OpenPanel();
    }
    /// <summary>
    ///  跳转武器升级
    /// </summary>
    public void goWeaponUp()
    {
         PageLog pl = new PageLog();
        pl.type = 1;
        pl.OriPage = "升级界面";
        pl.GoalPage = "武器升级界面";
        pl.remark = "";
        Logment.self.setPageGoto(pl);

        UiMgr.self.isFromStrong = true;
        // With the win screen active, the pools and scene are torn down through the coroutine
        // first. Otherwise this panel just hides and the weapon panel opens directly.
        if (UiMgr.self.GameWinPanelTF.gameObject.activeSelf)
        {
            StartCoroutine(StartGoBackCapter(goType.WeaponUp));
        }
        else
        {
            this.gameObject.SetActive(false);
            UiMgr.self.WeaponUpPanelTF.showWeaponPanelNormal();
        }
    }

    /// <summary>
    ///  跳转到宠物升级
    /// </summary>
     public void goPetUp()
    {
        UiMgr.self.isFromStrong = true;

         PageLog pl = new PageLog();
        pl.type = 1;
        pl.OriPage = "升级界面";
        pl.GoalPage = "宠物界面";
        pl.remark = "";
        Logment.self.setPageGoto(pl);

        if (UiMgr.self.GameWinPanelTF.gameObject.activeSelf)
        {
            StartCoroutine(StartGoBackCapter(goType.petUp));
        }
        else
        {    
            this.gameObject.SetActive(false);
            UiMgr.self.PetPanelTF.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The panels are swapped only after the yield, so the target screen does not appear while the
    /// Clear scene is still loading.
    /// </summary>
    private IEnumerator StartGoBackCapter(goType gt)
    {

        //外部调用close功能
        UiMgr.self.PanelAction.Clear();

        //数据初始化
        Data.self.isGameOver = true;
        Data.self.objectPool.SetHideAll();
        Data.self.uiPool.SetHideAll();

        //切换场景
        UiMgr.self.loadPanel.gameObject.SetActive(true);
        yield return StartCoroutine(UiMgr.self.loadPanel.StartLoadScene("Clear"));

        this.gameObject.SetActive(false);
        UiMgr.self.GameWinPanelTF.gameObject.SetActive(false);
        switch (gt)
        {
            case goType.WeaponUp:
                // The current player index is read here so it can be handed to the weapon panel.
                int i = Data.self.curPlayerI;
                UiMgr.self.selectRolePanel.gameObject.SetActive(true);
                UiMgr.self.WeaponUpPanelTF.showWeaponPanelFromStrong(i);
                break;
            case goType.petUp:
                UiMgr.self.selectRolePanel.gameObject.SetActive(true);
                UiMgr.self.PetPanelTF.gameObject.SetActive(true);
                break;
            default:
                break;
        }

        Data.self.SetPlayBgAC(UiMgr.self.uiBgAudioClip);
    }

    public enum goType
    {
        WeaponUp,
        petUp,
    }

    /// <summary>
    /// This is the handler that OnEnable registers in PanelAction. It reverses OnEnable's hiding of
    /// the tutorial panel and reshows its hand hint while a tutorial runs.
    /// </summary>
    public void closeStrongTF()
    {
        this.gameObject.SetActive(false);

        if (UiMgr.self.teachPanel.isTeaching == true)
        {
            UiMgr.self.teachPanel.gameObject.SetActive(true);
            UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
        }
    }
}

/*
 * Mirrors coin, diamond, wing-feather and pet-food totals from Data.self into the top-bar labels
 * every frame. A label's text is rewritten only when the int value changes.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 顶部不变UI的控制脚本
/// </summary>
public class TopShow : MonoBehaviour
{

    public Text CoinText;
    public Text DiamondText;
    public Text FeatherText;
    public Text FoodText;

    /// <summary>
    /// The cache starts at 0, so a balance of 0 leaves the label's existing text untouched.
    /// </summary>
    int CoinShow;
    int DiamondShow;
    int FeatherShow;
    int FoodShow;

    void Awake()
    {
        refresh();
    }

    void Update()
    {
        refresh();
    }

    private void refresh()
    {
        if (CoinShow != (int)Data.self.saveCoin)
        {
            CoinShow = (int)Data.self.saveCoin;
            CoinText.text = CoinShow.ToString();
        }
            
        if (DiamondShow != (int)Data.self.saveDiamond)
        {
            DiamondShow = (int)Data.self.saveDiamond;
            DiamondText.text = DiamondShow.ToString();
        }
        // The feather and food labels are optional, so some top bars can omit them.
        if (FeatherText != null)
        {
            // Only the first entry of saveOrderWingDebs is shown as the feather count.
            if(FeatherShow != (int)Data.self.saveOrderWingDebs[0])
            {
                FeatherShow = (int)Data.self.saveOrderWingDebs[0];
                FeatherText.text = FeatherShow.ToString();
            }
            
        }
        if (FoodText != null)
        {
            if (FoodShow != (int)Data.self.savePetFood)
            {
                FoodShow = (int)Data.self.savePetFood;
                FoodText.text = FoodShow.ToString();
            }
        }
    }

    /// <summary>
    /// 商店
    /// </summary>
    public void goShop()
    {
        // Flags are set before ShowShop, so the shop sees that it was opened from the shop button
        // and not from the strengthen menu.
        UiMgr.self.isFromStrong = false;
        UiMgr.self.isFromShop = true;

        UiMgr.self.shopPanel.ShowShop();

        Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[0]);
    }
}

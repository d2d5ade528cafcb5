/*
 * Decides whether to pop the double gift box on a page, using a config string read from
 * UiMgr.self.DoubleGiftStr. The string is parsed once into a map keyed by page id. Each TryShow
 * call then passes through these checks in order: the purchase flag, the page's config, a show cap
 * and a percentage roll. Only when all pass does it open DoubleGiftBoxUI. The show counter is a
 * single field, so the cap from each page's showTime is compared against pops on all pages
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class DoubleGiftBoxManager
{
    private  static DoubleGiftBoxManager _instance;

    public static DoubleGiftBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DoubleGiftBoxManager();
            }
            return _instance;
        }
    }

    private Dictionary<GiftPushPageId, DoubleGiftBoxItem> configs = new Dictionary<GiftPushPageId, DoubleGiftBoxItem>();


    private int alreadyShowTimes = 0;
    public string giftTag = string.Empty;
    private DoubleGiftBoxManager()
    {
        
    }

    /// <summary>
    /// An empty map is treated as "not loaded yet", so a missing or empty string leaves nothing
    /// parsed and the next TryShow tries again.
    /// </summary>
    private void TryReadServerConfig()
    {
        if (configs != null && configs.Count > 0)
        {
            return;
        }

        string str = UiMgr.self.DoubleGiftStr;

        if (string.IsNullOrEmpty(str))
        {
            return;
        }

        // Expected format is records joined by commas, each record being
        // giftType_pageId_showRate_showTime. Each record needs at least four fields. A field that
        // fails to parse stays 0.
        string[] configSplit = str.Split(',');
        foreach (var record in configSplit)
        {
            string[] singleConfigSplit = record.Split('_');
            DoubleGiftBoxItem doubleGiftBoxItem = new DoubleGiftBoxItem();
            int.TryParse(singleConfigSplit[0], out doubleGiftBoxItem.giftType);
            int.TryParse(singleConfigSplit[1], out doubleGiftBoxItem.pageId);
            int.TryParse(singleConfigSplit[2], out doubleGiftBoxItem.showRate);
            int.TryParse(singleConfigSplit[3], out doubleGiftBoxItem.showTime);

            // A later record with the same page id replaces the earlier one.
            configs[(GiftPushPageId)doubleGiftBoxItem.pageId] = doubleGiftBoxItem;

        }
    }

    public void TryShow(GiftPushPageId pageId)
    {
        TryReadServerConfig();
        DoubleGiftBoxItem rs = null;
        if (Data.self.isGiftAlreadyBuy)
        {
            return;
        }

        if (configs.TryGetValue(pageId, out rs))
        {
            if (rs == null)
            {
                return;
            }

            if (rs.pageId != (int)pageId)
            {
                return;
            }

            if (alreadyShowTimes >= rs.showTime)
            {
                return;
            }

            // r is 0..99 and the box shows only when r < showRate. For example, showRate 30 passes
            // for 30 of the 100 values, 0 never passes and 100 or more always does.
            int r = UnityEngine.Random.Range(0, 100);
            if (r >= rs.showRate)
            {
                return;
            }

            // Type 1 opens the free page with isNextGift false, so after claiming, another free
            // page follows. Any other type passes true, so the paid page follows the free one.
            if (rs.giftType == 1)
            {
                DoubleGiftBoxUI.Show(pageId, false, true, false);
            }
            else
            {
                DoubleGiftBoxUI.Show(pageId, true, true, false);
            }

            // Counted only when the box was actually opened.
            alreadyShowTimes++;
        }


        
    }
}

/// <summary>
/// One parsed config record. The int fields are filled in place by TryParse through out arguments.
/// </summary>
class DoubleGiftBoxItem
{
    public int pageId;
    public int giftType;
    public int showRate;
    public int showTime;
}

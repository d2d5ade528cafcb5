/*
 * Picks at most one gift panel per call from AldeniaSDKCallback.self.showGifts. An entry qualifies
 * when its field two equals the top of UiMgr.self.UiPos, its gift is not bought, its type's pop
 * count is under field four and a roll against field three succeeds. popCounts holds the pops per
 * gift type for this component's lifetime. startIndex makes a later non-start call resume after
 * the last shown entry, so repeated calls walk down the list instead of re-offering the first
 * match.
 */
using UnityEngine;

public class GiftController : MonoBehaviour
{
    private int[] popCounts = new int[4];
    private int startIndex;
    void Awake()
    {
        for (int i = 0; i < popCounts.Length; i++)
        {
            popCounts[i] = 0;
        }
    }

    public void ShowGifts(bool isStart)
    {
        if(isStart)
        {
            startIndex = 0;
        }

        // When isStart is false and startIndex is already past the end, the loop does nothing.
        for(int i = startIndex; i < AldeniaSDKCallback.self.showGifts.Count; i++)
        {
            Debug.Log("UiPos:"+(int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count-1]);
            Debug.Log("two is:" + AldeniaSDKCallback.self.showGifts[i].two);
            //--CurrentPanelUI == UI_TYPE
            if((int)UiMgr.self.UiPos[UiMgr.self.UiPos.Count-1] == AldeniaSDKCallback.self.showGifts[i].two)
            {
                //--大礼包类型
                Data.otherGiftType giftType = GetGiftType(AldeniaSDKCallback.self.showGifts[i].one);
                Debug.Log("giftType is:" + giftType);
                if (giftType == Data.otherGiftType.NONE)
                {
                    continue;
                }
                Debug.Log("popCounts[(int)giftType] is:" + popCounts[(int)giftType]);
                Debug.Log("AldeniaSDKCallback.self.showGifts[i].four is:" + AldeniaSDKCallback.self.showGifts[i].four);
                //--判断张数是否显示过
                if (GetIsBuiedGift(giftType) || popCounts[(int)giftType] >= AldeniaSDKCallback.self.showGifts[i].four)
                {
                    continue;
                }
                //--概率
                int num = Random.Range(1,100);
                if (num > AldeniaSDKCallback.self.showGifts[i].three)
                {
                    continue;
                }
                //--显示大礼包
                popCounts[(int)giftType]++;
                ShowGift(giftType);
                startIndex = i+1;
                break;
            }
        }
        return;
    }

    /// <summary>
    /// Maps the entry's field one to a gift type: 0..3 map to the four gifts, and any other value
    /// gives NONE, which the caller skips.
    /// </summary>
    private Data.otherGiftType GetGiftType(int index)
    {
        Data.otherGiftType giftType = Data.otherGiftType.NONE;
        switch (index)
        {
            case 0:
                giftType = Data.otherGiftType.OneVipGift;
                break;
            case 1:
                giftType = Data.otherGiftType.PetPack;
                break;
            case 2:
                giftType = Data.otherGiftType.Player1PackGift;
                break;
            case 3:
                giftType = Data.otherGiftType.Player2PackGift;
                break;
            default:
                break;
        }
        return giftType;
    }

    /// <summary>
    /// Each case re-checks its own conditions and sets isShowedGiftServerControl only when a panel
    /// was opened.
    /// </summary>
    private void ShowGift(Data.otherGiftType giftType)
    {
        switch (giftType)
        {
            //--基础礼包
            case Data.otherGiftType.OneVipGift:
                if (Data.self.savePayNum <= 0 
                    && Data.self.savePassChapterI > -1
                    && UiMgr.self.isShowBannerVIP0)
                {
                    UiMgr.self.oneVipPanel.showOneVip(false);
                    UiMgr.self.isShowedGiftServerControl = true;
                }
                break;

            //--宠物宝箱
            case Data.otherGiftType.PetPack:
                Debug.Log("PetPack Pass chapter:" + Data.self.savePassChapterI);
                if (Data.self.savePassChapterI > -1)
                {
                    int petLV = 0;
                    // Sums all pet levels. The pet pack opens only when the sum is 0 or less,
                    // meaning no pet has a level.
                    for (int i = 0; i < Data.self.savePetLevels.Length; i++)
                    {
                        petLV += (int)Data.self.savePetLevels[i];
                    }
                    if (petLV <= 0)
                    {
                        Debug.Log("PetPack is showed!");
                        UiMgr.self.petPackPanel.ShowPetBag();
                        UiMgr.self.isShowedGiftServerControl = true;
                    }
                }
                break;

            //--五灵宝箱
            case Data.otherGiftType.Player1PackGift:
                Debug.Log("savePassChapterI is:" + Data.self.savePassChapterI);
                if (Data.self.savePassChapterI > -1
                    && Data.self.savePlayers[1].level < 1)
                {
                    Debug.Log("navaBag is already in!!");
                    UiMgr.self.player1PackPanel.gameObject.SetActive(true);
                    UiMgr.self.isShowedGiftServerControl = true;
                }
                break;

            //--无畏宝箱
            case Data.otherGiftType.Player2PackGift:
                if (Data.self.isHeroBagBuyed == false
                    && Data.self.savePassChapterI > -1
                    && Data.self.savePlayers[2].level < 1)
                {
                    UiMgr.self.player2PackPanel.gameObject.SetActive(true);
                    UiMgr.self.isShowedGiftServerControl = true;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// "Bought" here decides whether a gift is skipped. Player1PackGift is never treated as bought,
    /// while an unknown type is always treated as bought, so it is skipped.
    /// </summary>
    private bool GetIsBuiedGift(Data.otherGiftType giftType)
    {
        bool result = false;
        switch (giftType)
        {
            case Data.otherGiftType.OneVipGift:
                result = Data.self.isSaleBagBuyed;
                break;
            case Data.otherGiftType.PetPack:
                //--是否存在有等级的宠物
                int petLevels = 0;
                for(int i=0;i<Data.self.savePetLevels.Length;i++)
                {
                    Debug.Log("Data.self.savePetLevels is: " + Data.self.savePetLevels[i]);
                    // The pet pack counts as bought once any pet has a level above 0, matching the
                    // sum check in ShowGift.
                    if (Data.self.savePetLevels[i] > 0)
                    {
                        petLevels++;
                    }
                }
                if (petLevels > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                Debug.Log("PetPack result:   " + result);
                break;
            case Data.otherGiftType.Player1PackGift:
                result = false;
                break;
            case Data.otherGiftType.Player2PackGift:
                result = Data.self.isHeroBagBuyed;
                break;
            default:
                result = true;
                break;
        }
        return result;
    }
}

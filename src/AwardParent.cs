/*
 * Shows the result of an endless attack run each time the object is enabled. It copies the run's
 * wave count and gains from Data.self.curAttackEndless into texts and hides award rows that gained
 * nothing. It records a new best wave count and previews the next milestone award. It then moves
 * the gains into the saved totals, zeroes them on the run object and saves, so anything that reads
 * the gains has to do so before that transfer.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class AwardParent : MonoBehaviour
{

    public Text waveNumText;
    public GameObject highestSignObj;

    public GameObject coinAwardObj;
    public Text coinAwardNumText;

    public GameObject diamondAwardObj;
    public Text diamondAwardNumText;

    public GameObject featherAwardObj;
    public Text featherAwardNumText;

    public GameObject petFoodAwardObj;
    public Text petFoodAwardNumText;

    public Text targetWaveNumText;
    public Image targetAwardImage;
    public Sprite coinSprite;
    public Sprite diamondSprite;
    public Sprite featherSprite;
    public Sprite petFoodSprite;
    public Text targetAwardText;
    public GameObject TargetAwardParentObj;


    void OnEnable()
    {
        AttackEndless temp = Data.self.curAttackEndless;

        waveNumText.text = temp.curConvertWaveNum.ToString();

        coinAwardNumText.text = temp.curGainCoinNum.ToString();

        diamondAwardNumText.text = temp.curGainDiamondNum.ToString();

        featherAwardNumText.text = temp.curGainFeatherNum.ToString();

        petFoodAwardNumText.text = temp.curGainPetFoodNum.ToString();
        coinAwardObj.SetActive(temp.curGainCoinNum > 0);
        diamondAwardObj.SetActive(temp.curGainDiamondNum > 0);
        featherAwardObj.SetActive(temp.curGainFeatherNum > 0);
        petFoodAwardObj.SetActive(temp.curGainPetFoodNum > 0);

        // Waves still needed for the next award: with eachAwardDelayConvertWave 10 and
        // curConvertWaveWithAward 7, the text reads 3.
        targetWaveNumText.text = (temp.eachAwardDelayConvertWave - temp.curConvertWaveWithAward).ToString();

        // The best record is updated before the award check below, so a run that has just set the
        // record already counts against the milestone threshold.
        if (Data.self.saveAttackEndlessConvertWaveNum < temp.curConvertWaveNum)
        {
            Data.self.saveAttackEndlessConvertWaveNum = temp.curConvertWaveNum;
            Data.self.saveAttackEndlessPlayerI = Data.self.curPlayerI;
            highestSignObj.SetActive(true);
        }
        else
        {
            highestSignObj.SetActive(false);
        }
        if (temp.curAwardI < temp.awards.Length)
        {
            // Milestone curAwardI is reached at (curAwardI + 1) * eachAwardDelayConvertWave waves;
            // with a step of 10 and curAwardI 2 that is 30. While the saved best is below it, the
            // first-time award is previewed, otherwise the normal one.
            if (Data.self.saveAttackEndlessConvertWaveNum < (temp.curAwardI + 1) * temp.eachAwardDelayConvertWave)
            {
                SetTargetAwardUI(temp.awards[temp.curAwardI].firstAwardType, temp.awards[temp.curAwardI].firstAwardNum);
            }
            else
            {
                SetTargetAwardUI(temp.awards[temp.curAwardI].normalAwardType, temp.awards[temp.curAwardI].normalAwardNum);
            }
            TargetAwardParentObj.SetActive(true);
        }
        else
        {
            TargetAwardParentObj.SetActive(false);
        }
        Data.self.saveCoin += temp.curGainCoinNum;
        Data.self.saveDiamond += temp.curGainDiamondNum;
        // Feathers are added to the first slot of saveOrderWingDebs.
        Data.self.saveOrderWingDebs[0] += temp.curGainFeatherNum;
        Data.self.savePetFood += temp.curGainPetFoodNum;
        // Zeroing the run's gains after adding them keeps a later enable of this screen from
        // adding them a second time.
        temp.curGainCoinNum = 0;
        temp.curGainDiamondNum = 0;
        temp.curGainFeatherNum = 0;
        temp.curGainPetFoodNum = 0;
        Data.self.SetSaveData();
        
    }


    /// <summary>
    /// Picks the sprite for the award type; a type outside the four cases keeps the previous
    /// sprite, while the count is still written.
    /// </summary>
    void SetTargetAwardUI(AttackEndless.AwardType awardType, int num)
    {

        switch (awardType)
        {
            case AttackEndless.AwardType.Coin:
                targetAwardImage.sprite = coinSprite;
                break;
            case AttackEndless.AwardType.Diamond:
                targetAwardImage.sprite = diamondSprite;
                break;
            case AttackEndless.AwardType.Feather:
                targetAwardImage.sprite = featherSprite;
                break;
            case AttackEndless.AwardType.PetFood:
                targetAwardImage.sprite = petFoodSprite;
                break;
            default:
                break;
        }

        targetAwardText.text = num.ToString();
    }


    void Start()
    {

    }


}

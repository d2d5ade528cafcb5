/*
 * Plays the power-up result popup. showUp sets the mode and activates the panel; OnEnable then
 * splits the current role's fighting power into four digits, shows the large power display and
 * arms Update, which rolls the digit images in one at a time. If the new power crossed a
 * configured threshold that the previously recorded power had not, a two-digit player count is
 * rolled in the same way after the large power display fades out. The panel then closes itself
 * after a delay. OnDisable hides the effects, resets the stars and records every role's current
 * power as the baseline for the next comparison. In advance mode Update also lights the stars one
 * by one, each with a screen shake and a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class UpPanel : MonoBehaviour {

    /// <summary>
    /// One threshold entry: the first time power reaches it, playerNum is shown, rolled in as two
    /// decimal digits.
    /// </summary>
    [System.Serializable]
    public class Exceed
    {
        public int power;
        public int playerNum;
    }

    public RectTransform[] powerNumIma;
    public RectTransform[] exceedNumIma;
    public RectTransform[] lightSatrs;
    public RectTransform upIma;
    public RectTransform left;
    public RectTransform right;
    public RectTransform win;
    public Transform successEffect;
    public Transform exceedPanel;
    public Transform bigPower;
    public Image[] bigPowerIma;
    /// <summary>
    /// showRolePower checks these in order and stops at the first entry above the current power, so
    /// the entries are read as ascending by power.
    /// </summary>
    public Exceed[] exceedPlayerNum;
    int rolePower;
    float intervalShowTime;
	/// <summary>
	/// Seconds between successive power digits and between stars; it is also the length of each
	/// power digit tween.
	/// </summary>
	public float intervalTime = 0.2f;
    float fontIntervalShowTime;
    /// <summary>
    /// Thousands, hundreds, tens and units of the role's power, filled by showRolePower and read by
    /// index in showPlayerPowerNum.
    /// </summary>
    List<int> powerNumber = new List<int>();
    List<int> exceedNumber = new List<int>();
    bool isShowAdvance;
    bool showPlayerPower;
    bool showPlayerExceedNum;
    bool canShowExceed;
    int showStarNum;
    public AudioClip starBomb;
    /// <summary>
    /// Index shared by both digit sequences; it goes back to 0 when the power sequence hands over
    /// to the exceed sequence and again when that sequence ends.
    /// </summary>
    int showNum;

	void Start () {
        
	}

    void OnEnable()
    {
        // The coroutine waits 0.2 unscaled seconds before turning on the success effect and the
        // side images.
        StartCoroutine(ShowUp());
        // Both timers start now, so the first digit and the first star appear one intervalTime
        // after enabling.
        intervalShowTime = TimeMgr.unscaledTime;
        fontIntervalShowTime = TimeMgr.unscaledTime;
        showRolePower();
        showPlayerPower = true;
        showBigPower();
    }

    /// <summary>
    /// Sets the mode before activating, because activation runs OnEnable. When isAdvance is true,
    /// upIma is hidden and Update lights the stars.
    /// </summary>
    public void showUp(bool isAdvance = false)
    {
        isShowAdvance = isAdvance;
        if (!isShowAdvance)
        {
            upIma.gameObject.SetActive(true);
        }
        else
        {
            upIma.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    void showRolePower()
    {
        rolePower = UiMgr.self.playerStats[Data.self.curPlayerI].FightingPower;
        // Example: power 2345 gives 2, 3, 4, 5; power 875 gives 0, 8, 7, 5, and the leading 0 is
        // hidden when shown.
        int tempNum1 = rolePower / 1000;
        int tempNum2 = (rolePower % 1000) / 100;
        int tempNum3 = ((rolePower % 1000) % 100) / 10;
        int tempNum4 = ((rolePower % 1000) % 100) % 10;
        powerNumber.Clear();
        powerNumber.Add(tempNum1);
        powerNumber.Add(tempNum2);
        powerNumber.Add(tempNum3);  
        powerNumber.Add(tempNum4);

        // Each threshold the new power reaches sets exceedNum to its playerNum only if the stored
        // old power was below it, and otherwise back to 0, so the highest reached threshold
        // decides. Example: with thresholds 1000 and 2000, old 1500 and new 2200 give the second
        // entry's playerNum; old 2100 gives 0.
        int exceedNum = 0;
        for (int i = 0; i < exceedPlayerNum.Length; i++)
        {
            if (rolePower >= exceedPlayerNum[i].power)
            {
                if (UiMgr.self.playerOldPower[Data.self.curPlayerI] < exceedPlayerNum[i].power)
                {
                    exceedNum = exceedPlayerNum[i].playerNum;
                }
                else
                {
                    exceedNum = 0;
                }
            }
            else
            {
                break;
            }
        }
        if (exceedNum != 0)
        {
            canShowExceed = true;
            exceedNumber.Clear();
            // Splits the count into tens and units, e.g. 25 gives 2 and 5; a zero tens digit is
            // hidden when shown.
            int temp1 = exceedNum / 10;
            int temp2 = exceedNum % 10;
            exceedNumber.Add(temp1);
            exceedNumber.Add(temp2);
        }
        else
        {
            canShowExceed = false;
            exceedNumber.Clear();
        }
        
    }

    IEnumerator ShowUp()
    {

        float tempTime = TimeMgr.unscaledTime + 0.2f;
        while (TimeMgr.unscaledTime < tempTime)
        {
            yield return null;

        }
        successEffect.gameObject.SetActive(true);
        left.gameObject.SetActive(true);
        right.gameObject.SetActive(true);

    }

	/// <summary>
	/// Each flag drives one frame-polled sequence timed with TimeMgr.unscaledTime, and the tweens
	/// use DOTween's SetUpdate(true), which makes them ignore Time.timeScale.
	/// </summary>
	void Update () {
        if (showPlayerPower)
        {
            showPlayerPowerNum();
        }
        if (showPlayerExceedNum && canShowExceed)
        {
            showExceedPlayerNum();
        }
        if (isShowAdvance)
        {
            showFont();
        }
	}

    void showFont()
    {
        // Lights at most one star per intervalTime and stops once every entry of lightSatrs is on.
        if (showStarNum < lightSatrs.Length && TimeMgr.unscaledTime > fontIntervalShowTime + intervalTime)
        {
            lightSatrs[showStarNum].gameObject.SetActive(true);
            showStarNum++;
            fontIntervalShowTime = TimeMgr.unscaledTime;
            if (CameraMove.self)
            {
                CameraMove.self.shakeScreen();
            }
            Data.self.SetPlayEffectAC(starBomb);
        }
    }

    void showPlayerPowerNum()
    {
        if (showNum < powerNumIma.Length)
        {
            if (TimeMgr.unscaledTime > intervalShowTime + intervalTime)
            {
                RectTransform tempRect = powerNumIma[showNum];
                int tempNum = powerNumber[showNum];
                // Only the first digit is hidden when it is zero, so inner zeros, as in 2045,
                // still show.
                if (showNum == 0 && tempNum == 0)
                {
                    tempRect.gameObject.SetActive(false);
                }
                else
                {
                    tempRect.gameObject.SetActive(true);
                }
                // Each digit image rises to 270, then resets and settles at tempNum * 30, which
                // places a digit strip with 30 units per digit on its value; e.g. 4 ends at 120.
                tempRect.anchoredPosition3D = new Vector3(0, 0, 0);
                tempRect.DOAnchorPos3D(new Vector3(0, 270, 0), intervalTime).SetLoops(1, LoopType.Yoyo).SetUpdate(true)
                    .OnComplete(() => { 
                tempRect.anchoredPosition3D = new Vector3(0, 0, 0);
                tempRect.DOAnchorPos3D(new Vector3(0, tempNum * 30, 0), intervalTime).SetUpdate(true);
                });
                showNum++;
                intervalShowTime = TimeMgr.unscaledTime;
            }
        }
        else
        {
            // The power digits are done: hand over to the exceed sequence, or close after 1 second
            // if there is none.
            showNum = 0;
            showPlayerPower = false;
            if (canShowExceed)
            {
                // Moves the last digit time one second later, so the first exceed digit waits
                // about 1.3 seconds instead of 0.3.
                intervalShowTime++;
                showPlayerExceedNum = true;
            }
            else
            {
                StartCoroutine(ClosePanel(1f));
            }
        }
    }

    void showExceedPlayerNum()
    {
        if (showNum < exceedNumber.Count)
        {
            if (TimeMgr.unscaledTime > intervalShowTime + 0.3f)
            {
                // True only on the first exceed digit: the exceed panel appears while the large
                // power display and its digits fade out.
                if (bigPower.gameObject.activeSelf)
                {
                    exceedPanel.gameObject.SetActive(true);
                    hideBigpower();
                }
                RectTransform tempERect = exceedNumIma[showNum];
                int tempENum = exceedNumber[showNum];
                if (showNum == 0 && tempENum == 0)
                {
                    tempERect.gameObject.SetActive(false);
                }
                else
                {
                    tempERect.gameObject.SetActive(true);
                }
                tempERect.anchoredPosition3D = new Vector3(0, 0, 0);
                tempERect.DOAnchorPos3D(new Vector3(0, 270, 0), 0.3f).SetLoops(1, LoopType.Yoyo).SetUpdate(true)
                    .OnComplete(() =>
                    {
                        tempERect.anchoredPosition3D = new Vector3(0, 0, 0);
                        tempERect.DOAnchorPos3D(new Vector3(0, tempENum * 30, 0), 0.3f).SetUpdate(true);
                    });
                showNum++;
                intervalShowTime = TimeMgr.unscaledTime;
            }
        }
        else
        {
            showNum = 0;
            showPlayerExceedNum = false;
            // The exceed digits are done; the panel closes after 2 seconds.
            StartCoroutine(ClosePanel(2));
        }
    }

    IEnumerator ClosePanel(float t)
    {
        // Deactivating the panel runs OnDisable, which resets the state for the next showUp.
        float tempTime1 = TimeMgr.unscaledTime + t;
        while (TimeMgr.unscaledTime < tempTime1)
        {
            yield return null;
        }
        gameObject.SetActive(false);
    }

    void showBigPower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            // Restores full alpha, because hideBigpower fades these images and the power digit
            // children to zero alpha.
            bigPowerIma[i].color = new Color(255, 255, 255, 1);
        }
        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().color = new Color(255, 255, 255, 1);
            }
        }
        bigPower.gameObject.SetActive(true);
    }

    void hideBigpower()
    {
        for (int i = 0; i < bigPowerIma.Length; i++)
        {
            // The completion of each image's 0.2-second fade deactivates bigPower.
            bigPowerIma[i].DOColor(new Color(255, 255, 255, 0), 0.2f).SetUpdate(true).OnComplete(()=>
            {
                bigPower.gameObject.SetActive(false);
            });
        }
        for (int i = 0; i < powerNumIma.Length; i++)
        {
            for (int j = 0; j < powerNumIma[i].childCount; j++)
            {
                powerNumIma[i].GetChild(j).GetComponent<Image>().DOColor(new Color(255, 255, 255, 0), 0.2f).SetUpdate(true);
            }
        }
    }

    void OnDisable()
    {
        successEffect.gameObject.SetActive(false);
        left.gameObject.SetActive(false);
        right.gameObject.SetActive(false);
        // Stores every role's current power as its old power, so the next showing counts only
        // thresholds crossed after this one.
        for (int i = 0; i < UiMgr.self.playerStats.Length; i++)
        {
            UiMgr.self.playerOldPower[i] = UiMgr.self.playerStats[i].FightingPower;
        }
        for (int i = 0; i < lightSatrs.Length; i++)
        {
            lightSatrs[i].gameObject.SetActive(false);
        }
        // Star progress restarts, so the next advance display begins from the first star.
        showStarNum = 0;
        isShowAdvance = false;
        exceedPanel.gameObject.SetActive(false);
    }

}

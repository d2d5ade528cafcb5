/*
 * Shows a confirmation popup and runs the caller's confirm or cancel callback when a button closes
 * it. setProperty sets it up for a purchase and setDownloadByCarrierDataNetwork for a plain
 * prompt. While enabled it puts OnBack on the shared UiMgr.PanelAction list, and on disable it
 * removes the last entry, so it expects its own entry to still be last.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;


public class SecondSure : MonoBehaviour
{
    
    public UnityEngine.UI.Image Gold;
    public UnityEngine.UI.Image Diamond;
    public UnityEngine.UI.Text ConstText;
    public UnityEngine.UI.Text GainText;
    public UnityEngine.UI.Text payNum;
    public UnityEngine.UI.Text SureText;
    [System.NonSerialized]
    public Action actionSure;
    [System.NonSerialized]
    public Action actioNo;

    /// <summary>
    /// Set in Awake; callers reach the single popup through this.
    /// </summary>
    public static SecondSure self;

    void Awake()
    {
        self = this;
    }

    // Update is called once per frame
    void Update()
    {
    }
    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(() => {
            OnBack();
        });
    }

    /// <summary>
    /// num[0] is the amount shown after the buy label and num[1] the price, so num needs at least
    /// two entries. sst picks which currency icon shows, and Shield shows neither. Both callbacks
    /// are replaced on every call.
    /// </summary>
    public void setProperty(secondSureType sst,int[] num,Action act,Action actno = null)
	{
        switch(sst)
        {
            case secondSureType.Gold:
                Gold.gameObject.SetActive(true);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "金币不足，是否确认花费 ";
                GainText.text = "购买 " + num[0];
                payNum.text = "" + num[1];
                break;
            case secondSureType.Diamond:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(true);
                ConstText.text = "钻石不足，是否确认花费 ";
                payNum.text = "" + num[1];
                GainText.text = "购买 " + num[0];
                break;
            case secondSureType.Shield:
                Gold.gameObject.SetActive(false);
                Diamond.gameObject.SetActive(false);
                ConstText.text = "是否花费 ";
                payNum.text = "" + num[1];
                GainText.text = "购买 " + num[0] + "个护盾？";

                break;
        }
        SureText.text = "购买";
		actionSure = act;
		actioNo = actno;
	}
	//判断当前网络是否是运营商数据网络，是的话弹出提示框//for流量
	public void setDownloadByCarrierDataNetwork(string s, Action act, Action actno = null) {
		ConstText.text = s;
		SureText.text = "确定";
		actionSure = act;
		actioNo = actno;
	}

	/// <summary>
	/// act must be non-null. The popup hides before the callback runs, so OnDisable has already
	/// removed the PanelAction entry.
	/// </summary>
	public void OnSure()
	{
		gameObject.SetActive (false);
		actionSure();
	}
	public void OnBack()
	{
		gameObject.SetActive (false);
		if (actioNo != null)
			actioNo();
	}

	void OnDisable()
	{ 
		if(UiMgr.self.PanelAction.Count >= 1)
			UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
	}
}

/*
 * A reusable two-button confirm dialog. Every show method activates it, sets its texts and stores
 * callbacks. Each button handler hides the dialog and then runs its callback: OnSure runs
 * actionSure, diamondBuyBtn runs diamondBuyAction, and OnBack runs actioNo. OnBack is also the
 * callback pushed onto UiMgr.self.PanelAction while the dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class TipMessage : MonoBehaviour
{
    public Text messageText;
    [System.NonSerialized]
    public System.Action actionSure;
    [System.NonSerialized]
    public System.Action actioNo;
    public Button sureBtn;
    public Button buyByDiamondBtn;
    public Text buyByDiamondText;
    public Text SureBtnText;

    /// <summary>
    /// Set only by the three methods that show buyByDiamondBtn. showTips hides that button and
    /// leaves this field as it was.
    /// </summary>
    System.Action diamondBuyAction;

    void Start()
    {
    }
    void Awake()
    {

    }

    void Update()
    {

    }
    void OnEnable()
    {
        UiMgr.self.PanelAction.Add(() =>
        {
            OnBack();
        });
    }
    void OnDisable()
    {
        if (UiMgr.self.PanelAction.Count >= 1)
        {
            UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
        }
    }
    //展示提示
    public void showTips(string s, System.Action act, System.Action actno = null)
    {
        // Activation comes first so that OnEnable pushes the back callback. If the dialog is
        // already open, calling a show method again pushes nothing new.
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(false);
        SureBtnText.text = "购买";
        messageText.text = s;
        actionSure = act;
        actioNo = actno;
    }

    //展示钻石购买提示
    public void showDiamondBuy(bool isBuy, int costNum, string s, System.Action sureAct, System.Action diamondAct, System.Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        // When isBuy is true the buttons read buy and continue. Otherwise the diamond button label
        // includes costNum, so a costNum of 50 shows 50 in it.
        if (isBuy)
        {
            buyByDiamondText.text = "购买";
            SureBtnText.text = "继续游戏";
        }
        else
        {
            buyByDiamondText.text = "钻石升级(" + costNum + "钻)";
            SureBtnText.text = "是";
        }
        messageText.text = s;
        actionSure = sureAct;
        diamondBuyAction = diamondAct;


        actioNo = actno;
    }

    public void enterGiftPanelBuy(string s, System.Action sureAct, System.Action cancelAct = null, System.Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "确定";
        SureBtnText.text = "取消";
        messageText.text = s;
        // The confirm callback goes to buyByDiamondBtn, which carries the confirm label here, and
        // cancelAct goes to the sure button, which carries the cancel label.
        actionSure = cancelAct;
        diamondBuyAction = sureAct;
        actioNo = actno;
    }


    //下载游戏剩余数据
    public void showDownLoadTips(string s, System.Action sureAct, System.Action cancelAct = null, System.Action actno = null)
    {
        gameObject.SetActive(true);
        buyByDiamondBtn.gameObject.SetActive(true);
        buyByDiamondText.text = "确定";
        SureBtnText.text = "取消";
        messageText.text = s;

        actionSure = cancelAct;
        diamondBuyAction = sureAct;


        actioNo = actno;
    }

    public void diamondBuyBtn()
    {
        // The dialog hides before the callback runs, so its OnDisable pop happens first and the
        // callback can reopen it with new content.
        gameObject.SetActive(false);
        if (diamondBuyAction != null)
        {
            diamondBuyAction();
        }
    }

    public void OnSure()
    {
        gameObject.SetActive(false);
        if (actionSure != null)
        {
            actionSure();
        }
    }
    //点击取消
    public void OnBack()
    {

        gameObject.SetActive(false);
        if (actioNo != null)
        {
            actioNo();
        }
    }
}

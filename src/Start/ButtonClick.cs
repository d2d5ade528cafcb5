/*
 * Start-screen menu: Awake wires every button and applies the saved music setting, and Start on
 * Android shows More Games as Payment reports and requests the public message. Setting fans the
 * children of buttonFather downward and rotates the gear image, toggling back on the next press;
 * OnDisable always collapses it. The music button switches all three audio volumes between full
 * and mute and saves the choice.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Start
{
    public class ButtonClick : MonoBehaviour
    {
        public RectTransform buttonFather;
        public RectTransform setIma;

        //设置静音开关
        public Image BgAudioToOn;
        public Image BgAudioToOff;

        public Button MoreGamebtn;
        public Button Musicbtn;
        public Button Aboutbtn;
        public Button Helpbtn;
        public Button Cdkeybtn;
        public Button PublicMessagebtn;
        public Button Settingbtn;
        public float intervalCreatTime = 0.2f;
        /// <summary>
        /// Whether the menu is expanded; Setting flips it and OnDisable resets it.
        /// </summary>
        private bool ishow  = false;
        // Use this for initialization
        void Start()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Payment.self.GetIsMoreGame())
                {
                    MoreGamebtn.gameObject.SetActive(true);
                }
                else
                {
                    MoreGamebtn.gameObject.SetActive(false);
                }
                getPublicMessage();
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        void Awake()
        {
            MoreGamebtn.onClick.AddListener(SetMoreGame);
            Musicbtn.onClick.AddListener(SetBgAudio);
            Aboutbtn.onClick.AddListener(showAbout);
            Helpbtn.onClick.AddListener(showHelpPanel);
            Cdkeybtn.onClick.AddListener(showCdKeyPanel);
            PublicMessagebtn.onClick.AddListener(getPublicMessage);
            Settingbtn.onClick.AddListener(Setting);
            // Applying saveIsMusic in Awake sets volumes and icons before the first frame.
            refreshAudio(Data.self.saveIsMusic);
        }

        void SetMoreGame()
        {
            Payment.self.SetMoreGame();

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
        }

        void showAbout()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            UiMgr.self.startPanel.AboutPanel.gameObject.SetActive(true);
        }

        void showHelpPanel()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            UiMgr.self.startPanel.HelpPanel.gameObject.SetActive(true);
        }

        void showCdKeyPanel()
        {
            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);
            UiMgr.self.startPanel.CdKeyPanel.gameObject.SetActive(true);
        }

        void getPublicMessage()
        {
            // The last argument is built from the current player (8 when curPlayerI is not 0,
            // otherwise 7), that player's level and saveShieldNum; player 1 at level 5 with 2
            // shields gives "8_1_5,3_2_0".
            AldeniaSDKMgr.self.setActivityUI(0, (int)Data.self.saveDayPayRmbNum, (int)Data.self.saveAllPayRmbNum, (int)Data.self.savePassChapterI + 1, (Data.self.curPlayerI != 0 ? 8 : 7) + "_1_" + Data.self.savePlayers[Data.self.curPlayerI].level + ",3_" + Data.self.saveShieldNum + "_0");
            AldeniaSDKMgr.self.getAcyivityUI();
            // With no Java class available the start panel shows its no-message state instead.
            if (AldeniaSDKMgr.self.MJavaClass == null)
            {
                StartPanel.Instance.ShowNoPubMsg();
            }

            
        }

        void Setting()
        {
            // Expanding rotates setIma to -90 degrees and collapsing back to 0, both over
            // intervalCreatTime.
            if (!ishow)
            {
                buttonMove(true);
                ishow = true;
                setIma.DORotate(new Vector3(0, 0, -90), intervalCreatTime);
            }
            else
            {
                setIma.DORotate(new Vector3(0, 0, 0), intervalCreatTime);
                buttonMove(false);
                ishow = false;
            }

            Data.self.SetPlayEffectAC(UiMgr.self.uiBtnAudioClip[1]);

        }

        void buttonMove(bool isMove)
        {
            for (int i = 0; i < buttonFather.childCount; i++)
            {
                if (isMove)
                {
                    // Child i moves to y = -(i + 1) * 75, so children 0, 1, 2 land at -75, -150,
                    // -225; collapsing returns all to the origin.
                    float iHigh = -(i + 1) * 75;
                    buttonFather.GetChild(i).GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(0, iHigh, 0), intervalCreatTime, false);
                }
                else
                {
                    buttonFather.GetChild(i).GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(0, 0, 0), intervalCreatTime, false);
                }
            }
        }

        /// <summary>
        /// Only sets volumes and icons; SetBgAudio persists the choice.
        /// </summary>
        public void refreshAudio(bool open)
        {
            if (open)
            {
                Data.self.SetBgAudioVolume(1f);
                Data.self.SetEffectAudioVolume(1f);
                Data.self.SetSpeakAudioVolume(1f);
                BgAudioToOn.gameObject.SetActive(true);
                BgAudioToOff.gameObject.SetActive(false);
            }
            else
            {
                Data.self.SetBgAudioVolume(0f);
                Data.self.SetEffectAudioVolume(0f);
                Data.self.SetSpeakAudioVolume(0f);
                BgAudioToOn.gameObject.SetActive(false);
                BgAudioToOff.gameObject.SetActive(true);
            }
        }

        void SetBgAudio()
        {
            // Decides from the live background volume rather than saveIsMusic, so any nonzero
            // volume counts as on.
            if (Data.self.bgAS.volume == 0)
            {
                refreshAudio(true);
                Data.self.saveIsMusic = true;
            }
            else
            {
                refreshAudio(false);
                Data.self.saveIsMusic = false;
            }
            Data.self.SetSaveData();
        }

        void OnDisable()
        {
            buttonMove(false);
            ishow = false;
            setIma.DORotate(new Vector3(0, 0, 0), intervalCreatTime);
        }
    }
}

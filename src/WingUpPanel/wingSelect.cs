/*
 * Shows the wing buttons and records which wing the current role uses. Each child button of
 * selBtnRTF stands for the wing with its child index. A click toggles that wing through ShowAll,
 * which saves normalWingI at once and raises SelectWing or SelectNone. ShowWing runs from Start on
 * the first showing and from OnEnable on later ones, and sets a default that overwrites the saved
 * choice. Before the first chapter is passed the default is no wing; after that it is whatever
 * choiceSelectWing picks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace WingUpPanel
{
    public class wingSelect : MonoBehaviour
    {
        public RectTransform selBtnRTF;
        public RectTransform selectIma;
        public Image[] alreadHave;

        private Button[] selectBtn;
        private bool IsDoEnable;
        private int selectRoleNum;
        private int WingNum;
        private int WingStageLevel;

        public GameObject wing0Obj;  //购买翅膀不可见
        public event EventHandler SelectNone;
        public event EventHandler SelectWing;
        /// <summary>
        /// wingI is copied on each pass so every lambda keeps its own index instead of sharing the
        /// loop variable.
        /// </summary>
        void Awake()
        {
            IsDoEnable = false;
            selectBtn = new Button[selBtnRTF.childCount];

            for (int i = 0; i < selBtnRTF.childCount; i++)
            {
                Transform child = selBtnRTF.GetChild(i);
                int wingI = i;
                selectBtn[i] = child.GetComponent<Button>();
                child.GetComponent<Button>().onClick.AddListener(() => ShowAll(wingI, true));
            }
        }

        /// <summary>
        /// Start runs after the first OnEnable, which has already set selectRoleNum for ShowAll;
        /// setting IsDoEnable afterwards lets later OnEnable calls redo ShowWing themselves.
        /// </summary>
        void Start()
        {
            if (Data.self.channelType == ChannelType.UUC)
            {
                 wing0Obj.SetActive(false);
            }
            ShowWing();
            IsDoEnable = true;
        }

        void OnEnable()
        {
            selectRoleNum = Data.self.curPlayerI;
            WingNum = Data.self.savePlayers[selectRoleNum].normalWingI;

            showAlreadHaveIma();

            if (IsDoEnable)
            {
                ShowWing();
            }
        }
        //显示选中otherWing

        void ShowWing()
        {
            if (Data.self.savePassChapterI < 1)
            {
                ShowAll(-1, false);//通第一关前，翅膀没解锁
            }
            else
            {
                choiceSelectWing();
            }
        }

        private void choiceSelectWing()
        {
            AldeniaSDKMgr.self.showActivityPanel(2);
            int aWingI = -1;
            if (Data.self.channelType == ChannelType.XiaoMi)
            {
                // Scans from the highest index down and takes the first wing with a stage or level
                // above 0; if there is none, aWingI stays -1 and ShowAll clears the choice.
                for (int i = Data.self.saveNormalWings.Length - 1; i >= 0; i--)
                {
                    if (Data.self.saveNormalWings[i].stageI > 0 || Data.self.saveNormalWings[i].stageLevel > 0)
                    {
                        aWingI = i;
                        break;
                    }
                }
            }
            else
            {
                // Range(1, 5) yields 1 to 4, so wing 0 is never picked here.
                aWingI = UnityEngine.Random.Range(1, 5);
            }

            ShowAll(aWingI, false);
        }

        public void showAlreadHaveIma()
        {
            // alreadHave needs at least as many images as saveNormalWings has entries, matched
            // index for index.
            for (int i = 0; i < Data.self.saveNormalWings.Length; i++)
            {
                if (Data.self.saveNormalWings[i].stageLevel > 0)
                {
                    alreadHave[i].gameObject.SetActive(true);
                }
                else
                {
                    alreadHave[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A negative num, or a click (isClick true) on the wing already chosen, clears the choice to -1;
        /// otherwise num becomes the choice and is saved at once.
        /// </summary>
        public void ShowAll(int num, bool isClick = false)
        {
            if (num < 0 || (Data.self.savePlayers[selectRoleNum].normalWingI == num && isClick != false  ))
            {
                selectIma.gameObject.SetActive(false);//选中其他翅膀面板，
                if (SelectNone != null)
                {
                    SelectNone(null, EventArgs.Empty);
                }
                Data.self.savePlayers[selectRoleNum].normalWingI = -1;
                Data.self.SetSaveData();
            }
            else
            {
                Data.self.savePlayers[selectRoleNum].normalWingI = num;
                Data.self.SetSaveData();
                selectIma.gameObject.SetActive(true);//选中其他翅膀面板
                // num must be a valid index into selectBtn, which holds one button per child of
                // selBtnRTF.
                selectIma.anchoredPosition3D = selectBtn[num].GetComponent<RectTransform>().anchoredPosition3D;
                if (SelectWing != null)
                {
                    SelectWing(null, EventArgs.Empty);
                }
				
				// Only a real click advances the tutorial step, not a default set by ShowWing.
				if(isClick){
					UiMgr.self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
				}
            }
        }
    }
}

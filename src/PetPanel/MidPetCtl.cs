/*
 * Shows one pet at a time from a horizontal strip and lets the player step left or right through
 * it, wrapping at both ends. Only the selected model and name are active, and the strip is tweened
 * so that selected index n sits at x = showMove * n. Each display plays the pet's clip and raises
 * AvatarShow, which SkillAndProperty and SummonOrUpgrade subscribe to in order to refresh their
 * stats and buttons. Update copies the selection into UiMgr.self.petSelect every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

namespace PetPanel
{
/// <summary>
/// 中部宠物选择面板
/// </summary>
  public class MidPetCtl : MonoBehaviour
  {
    /// <summary>
    /// 宠物横向排列的地方
    /// </summary>
    public RectTransform petFather;
    /// <summary>
    /// 所有宠物模型的父亲（用于关闭对象)
    /// </summary>
    public Transform[] petAvatar;
    /// <summary>
    /// 所有宠物名称文字
    /// </summary>
    public Image[] petName;
    /// <summary>
    /// 每次点击向右或左移动多少量
    /// </summary>
    public float showMove;
    /// <summary>
    /// 移动所用的时间
    /// </summary>
    public float moveTm;
    /// <summary>
    /// 当前角色下标
    /// </summary>
    private int curPlayerI;
    /// <summary>
    /// 临时宠物下标
    /// </summary>
    public int tempSelectNum;
    /// <summary>
    /// 宠物当前等级
    /// </summary>
    private int petLevel;
    /// <summary>
    /// 初始化完成后才在启用时刷新显示
    /// </summary>
    private bool IsDoEnable;
    /// <summary>
    /// 将要显示对应的宠物
    /// </summary>
    public event EventHandler AvatarShow;
    void Awake()
    {
      // Unity calls OnEnable before Start, so the first enable only reads the saved pet and Start
      // does the first display; later enables display directly.
      IsDoEnable = false;
    }

    void Start()
    {
      showAvatar(tempSelectNum);
      IsDoEnable = true;
    }

    private void OnEnable()
    {
      // A negative saved index falls back to the first pet.
      tempSelectNum = (int)Data.self.savePetI >= 0 ? (int)Data.self.savePetI : 0;
      if(IsDoEnable)
      {
        showAvatar(tempSelectNum);
      }
    }
    void Update()
    {
      UiMgr.self.petSelect = tempSelectNum;
    }
    /// <summary>
    /// 宠物往右移动
    /// </summary>
    public void selectRight()
    {
      petAvatar[tempSelectNum].gameObject.SetActive(false);
      petName[tempSelectNum].gameObject.SetActive(false);
      tempSelectNum++;
      if (tempSelectNum > petAvatar.Length - 1)
      {
        tempSelectNum = 0;
        // Wrapping past the last pet jumps the strip one step before slot 0, so the tween in
        // showAvatar still moves the same way; with showMove 300 it jumps to -300 and tweens to 0.
        petFather.localPosition = new Vector3(-showMove, 0f, 0f);
      }
      showAvatar(tempSelectNum);
    }
    /// <summary>
    /// 宠物往左移动
    /// </summary>
    public void selectLeft()
    {
      petAvatar[tempSelectNum].gameObject.SetActive(false);
      petName[tempSelectNum].gameObject.SetActive(false);
      tempSelectNum--;
      if (tempSelectNum < 0)
      {
        tempSelectNum = petAvatar.Length - 1;
        // Wrapping below 0 jumps the strip one step beyond the last slot; with 5 pets and showMove
        // 300 it jumps to 1500 and tweens to 1200.
        petFather.localPosition = new Vector3(showMove * petAvatar.Length, 0f, 0f);
      }
      showAvatar(tempSelectNum);
    }
    /// <summary>
    /// 显示所选宠物
    /// </summary>
    /// <param name="num"></param>
    public void showAvatar(int num)
    {
      curPlayerI = Data.self.curPlayerI;
      tempSelectNum = num;
      hidePetAvatar();
      petAvatar[tempSelectNum].gameObject.SetActive(true);
      petName[tempSelectNum].gameObject.SetActive(true);
      petFather.DOLocalMoveX(showMove * tempSelectNum, moveTm);
      if (AvatarShow != null)
        AvatarShow(null, EventArgs.Empty);
      Data.self.SetPlaySpeakAC(UiMgr.self.petAudioClip[num]);
    }

    /// <summary>
    /// 隐藏所有宠物avatar
    /// </summary>
    void hidePetAvatar()
    {
      // petName is indexed with petAvatar's length, so it needs at least as many entries.
      for (int i = 0; i < petAvatar.Length; i++)
      {
        petAvatar[i].gameObject.SetActive(false);
        petName[i].gameObject.SetActive(false);
      }
    }
  }
}

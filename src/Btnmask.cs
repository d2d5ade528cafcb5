/*
 * Animates a button highlight in one of two modes, chosen by isLightScal. In scale mode, looping
 * DOTween tweens grow lightScal toward ScaleV3 while fading it to transparent white. Awake
 * captures the starting scale and color, OnEnable restores them before starting the tweens, and
 * OnDisable kills the tweens and restores them again. Otherwise, Update steps the lightMask images
 * on and then off one by one, then waits lightFlashTime before repeating.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 按钮遮罩脚本，按钮特效.
/// </summary>
public class Btnmask : MonoBehaviour
{
      //闪光屏蔽特效
      public Image[] lightMask;

      private float intervalCreatTime;

      public float intervalTime = 0.1f;

      public float lightFlashTime = 2;

      //光芒缩放特效
      public bool isLightScal;

      public Image lightScal;

      public float time = 1;

      public Vector3 ScaleV3;
      private Vector3 InitV3;
      private Color color;


      private bool isLightMove = true;
      private bool isShow;
      private int i = 0;
      private int j;

      private float tempLightMoveTime;

      void Start()
      {
          
      }

      void Awake()
      {
        if (isLightScal)
         {
              InitV3 = lightScal.transform.localScale;
              color = lightScal.color;
         }
      }
     
       void OnEnable()
       {
          // Restarting the timer here makes the first mask step wait a full intervalTime after
          // enabling.
          intervalCreatTime = TimeMgr.unscaledTime;

          if (isLightScal)
          {
             lightScal.color = color;
             lightScal.transform.localScale = InitV3;
             // SetUpdate(true) runs the tweens on unscaled time, so they keep playing while
             // timeScale is 0.
             lightScal.transform.DOScale(ScaleV3, time).SetEase(Ease.Linear).SetUpdate(true).SetLoops(-1,LoopType.Restart);
             lightScal.DOColor(new Color(1, 1, 1, 0),time).SetUpdate(true).SetLoops(-1, LoopType.Restart);
          }
       }
        

        void OnDisable()
       {
         if (isLightScal)
         {
             lightScal.transform.DOKill();
             lightScal.DOKill();
             lightScal.transform.localScale = InitV3;
             lightScal.color = color;
         }
       }
      void Update()
      {
         if (isLightScal)
         {
         }
         else
         {
            showLightMask();
         }
      }

      private void showLightMask()
      {
          //光效计数
        if (tempLightMoveTime >= lightFlashTime)
        {
           isLightMove = true;
           isShow = false;
           tempLightMoveTime = 0;
        }

        if (isLightMove)
        {
            if (isShow)
            {
                // Each step waits for the threshold and then fires on the next frame, so one step
                // takes at least intervalTime.
                if (TimeMgr.unscaledTime > intervalCreatTime + intervalTime)
                {
                    lightMask[i].gameObject.SetActive(false);
                    i++;
                    intervalCreatTime = TimeMgr.unscaledTime;
                }
            }
            else
            {
                if (TimeMgr.unscaledTime > intervalCreatTime + intervalTime)
                {
                    lightMask[i].gameObject.SetActive(true);
                    i++;
                    intervalCreatTime = TimeMgr.unscaledTime;
                }

            }
            // Example with 3 masks and intervalTime 0.1: about 0.3 s to turn all masks on, about
            // 0.3 s to turn them off, then a 2 s pause. The state persists across disabling.
            if (i == lightMask.Length)
            {
                if (isShow)
                {
                    isLightMove = false;
                }
                else
                {
                    // isShow is false here, so this switches to the hide phase.
                    isShow = !isShow;
                }
                i = 0;
            }
       }
       else
       {
          tempLightMoveTime += TimeMgr.unscaledDeltaTime;
       }
       
      }
}

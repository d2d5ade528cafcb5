/*
 * Drives a companion that trails the player and plays a skill cutscene. Each frame it lerps toward
 * a point offset from the player's body center and turns to match the player's facing. SetSkill
 * freezes normal time, darts toward the camera and shows a body effect. It then hands a callback
 * with 1.5 to Tool.SetCoroutine, which restores time, flies back and activates the skill object.
 */
using UnityEngine;
using DG.Tweening;

public class Pet : Biont
{
    public static Pet self;

    public int id;
    [System.Serializable]
    public class Skill
    {
        public GameObject skillObj;
        public float cd;
    }
    public Skill skill;

    Animator animator;

    public Buff[] buffs;

    [System.Serializable]
    public class PassiveSkill
    {
        public enum Type
        {
            HurtMultiple,
            RecoverHp,
            CoinAttach,
            CritDamageMultiple,
            Revive,
        }
        public Type type;
        public float baseNum;
        public float addNumWithLevel;
    }
    public PassiveSkill passiveSkill;
    float curPassiveSkillCdTime;
    public AudioClip skillEffectAC;

    Vector3 targetV3;
    public Transform bodyEffect;

    void Awake()
    {
        self = this;

        myTF = transform;
        animator = GetComponentInChildren<Animator>();
    }
    void Start()
    {
        myTF.position = Player.self.myTF.position + new Vector3(1, 0.5f, -1);
    }
    void Update()
    {
        SetFollowPlayer();
    }

    public void SetFollowPlayer()
    {
        if (Player.self.isLookRight)
        {
            // The z offset flips with the player's facing: -1 when facing right, +1 when facing
            // left, while x stays +1.
            targetV3 = Player.self.bodyCenterV3 + new Vector3(1, 0.5f, -1);
            myTF.eulerAngles = Vector3.zero;
        }
        else
        {
            targetV3 = Player.self.bodyCenterV3 + new Vector3(1, 0.5f, 1);
            myTF.eulerAngles = new Vector3(0, 180, 0);
        }
        // A factor of deltaTime times 15 closes a share of the gap each frame, about a quarter at
        // 60 fps.
        myTF.position = Vector3.Lerp(myTF.position, targetV3, TimeMgr.deltaTime * 15);
    }

    public void SetSkill()
    {
        TimeScaleTool.SetNormalTimeScale(0);

        Vector3 petV3 = myTF.position;
        // SetUpdate(true) and UnscaledTime keep the move and the animation running while the time
        // scale is zero.
        myTF.DOMove(Camera.main.transform.position + Vector3.left * 3, 0.1f).SetUpdate(true);
        bodyEffect.gameObject.SetActive(true);
        animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        Tool.SetCoroutine(this, delegate ()
        {
            TimeScaleTool.SetNormalTimeScale(1);
            bodyEffect.gameObject.SetActive(false);
            animator.updateMode = AnimatorUpdateMode.Normal;

            myTF.DOMove(petV3, 0.1f).OnComplete(delegate ()
            {
                skill.skillObj.SetActive(true);
            });
        }, 1.5f, true);
    }
}

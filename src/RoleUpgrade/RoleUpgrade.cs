/*
 * The role upgrade panel shows the current character with its equipped weapon and wing as cloned
 * models. It plays a growth effect each time btnCtl reports a successful upgrade. Each enable
 * reads the character, weapon and wing indices from saved data and rebuilds the models from them.
 * While a tutorial is running, the tutorial panel is hidden for as long as this panel is open, and
 * close shows it again.
 */
using UnityEngine;

namespace RoleUpgrade{
    public class RoleUpgrade : MonoBehaviour {
        public Transform RolePos;
        int curPlayerI;
        int curWeaponI;
        int curWingI;
        Transform RoleTF;
        Transform[] Weapon;
        Transform Wing;

        public GameObject GrowEffect;
        Animator _animator;

        public BtnCtl btnCtl;
    	GameObject growEff;
        void Awake () {
            // The handler is subscribed once in Awake, so it stays attached across repeated
            // enables and disables.
            btnCtl.SuccessAction +=CreateEff;
        }

        void OnEnable() {
            GetValue();
            CloneTF();
            UiMgr.self.PanelAction.Add(()=>{
                close();
            });
            if (UiMgr.self.teachPanel.isTeaching) {
                UiMgr.self.teachPanel.gameObject.SetActive(false);
            }
        }

        void OnDisable() {
            // isFromStrong is cleared on every disable, so the flag lasts only while this panel is
            // open.
            UiMgr.self.isFromStrong = false;
            if (UiMgr.self.PanelAction.Count>=1){
                UiMgr.self.PanelAction.RemoveAt(UiMgr.self.PanelAction.Count - 1);
            }
        }

        void CloneTF() {
            // Each model is destroyed before being recloned, so reopening the panel does not leave
            // an old character or wing behind.
            if (RoleTF) {
                Destroy(RoleTF.gameObject);
            }
            RoleTF = UiMgr.self.CloneRole(curPlayerI, RolePos, transform);
            
            int num = RoleTF.GetComponent<FindPos>().WeaponPos.Length;
            Weapon = new Transform[num];
            for (int i = 0; i < num; i++) {
                if (Weapon[i]) {
                    Destroy(Weapon[i].gameObject);
                }
            }
            Weapon = UiMgr.self.CloneWeapon(curPlayerI, curWeaponI, RoleTF, transform);
           

            if (Wing) {
                Destroy(Wing.gameObject);
            }
            Wing = UiMgr.self.CloneWing(curPlayerI, curWingI, RoleTF, transform);
        }

        void GetValue() {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = (int)Data.self.savePlayers[curPlayerI].weaponI;
            curWingI = (int)Data.self.savePlayers[curPlayerI].normalWingI;
        }

        void CreateEff(object sender,System.EventArgs e) {
            // The effect is spawned at the role's local position and given this panel's render
            // depth. It is then parented to the role while keeping its local values, and the
            // role's animator receives the trigger named "3".
            growEff = Instantiate(GrowEffect, RoleTF.transform.localPosition, Quaternion.identity);
            BRARIRA.UIDepth.UIDepthMgr.self.SetRendersDepth(this.gameObject,growEff.gameObject);
            growEff.transform.SetParent(RoleTF, false);
            _animator = RoleTF.GetComponentInChildren<Animator>();
            _animator.SetTrigger("3");
        }

        public void close() {
            UiMgr.self.isFromSelectRole = false;
            gameObject.SetActive(false);
            // When a tutorial is running, its panel and hand hint come back once this panel
            // closes.
            if (UiMgr.self.teachPanel.isTeaching) {
                UiMgr.self.teachPanel.gameObject.SetActive(true);
                UiMgr.self.teachPanel.handDoScale.gameObject.SetActive(true);
            }
        }
    	public void OpenPanel(){
    		gameObject.SetActive(true);
    	}
    }
}

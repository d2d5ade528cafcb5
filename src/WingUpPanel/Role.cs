/*
 * Shows a 3D clone of the current player with the selected wing attached, and lets the user spin
 * it by dragging. The player model is cloned once per enable, because OnDisable resets IsClone.
 * SelectWing replaces the previous wing clone, and SelectNone removes it, leaving the bare player.
 * The drag handlers turn the first child of RolePos around Y according to horizontal mouse
 * movement.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
namespace WingUpPanel
{
		public class Role : MonoBehaviour
		{
			public Transform RolePos;
			Transform RoleTF;
			Transform WingClone;
			int selectRoleNum = 0;
			/// <summary>
			/// Guards CloneRole so the player model is built once per enable rather than on every
			/// selection event.
			/// </summary>
			bool IsClone = false;
			void Awake ()
			{
				UiMgr.self.wingUpPanel.wingselect.SelectNone += new System.EventHandler (RemoveClone);
				UiMgr.self.wingUpPanel.wingselect.SelectWing += new System.EventHandler (CloneWing);
			}
			
		
			void Start ()
			{
				
			}
		void OnDisable()
		{
			IsClone = false;
		}
		
			void Update ()
			{
				
			}
			void CloneRole ()
			{
				
				selectRoleNum = Data.self.curPlayerI;
				if (RoleTF != null) {
					GameObject.Destroy (RoleTF.gameObject);
					
				}
				RoleTF = UiMgr.self.CloneRole (selectRoleNum, RolePos, UiMgr.self.wingUpPanel.transform);
				// The clone's Animator is put into StateI 1 right after it is created.
				RoleTF.GetComponentInChildren<Animator> ().SetInteger ("StateI", 1);
			}
			void RemoveClone (System.Object sender, System.EventArgs e)
			{
			
				// A SelectNone arriving first still builds the player model, so the panel never
				// shows without a character.
				if (!IsClone) {
					IsClone = true;
					CloneRole ();

				}
				if (WingClone) {
					
					Destroy (WingClone.gameObject);
					
				}
				
			}
			
		
			void CloneWing (System.Object sender, System.EventArgs e)
			{
				selectRoleNum = Data.self.curPlayerI;
				if (!IsClone) {
					IsClone = true;
					CloneRole ();
					
				}
				if (WingClone) {
					
					Destroy (WingClone.gameObject);
					
				}
				
				// The wing is cloned onto RoleTF, so CloneRole must have run first; the IsClone
				// check above ensures that.
				WingClone = UiMgr.self.CloneWing (selectRoleNum, Data.self.savePlayers [selectRoleNum].normalWingI, RoleTF, UiMgr.self.wingUpPanel.transform);
				

				
			}
		#region 玩家翅膀角色 拖拽旋转
		private float LastMousePositionX = 0.0f;
		Vector2 rotationVelocity;
		
		public void SetBeginDrag(BaseEventData baseEventData)
		{
			LastMousePositionX = Input.mousePosition.x;
		}
		/// <summary>
		/// Turns by −deltaX degrees around Y over 0.1 s. DOKill stops any running tween first, so
		/// quick drags replace the turn instead of stacking.
		/// </summary>
		public void SetDrag(BaseEventData baseEventData)
		{
			float deltaX;
			Vector3 mousePosition = Input.mousePosition;
			deltaX = mousePosition.x - LastMousePositionX;
			// GetChild(0) needs RolePos to have a child, and it turns whichever child comes first.
			Transform RoleModel = RolePos.GetChild(0);
			RoleModel.DOKill(false);
			RoleModel.DORotate(RoleModel.eulerAngles +  new Vector3(0f, -deltaX, 0f), 0.1f, RotateMode.Fast);
			
			LastMousePositionX = Input.mousePosition.x;        // 记录此刻鼠标的位置
		}
		#endregion
	}
}

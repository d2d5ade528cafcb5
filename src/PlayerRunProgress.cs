/*
 * Tracks how far the player has run along the map's z axis and mirrors it as a marker sliding
 * along a horizontal UI bar. Distances are measured from the scene object "StartPoint" to either
 * "WinPoint" or, in boss chapters, the last attack point. Each fraction of that map distance is
 * scaled onto the gap between UIStartPoint and UIEndPoint. Attack point markers are placed once
 * per enable and destroyed on disable, while Update moves only the player marker. In VIP coin mode
 * the object switches itself off in Awake and OnEnable builds nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerRunProgress : MonoBehaviour {

	[System.NonSerialized] public Transform MapStartPointTF;
	private Transform MapEndPointTF;

	public RectTransform UIStartPoint;
	public RectTransform UIEndPoint;
	public GameObject AttackRoom;

	public List<Transform> MapAttackPointTFs=new List<Transform>();//the place Map AttackRoom
	/// <summary>
	/// UI markers owned by this component; OnDisable destroys them and CreatAttackRoom clears the
	/// list before rebuilding.
	/// </summary>
	private List<GameObject> attackRoomObjs=new List<GameObject>();//the UI AttackRoom

	public RectTransform PlayerSelf;
	public Transform AttackRoomParent;

	bool  isMove=false;

	float MapDistance;
	float UIDistance;


	void OnEnable(){
		if(!Data.self.isInVipCoin){
			CreatAttackRoom();
		}
	}

	void Start () {}

	void Awake(){
		if(Data.self.isInVipCoin){
			gameObject.SetActive(false);
		}
	}

	private void CreatAttackRoom(){
		//playerSelf Pointtion
		PlayerSelf.localPosition= UIStartPoint.localPosition;

		//MapStartPoint
		MapStartPointTF=GameObject.Find("StartPoint").transform;
		MapAttackPointTFs.Clear();

		attackRoomObjs.Clear();
		//MapAttackPoint
		GameObject AttackModesObj=GameObject.Find("AttackModes");
		if(AttackModesObj!=null){
			Transform AttackModesParent=AttackModesObj.transform;
			for(int i=0;i<AttackModesParent.childCount;i++){
				MapAttackPointTFs.Add( AttackModesParent.GetChild(i).FindChild("ModePoint"));
			}
		}

		if(Data.self.isBossChapter){
			// Boss chapters end at the last attack point, so at least one child of "AttackModes"
			// must exist here.
			MapEndPointTF=MapAttackPointTFs[MapAttackPointTFs.Count-1];
		}else{
			MapEndPointTF=GameObject.Find("WinPoint").transform;
		}

		MapDistance=Mathf.Abs(MapEndPointTF.position.z-MapStartPointTF.position.z);
		UIDistance=Mathf.Abs(UIEndPoint.localPosition.x-UIStartPoint.localPosition.x);

		int i0;
		float distance;
		float posXTemp;
		if(MapAttackPointTFs.Count>0){
			for(i0=0;i0<MapAttackPointTFs.Count;i0++){
				// Fraction of the run covered at this point: with MapDistance 200 and a point 50
				// along z, distance is 0.25; with UIStartPoint x at -200 and UIDistance 400, the
				// marker lands at x -100.
				distance=Mathf.Abs(MapAttackPointTFs[i0].position.z-MapStartPointTF.position.z)/MapDistance;
				posXTemp=UIStartPoint.localPosition.x+distance*UIDistance;
				GameObject temp=Instantiate(AttackRoom,new Vector3(posXTemp,0,0),
				                                        Quaternion.identity);
				attackRoomObjs.Add(temp);

				temp.transform.SetParent(AttackRoomParent,false);
				temp.transform.SetSiblingIndex(PlayerSelf.transform.GetSiblingIndex());
				// The local position is set again after parenting so the marker sits at posXTemp
				// in the parent's space.
				temp.transform.localPosition= new Vector3(posXTemp,0,0); 
			}
		}

	}

	void Update () {
		if(Player.self==null)return;

		if(Data.self.curGameMode==GameMode.Run)isMove=true;
		else isMove=false;
		if(isMove&&!Data.self.isInVipCoin){
			// Once the player is beyond the end point, the marker stays where it last was instead
			// of running past UIEndPoint.
			if(Mathf.Abs(Player.self.myTF.position.z-MapStartPointTF.position.z)>MapDistance)return;

			float disPlayerMove=Mathf.Abs(Player.self.transform.position.z-MapStartPointTF.position.z);
			float distance=disPlayerMove/MapDistance;

			PlayerSelf.localPosition=new Vector3(UIStartPoint.localPosition.x+distance*UIDistance,
			                                    0,0);
		}
	}

	void OnDisable(){
		for(int i=0;i<attackRoomObjs.Count;i++){
			Destroy(attackRoomObjs[i]);
		}
	}

}

/*
 * A breakable door. The first player contact moves the camera near and bumps the player; after
 * creatTime seconds the door spawns its pooled Cullet effect, plays breakAC and destroys itself.
 */
using UnityEngine;

public class DoorAtt : MonoBehaviour {

	public GameObject Cullet;
	public float creatTime = 0;
	private bool creatEffect = false;

	public AudioClip breakAC;
	
	private float tempCreatt = 0;
	
	void Start () {

	}
  	
	void Update () {
		if (creatEffect) {
			// Counts Time.deltaTime, not TimeMgr, and the door breaks only once the count is
			// strictly past creatTime.
			tempCreatt +=Time.deltaTime;
			if(tempCreatt >creatTime)
			{
				Data.self.objectPool.SetSpawn (Cullet, this.transform.position, Quaternion.identity);

				Data.self.SetPlayEffectAC (breakAC);
				
				Destroy(this.gameObject);
			}
			
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (creatEffect)  return;

		if (other.gameObject.layer == Data.self.playerLayer) {
			creatEffect = true;
			Camera.allCameras [0].GetComponent<CameraMove> ().cameraNear ();
			other.GetComponent<Player> ().SetBumpState ();
		}
	}
}

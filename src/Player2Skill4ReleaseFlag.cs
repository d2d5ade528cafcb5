using UnityEngine;

public class Player2Skill4ReleaseFlag : MonoBehaviour {

	/// <summary>
	/// The flag is true while this object is active and cleared when it is disabled.
	/// </summary>
	void Awake () {
		Data.self.isPlayer2Skill4Release = true;
	}
	
	void Start () {
		
	}
	
	void Update () {
		Data.self.isPlayer2Skill4Release = true;
	}
	
	void OnDisable(){
		Data.self.isPlayer2Skill4Release = false;
	}
}

using UnityEngine;

public class Player2Skill4ReleaseFlag : MonoBehaviour {

	/// <summary>
	/// Enable runs before Start and sets the flag false; Update then sets it true each frame while
	/// this object is active.
	/// </summary>
	void Awake () {
		Data.self.isPlayer2Skill4Release = true;
	}
	
	void Start () {
		
	}
	
	void Update () {
		Data.self.isPlayer2Skill4Release = true;
	}
	
	void OnEnable(){
		Data.self.isPlayer2Skill4Release = false;
	}
}

/*
 * Holds pure attack scene prefabs and can place the first one far away from the player.
 */
using UnityEngine;

public class PureAttackSceneData : MonoBehaviour
{
	Transform thisTF;
	public GameObject holeEffectObj;
	public PureAttackScene[] scenes;

	Transform flySceneTF;
	Transform cameraTF;
	Vector3 flyV3;

	[System.Serializable]
	public class PureAttackScene
	{
		public GameObject prefab;
	}

	void Awake()
	{
		thisTF = transform;
	}

	void Start()
	{
	}

	System.Collections.IEnumerator LoadPureAttackScene(int progress)
	{
		// The copy is placed 1000 up and 60000 back on z from the player, away from the current
		// level.
		flyV3 = Player.self.myTF.position + new Vector3(0, 1000.0f, -60000.0f);
		flySceneTF = Instantiate(scenes[0].prefab, flyV3, Quaternion.identity).transform;

		yield return new WaitForSeconds(2);
	}
}

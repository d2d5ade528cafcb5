/*
 * Each frame, pulls the normal enemies of the current attack mode toward this object along z. This
 * only happens while the object faces exactly +z or -z; with any other facing no force is applied.
 */
using UnityEngine;

public class AdsorbSkill : MonoBehaviour
{

	void Start()
	{
	}


	void Update()
	{
		foreach (var item in Data.self.curAttackModeEnemyBionts)
		{
			// Bosses and boss parts are not pulled; an enemy within 0.5 on z is left where it is.
			NormalEnemy enemy = item as NormalEnemy;
			if (enemy == null || Mathf.Abs(enemy.transform.position.z - gameObject.transform.position.z) < 0.5f)
			{
				continue;
			}
			// Enemies 3 to 20 ahead on z are pushed toward -z for either facing, because the
			// factor's sign flips with forward. Enemies 0.5 to 3 ahead get no pull.
			if (enemy.transform.position.z - gameObject.transform.position.z < 20 && enemy.transform.position.z - gameObject.transform.position.z >= 3)
			{
				if (gameObject.transform.forward == new Vector3(0, 0, 1))
				{
					enemy.myRigidbody.AddForce(gameObject.transform.forward * -0.3f, ForceMode.VelocityChange);
				}
				else if (gameObject.transform.forward == new Vector3(0, 0, -1))
				{
					enemy.myRigidbody.AddForce(gameObject.transform.forward * 0.3f, ForceMode.VelocityChange);
				}

			}
			else if (enemy.transform.position.z - gameObject.transform.position.z >= -20 && enemy.transform.position.z - gameObject.transform.position.z <= -0.5f)
			{
				if (gameObject.transform.forward == new Vector3(0, 0, 1))
				{
					enemy.myRigidbody.AddForce(gameObject.transform.forward * 0.3f, ForceMode.VelocityChange);
				}
				else if (gameObject.transform.forward == new Vector3(0, 0, -1))
				{
					enemy.myRigidbody.AddForce(gameObject.transform.forward * -0.3f, ForceMode.VelocityChange);
				}

			}
		}
	}
}

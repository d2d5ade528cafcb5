/*
 * Kills any NormalEnemy-tagged object on the enemy layer that enters its trigger by dealing
 * int.MaxValue damage with no force.
 */
using UnityEngine;

public class HideEnemy : MonoBehaviour
{

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == Data.self.enemyLayer && other.CompareTag ("NormalEnemy")) {
			other.GetComponent<Enemy> ().SetReceiveAttack (int.MaxValue, Vector3.zero);
		}
	}

}

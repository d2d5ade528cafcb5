/*
 * Moves or removes a scene trap based on the player's z position, or moves it after the player
 * lands on it. Each motion is a DOTween move by Diretion lasting speed seconds.
 */
using UnityEngine;
using DG.Tweening;

public class grounTrap : MonoBehaviour {

	public trapType trap_type;
	public float duration;
	public float speed;
	public Vector3 Diretion;
	public float R;
	bool istween = false;
	public GameObject boomEffect;
	public AudioClip destroyAC;
	void Start()
	{
		istween = false;
	}
	void Update ()
	{
		if (!Player.self)
			return;
		
		if (trap_type == trapType.elevlatorU || trap_type ==trapType.door)
		{
			// With a positive R, the move starts once the player is within R behind the trap on z
			// and the trap is still ahead of them; istween makes it fire once.
			if (R > 0)
			{
				if (transform.position.z - Player.self.transform.position.z <= R)
				{
					if (transform.position.z > Player.self.transform.position.z && istween == false)
					{
						istween = true;
						transform.DOLocalMove(transform.localPosition + Diretion, speed).SetEase(Ease.InCubic);
					}
				}
			}
			else
			{
				// With R at or below 0, it fires after the player has passed the trap by at least
				// -R: R -2 and trap z 10 fire when the player reaches 12.
				if (transform.position.z - Player.self.transform.position.z <= R && istween == false)
				{
					istween = true;
					transform.DOLocalMove(transform.localPosition + Diretion, speed).SetEase(Ease.InCubic);
				}
			}
			
			
		}
		else if (trap_type == trapType.destroy)
		{
			// Removal happens when the player passes half of R beyond the trap: R 4 and trap z 10
			// fire once the player is past 12.
			if (Player.self.myTF.position.z > transform.position.z + 0.5f*R)
			{
				Data.self.objectPool.SetSpawn(boomEffect, transform.position, Quaternion.identity, null, true);
				if (destroyAC != null)
				{
					Data.self.SetPlayEffectAC(destroyAC);
				}
				Destroy(gameObject);
			}
		}
	}
	bool on = false;
	void OnCollisionEnter(Collision other)
	{
		// on latches, so only the first player collision starts the delayed move.
		if (other.gameObject.layer == Data.self.playerLayer && trap_type == trapType.elevatorD && !on)
		{
				on = true;
				StartCoroutine(move(Diretion));
		}
	}
	System.Collections.IEnumerator move(Vector3 direction)
	{
		yield return new WaitForSeconds(duration);
		// This move is in world space, unlike the local moves above.
		transform.DOMove(transform.position + direction,speed).SetEase(Ease.Linear);
	}
}

/*
 * A pooled collectible coin. Touching the player layer adds 1 coin for silver or 3 for gold, plays
 * a sound and returns the coin to the pool. CoinExplode scatters the coin along z and upward over
 * 0.5 seconds, then holds it for WaitForMoveTm. After that it homes toward the player's body
 * centre. SetCoinMove starts homing at once unless the coin is mid-scatter. OnEnable clears this
 * state, because pooled coins are reused.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Coin : MonoBehaviour
{
	public enum CoinEnum
	{
		GoldCoin,
		SilverCoin
	}

	public Coin.CoinEnum _coinEnum;

	private Transform ThisTF;

	public AudioClip coinAC;

	public bool IsCanCoinMove;

	public float ExplodeRadiusMin;

	public float ExplodeRadiusMax;

	public float ExplodeHighMin;

	public float ExplodeHighMax;

	public float WaitForMoveTm;

	private float tempWaitTm;

	public bool stayForMove;

	private void Awake()
	{
		this.ThisTF = base.transform;
	}

	private void OnEnable()
	{
		this.IsCanCoinMove = false;
		this.stayForMove = false;
		this.tempWaitTm = 0f;
		this.ThisTF.GetComponent<TrailRenderer>().enabled = false;
	}

	private void Update()
	{
		if (Player.self == null)
		{
			return;
		}
		if (this.IsCanCoinMove)
		{
			this.ThisTF.position = Vector3.MoveTowards(this.ThisTF.position, Player.self.bodyCenterV3, 25f * TimeMgr.deltaTime);
		}
		else if (this.stayForMove)
		{
			// The elapsed time is checked before it is added, so homing starts the frame after the
			// wait is reached.
			if (this.tempWaitTm >= this.WaitForMoveTm)
			{
				this.IsCanCoinMove = true;
				this.stayForMove = false;
			}
			this.tempWaitTm += TimeMgr.deltaTime;
		}
		// A coin more than 50 units behind the player on z is recycled unpicked.
		if (Player.self.myTF.position.z - 50f > this.ThisTF.position.z)
		{
			Pool.SetRecycleOrDestroy(base.gameObject);
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// Pickup is blocked during the scatter wait.
		if (this.stayForMove)
		{
			return;
		}
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			if (this._coinEnum == Coin.CoinEnum.SilverCoin)
			{
				Player.self.SetAddCoin(1);
			}
			else
			{
				Player.self.SetAddCoin(3);
			}
			Data.self.SetPlayEffectAC(this.coinAC, 0.8f);
			Pool.SetRecycleOrDestroy(base.gameObject);
		}
	}

	public void CoinExplode()
	{
		this.ThisTF.GetComponent<TrailRenderer>().enabled = true;
		// An integer draw from 0–99 gives an even forward or backward split. For example, at z =
		// 10 with radius 2–5, the coin lands between 12 and 15 or between 5 and 8.
		float num = UnityEngine.Random.Range(0, 100);
		float endValue;
		if (num >= 50f)
		{
			endValue = UnityEngine.Random.Range(this.ThisTF.position.z + this.ExplodeRadiusMin, this.ThisTF.position.z + this.ExplodeRadiusMax);
		}
		else
		{
			endValue = UnityEngine.Random.Range(this.ThisTF.position.z - this.ExplodeRadiusMin, this.ThisTF.position.z - this.ExplodeRadiusMax);
		}
		this.stayForMove = true;
		this.tempWaitTm = 0f;
		this.ThisTF.DOMoveZ(endValue, 0.5f, false);
		this.ThisTF.DOMoveY(this.ThisTF.position.y + UnityEngine.Random.Range(this.ExplodeHighMin, this.ExplodeHighMax), 0.5f, false);
	}

	public void SetCoinMove()
	{
		if (this.stayForMove)
		{
			return;
		}
		this.IsCanCoinMove = true;
	}
}

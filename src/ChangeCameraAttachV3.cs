/*
 * Holds a camera attach x value and a duration, alongside a trigger check for the player layer.
 */
using UnityEngine;

public class ChangeCameraAttachV3 : MonoBehaviour
{

	public int attachX;

	public float duration;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer) {
		}
	}

}

/*
 * Moves the parent Biont once each time this object is enabled. It is either shifted by the
 * offset, placed at the player plus the offset, or dropped onto the ground below it.
 */
using UnityEngine;

public class FlashMove : MonoBehaviour 
{
	[System.NonSerialized]
	public Biont parentBiont;
	public RelativePositionType relativePositionType;
	public Vector3 addPositionV3;

	public bool isAutoHide;

	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
	}

	void OnEnable()
	{
		if (relativePositionType == RelativePositionType.Self) 
		{
			parentBiont.myTF.position += addPositionV3;
		} 
		else if (relativePositionType == RelativePositionType.Player) 
		{
			if (Player.self != null)
			{
				// Skipped when no player exists, leaving the position unchanged.
				parentBiont.myTF.position = addPositionV3 + Player.self.myTF.position;
			}
		} 
		else if (relativePositionType == RelativePositionType.Ground) 
        {
			RaycastHit hit;

			// Casts straight down up to 100 units against the scene layers; the offset is not used
			// here, and with no hit the position is left unchanged.
			if (Physics.Raycast(parentBiont.myTF.position, -Vector3.up, out hit, 100, Data.self.sceneLayerMask)) 
			{
				parentBiont.myTF.position = hit.point;
			}
		}

		// Hiding right away lets the same move repeat the next time the object is enabled.
		if (isAutoHide) 
		{
			gameObject.SetActive(false);
		}
	}

	public enum RelativePositionType
	{
		Self,
		Player,
		Ground,
	}
}

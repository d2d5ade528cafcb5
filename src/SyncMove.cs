using UnityEngine;

public class SyncMove : MonoBehaviour
{
    private Transform parentTF;

    private void Awake()
    {
        // Moves the nearest Biont on this object or an ancestor, so the whole body shifts; without
        // one, this object moves itself.
        if (this.GetComponentInParent<Biont>() == null)
        {
            this.parentTF = this.transform;
        }
        else
        {
            this.parentTF = this.GetComponentInParent<Biont>().transform;
        }
    }
	
	void LateUpdate ()
    {
        if (Player.self == null)
            return;

        // Each frame adds only the player's z movement, leaving x and y unchanged.
        parentTF.position += new Vector3(0, 0, Player.self.curMoveV3.z);
	}
}

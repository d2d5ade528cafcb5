/*
 * Starts a DoScale effect once the player comes within 10 units, or on enable when isAlwaysShow,
 * and if CanDestroy removes the object after it has shown and the player moves more than 10 units
 * away.
 */
using UnityEngine;

public class ShowBallLight : MonoBehaviour {
    private bool isShow = false;
    public bool isAlwaysShow;
    public bool CanDestroy;

    public DoScale doScale;

	void Start () 
    {
	}

    void OnEnable()
    {
        if (isAlwaysShow)
        {
            doScale.enabled = true;
        }
    }
	
	void Update () 
    {
        showLight();
	}


    void showLight()
    {
		if (!Player.self) 
		{
			return;
		}
        // The destroy check comes first and needs isShow, so an object is never destroyed before
        // it has shown; at exactly 10 units neither branch runs.
        if (isShow && Vector3.Distance(transform.position, Player.self.transform.position) > 10f && CanDestroy)
        {
            Destroy(gameObject);
        }
        if (Vector3.Distance(transform.position, Player.self.transform.position) < 10f && !isShow)
        {
            if (!isAlwaysShow)
            {
                doScale.enabled = true;
            }
            isShow = true;
        }
    }
}

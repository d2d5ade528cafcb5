using UnityEngine;

public class ElementRotate90 : MonoBehaviour
{
    bool isRotate = false;

	void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update()
    {
        // The rotation happens only once, by 90 degrees about the local x axis.
        if (!isRotate)
        {    
            gameObject.transform.Rotate(90, 0, 0, Space.Self);
            isRotate = true;
        }
	}
}

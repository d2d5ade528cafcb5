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
        // The rotation happens only once, by 50 degrees times the first frame's delta, about 0.8
        // degrees at 60 fps.
        if (!isRotate)
        {    
            gameObject.transform.Rotate(50 * Time.deltaTime, 0, 0, Space.Self);
            isRotate = true;
        }
	}
}

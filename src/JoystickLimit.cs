/*
 * Clamps the joystick knob moveBtn to a square of ±120 local units on x and y every frame.
 */
using UnityEngine;

public class JoystickLimit : MonoBehaviour {
    public Transform moveBtn;
    private float x = 0;
    private float y = 0;
    void Start () {
	
	}
	
	void Update () {
        x = moveBtn.localPosition.x;
        y = moveBtn.localPosition.y;
        if (moveBtn.localPosition.x >= 120f)
        {
            x = 120f;
        }
        else if (moveBtn.localPosition.x <= -120f)
        {
            x = -120f;
        }

        if (moveBtn.localPosition.y >= 120f)
        {
            y = 120f;
        }
        else if (moveBtn.localPosition.y <= -120f)
        {
            y = -120f;
        }

        // Writes back only when an axis reached the limit. For example, (150, 40) becomes (120,
        // 40, 0), while (50, 40) is left untouched, including its z.
        if (x >= 120f || x <= -120f || y >= 120f || y <= -120f)
        {
            moveBtn.localPosition = new Vector3(x, y, 0);
        }
    }
}

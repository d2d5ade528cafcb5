/*
 * Scrolls the renderer's main texture offset by x and y per second, using unscaled or scaled frame
 * time as isIgnoreTimeScale selects.
 */
using UnityEngine;

public class ChangeMaterialOffest : MonoBehaviour {

	public float x;

	public float y;

	public Vector2 V2;

	Renderer thisRenderer;

	public bool isIgnoreTimeScale;

	void Awake(){
		thisRenderer = GetComponent<Renderer> ();
	}

	void Update () {
		if (isIgnoreTimeScale == true) {
			V2 = new Vector2 (V2.x + x * Time.unscaledDeltaTime, V2.y + y * Time.unscaledDeltaTime);
		}else{
			V2 = new Vector2 (V2.x + x * Time.deltaTime, V2.y + y * Time.deltaTime);
		}
		// Once an axis passes ±1 it is pulled back by one, so 1.02 becomes 0.02.
		if (V2.x > 1) {
			V2.x -= 1;
		}else if (V2.x < -1) {
			V2.x += 1;
		}
		if (V2.y > 1) {
			V2.y -= 1;
		} else if (V2.y < -1) {
			V2.y += 1;
		}
		thisRenderer.material.mainTextureOffset = V2;
	}
}

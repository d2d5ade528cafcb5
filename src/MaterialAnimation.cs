/*
 * On enable, plays a sprite-sheet animation by stepping the main texture's scale and offset
 * through an x-by-y grid, t seconds per frame, then resets both and hides the parent object.
 */
using UnityEngine;
using System.Collections;

public class MaterialAnimation : MonoBehaviour {
    const string MAIN_TEX_STR = "_MainTex";
    public float t;

    public int x;
    public int y;
	
    void OnEnable()
    {
        StartCoroutine(StartPlay());
    }

    IEnumerator StartPlay()
    {
        // Rows run from y-1 down to 0 because texture offsets start at the bottom; for x=4, y=2
        // the first frame's offset is (0, 0.5).
        for (int i = y - 1; i >= 0; i--)
        {
            for (int j = 0; j < x; j++)
            {          
                GetComponent<Renderer>().material.SetTextureScale(MAIN_TEX_STR, new Vector2(1.0f / x, 1.0f / y));
                GetComponent<Renderer>().material.SetTextureOffset(MAIN_TEX_STR, new Vector2(1.0f / x * j, 1.0f / y * i));
                yield return new WaitForSeconds(t);
            }
        }
     
        GetComponent<Renderer>().material.SetTextureScale(MAIN_TEX_STR, Vector2.zero);
        GetComponent<Renderer>().material.SetTextureOffset(MAIN_TEX_STR, Vector2.zero);

        transform.parent.gameObject.SetActive(false);
    }
}

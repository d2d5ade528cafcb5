/*
 * Assigns sorting orders so each marked canvas under this object draws in turn, with its renderers
 * just above it. At Start, canvases are numbered in the order GetComponentsInChildren returns
 * them, inactive ones included. Every Renderer under a canvas gets that canvas's order plus one.
 * The public overload lets other code apply the same rule to renderers added later.
 */
using UnityEngine;

namespace BRARIRA.UIDepth
{
    public class UIDepthMgr : MonoBehaviour
    {
        public static UIDepthMgr self;
        public UIDepthMgr() { }

        void Awake()
        {
            self = this;
        }

        void Start()
        {
            UIDepthMark[] uis = GetComponentsInChildren<UIDepthMark>(true);
            for (int i = 0; i < uis.Length; ++i)
            {
                // Each UIDepthMark object needs a Canvas on the same GameObject.
                Canvas canvas = uis[i].GetComponent<Canvas>();
                canvas.overrideSorting = true;
                // Even numbers leave the odd slot between canvases free for renderers: canvas 0
                // gets 0 with renderers at 1, and canvas 2 gets 4 with renderers at 5.
                canvas.sortingOrder = 2 * i;
                SetRendersDepth(canvas, canvas.GetComponentsInChildren<Renderer>(true));
            }
        }

        void SetRendersDepth(Canvas canvas, Renderer[] renders)
        {
            int sortingOrder = (canvas.sortingOrder + 1);
            for (int i = 0; i < renders.Length; ++i)
            {
                renders[i].sortingOrder = sortingOrder;
            }
        }

        public void SetRendersDepth(GameObject canvasChildrenObj, GameObject renderParentObj)
        {
            // The canvas is the nearest one at or above canvasChildrenObj, and the renderers take
            // its current order plus one.
            SetRendersDepth(canvasChildrenObj.GetComponentInParent<Canvas>(), renderParentObj.GetComponentsInChildren<Renderer>(true));
        }

    }
}

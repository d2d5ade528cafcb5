/*
 * Marker component with no members that makes its object carry a Canvas and a GraphicRaycaster.
 */
using UnityEngine;

namespace BRARIRA.UIDepth
{
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(UnityEngine.UI.GraphicRaycaster))]
    public class UIDepthMark : MonoBehaviour
    {
    }
}

/*
 * Each late frame, fits this camera's viewport to the on-screen rectangle spanned by the topLeft
 * and bottomRight transforms as seen by sourceCamera (the main camera by default), and scales its
 * orthographic size to that rectangle's height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    private void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }

	private void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            var topLeftOnScreen = sourceCamera.WorldToScreenPoint(topLeft.position);
            var bottomRightOnScreen = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Viewport rects start at the bottom-left, so y comes from bottomRight; on a 1000x800
            // screen with corners at (100,600) and (400,200), this gives x 0.1, y 0.25, width 0.3
            // and height 0.5.
            var rect = new Rect(topLeftOnScreen.x/Screen.width, bottomRightOnScreen.y/Screen.height,
                                (bottomRightOnScreen.x - topLeftOnScreen.x)/Screen.width,
                                (topLeftOnScreen.y - bottomRightOnScreen.y)/Screen.height);
            var size = fullSize*rect.height;
            if (rect != mCam.rect)
            {
                mCam.rect = rect;
            }
            if (mCam.orthographicSize != size)
            {
                mCam.orthographicSize = size;
            }
        }
    }
}

/*
 * Each frame after updates, this projects the two corner transforms through the source camera into
 * screen space. It then sets this camera's normalized viewport rectangle and orthographic size
 * from them. Nothing changes until both corners are assigned, and the source camera falls back to
 * the main camera at start.
 */
using UnityEngine;

/// <summary>
/// Viewport camera is a very simple script that will resize the camera's viewport rectangle
/// based on the location of 2 transforms: top left corner, and bottom right corner.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
        mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Screen pixels become viewport fractions: on a 1000x500 screen with top-left at
            // (100,400) and bottom-right at (600,150), the rect is x 0.1, y 0.3, width 0.5, height
            // 0.5.
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
            // Orthographic size scales with the height fraction, so half the screen height gives
            // half of fullSize.
            float size = fullSize * rect.height;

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

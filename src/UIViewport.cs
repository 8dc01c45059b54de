/*
 * Each frame, fits this camera's viewport to the on-screen rectangle between two world transforms
 * as seen by the source camera. It also sets the orthographic size to fullSize scaled by that
 * rectangle's height fraction.
 */
using UnityEngine;


[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{

	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The rectangle is in normalized viewport coordinates with a bottom-left origin. For
			// example, tl at (100,500) and br at (300,200) on a 1000x1000 screen give (0.1, 0.2,
			// 0.2, 0.3), and a size of 0.3 * fullSize.
			Rect rect = new Rect(
				tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}

/*
 * Sizes and places this camera's viewport to the screen area between two marker transforms, as
 * seen by a source camera, and scales its orthographic size to match.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera   sourceCamera;
	public Transform    topLeft;
	public Transform    bottomRight;
	public float        fullSize = 1f;
	
	Camera mCam;
	
	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Positions are normalized by screen size: for a 1000-pixel-high screen with p0.y 800
			// and p1.y 300, the rect's y is 0.3 and its height 0.5, so orthoSize is half of
			// fullSize.
			Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);
			
			float orthoSize = fullSize * rect.height;
			
			if (rect != mCam.rect)			mCam.rect = rect;
			if (mCam.orthographicSize != orthoSize)
				mCam.orthographicSize = orthoSize;
		}
	}
}

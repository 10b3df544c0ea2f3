using UnityEngine;

/// <summary>
/// Restricts the attached camera's viewport to the screen area between two corners seen by the source camera.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	// Source camera (for instance, your 3D scene camera)
	public Camera sourceCamera;

	// Upper-left corner of the visible area, in the source camera's world space.
	public Transform topLeft;

	// Bottom-right corner of the visible area -- opposite of the top-left corner.
	public Transform bottomRight;

	// Orthographic size of the camera when it covers the full screen.
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// It all starts here...
	/// </summary>

	void Start () { mCam = camera; if (sourceCamera == null) sourceCamera = Camera.main; } // Grab a reference to the attached camera

	/// <summary>
	/// Camera movement logic -- moves and resizes the camera to match the scene.
	/// </summary>

	void LateUpdate ()
	{
		// Without both corners, the camera keeps its last rect and size.
		if (topLeft != null && bottomRight != null)
		{
			// Screen points start at the bottom left, so br.y is the rect's bottom. On a 1000x500
			// screen, tl (100,400) and br (600,150) give rect (0.1, 0.3, 0.5, 0.5), so size is
			// fullSize * 0.5.
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			
			// Calculate the normalized camera rect.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			
			// The orthographic size scales with the height of the visible area.
			float size = fullSize * rect.height;
			
			// Set the properties.
			if (rect != mCam.rect) mCam.rect = rect;
			// Values are assigned only on change, not rewritten every frame.
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}

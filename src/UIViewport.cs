/*
 * Fits this camera's viewport to the screen-space box between two marker transforms. It also
 * scales the orthographic size to match the box height.
 */
using UnityEngine;

/// <summary>
/// Add this to a camera to fit its viewport between two transforms as seen by the source camera.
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
        // Camera.main is used when no source camera is assigned.
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 topLeft_ = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRight_ = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Screen y runs from the bottom, so bottomRight gives the rect's lower edge. Every
            // value is divided by the screen size to get normalized viewport coordinates.
            Rect rect = new Rect(
                topLeft_.x / Screen.width,
                bottomRight_.y / Screen.height,
                (bottomRight_.x - topLeft_.x) / Screen.width,
                (topLeft_.y - bottomRight_.y) / Screen.height);

            // A box half the screen tall with fullSize 1 gives size 0.5.
            float size = fullSize * rect.height;

            // Values are written only when they differ.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}

/*
 * Only stores four corner Transform references set in the inspector; it runs no logic.
 */
using UnityEngine;

public class CameraAnchors : MonoBehaviour {

    public Transform TopLeft;
    public Transform TopRight;
    public Transform BottomLeft;
    public Transform BottomRight;

}

/*
 * While followTarget is set, moves this object each frame to the target's x and y minus
 * targetFocusOffset, keeping its own z.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour 
{
	public Vector2 targetFocusOffset = new Vector2(0f,0f);
	
    public bool followTarget = false;

    public Transform target;
    private Transform cam;

    void Start () 
    {
        // set some references
        cam = transform;
    }

    /// <summary>
    /// target is overwritten on every call, including with null when trans is omitted. resetPos
    /// only applies when following is turned off.
    /// </summary>
    public void SetFollowTarget (bool fol, bool resetPos = false, Transform trans = null)
    {
        followTarget = fol;
        if (!followTarget && resetPos)
        {
            cam.position = new Vector3(0, 0, -10);
        }

        target = trans;
    }

    // Update is called once per frame
    void Update () 
    {
        if (followTarget)    
        {
            // For example, a target at (5, 2) with an offset of (1, 0) puts the camera at (4, 2).
            cam.position = new Vector3(target.position.x - targetFocusOffset.x,
                target.position.y - targetFocusOffset.y, cam.position.z);
        }
    }
}

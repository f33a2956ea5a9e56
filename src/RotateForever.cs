using UnityEngine;

public class RotateForever : MonoBehaviour {
	
	public bool enableXAxis, enableYAxis, enableZAxis;
	public float xSpeed, ySpeed, zSpeed;
	private Vector3 updateVector;
	
	// Use this for initialization
	void Start ()
	{
		updateVector = new Vector3(0,0,0);
		
		if(enableXAxis)
			updateVector.x += xSpeed;
		if(enableYAxis)
			updateVector.y += ySpeed;
		if(enableZAxis)
			updateVector.z += zSpeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The rotation is not scaled by deltaTime, so speed is per frame and follows frame rate.
		// Speeds are read once in Start.
		transform.Rotate(updateVector);
	}
}

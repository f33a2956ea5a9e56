/*
 * Turns mouse events on this object's collider into button calls on an AVButtonHandler, passing
 * the object's name. A press or hover scales the object up by 10% and sets canDepress, exiting
 * clears it, and release reports MouseUp only while it is set. SetEnabled restores the base scale
 * and gates every handler.
 */
using UnityEngine;

public class tk2dButtonScript : MonoBehaviour
{
	public AVButtonHandler buttonHandler;
	public bool respondToTouchDown = false;

	private Vector3 scaleUp;
	private Vector3 scaleBack;
	private bool isEnabled = false;
	public bool ScaleUpOnPress = true;
	private BoxCollider boxCollider;

	private Vector3 boundingBox;
	private string buttonName;
	private bool canDepress = false;


	// Use this for initialization
	void Start() 
	{
		isEnabled = true;
		scaleUp = gameObject.transform.localScale*1.1f;
		scaleBack = gameObject.transform.localScale;
		boxCollider = (BoxCollider)gameObject.collider;
		boundingBox = boxCollider.size;
		buttonName = gameObject.name;
	}

	void OnMouseDown() 
	{
		if (isEnabled)
		{
			if (ScaleUpOnPress)
			{
				gameObject.transform.localScale = scaleUp;
				// Writes back the collider size read in Start.
				boxCollider.size = boundingBox;
			}
			
			if (respondToTouchDown)
			{
				buttonHandler.MouseDown(buttonName);
			}

			canDepress = true;
		}
	}

	void OnMouseUp()
	{
		if (isEnabled == true)
		{
			if (ScaleUpOnPress)
			{
				gameObject.transform.localScale = scaleBack;
			}

			// canDepress is not cleared here, so it stays set after release until the pointer
			// exits.
			if (canDepress == true)
			{
				buttonHandler.MouseUp(buttonName);
			}
		}
	}

	public void OnMouseEnter()
	{
		if (isEnabled == true)
		{
			if (ScaleUpOnPress)
			{
				gameObject.transform.localScale = scaleUp;
				boxCollider.size = boundingBox;
			}

			canDepress = true;
		}
	}

	public void OnMouseExit()
	{
		if (isEnabled == true)
		{
			if (ScaleUpOnPress)
			{
				gameObject.transform.localScale = scaleBack;
			}

			canDepress = false;
		}
	}

	public void SetEnabled(bool enabled)
	{
		gameObject.transform.localScale = scaleBack;
		isEnabled = enabled;
	}
}

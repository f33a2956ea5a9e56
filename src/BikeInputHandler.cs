/*
 * Turns touches on this object into go and brake presses for the HUD. Update claims the first
 * finger whose ray hits this object, then follows only that finger. Each new position raycasts
 * against goButton and stopButton; when the touched button changes, the old one is released and
 * the new one pressed and dimmed to alpha 0.7. If the claimed finger is absent in a frame, TouchUp
 * releases it.
 */
using UnityEngine;

public class BikeInputHandler : MonoBehaviour 
{
	public HudHandler hud;
	
	public tk2dSprite goButton;
	public tk2dSprite stopButton;
	
	private Vector3 previousPosition;
	private bool touchActive = false;
	/// <summary>
	/// This holds -1 until a touch is claimed. TouchUp clears touchActive but leaves the old id
	/// here.
	/// </summary>
	private int fingerId = -1;
	
	enum eTouchState
	{
		eTouchingNone,
		eTouchingGo,
		eTouchingStop
	};
	
	eTouchState touchState = eTouchState.eTouchingNone;
	
	// Use this for initialization
	void Start () 
	{
		touchActive = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Returning after one touch means at most one touch is handled per frame.
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			if(touchActive)
			{
				if(fingerId == touch.fingerId)
				{
					TouchUpdateAtPosition(touch.position);
					return;
				}
			}
			else
			{
				if(CheckTouchIsWithinBounds(touch.position))
				{
					fingerId = touch.fingerId;
					TouchUpdateAtPosition(touch.position);
					return;
				}
			}
		}
		
		// This is reached only when no touch matched this frame, meaning the claimed finger has
		// lifted.
		if(touchActive)
		{
			TouchUp();
		}
	}
	
	void TouchUpdateAtPosition(Vector3 pos)
	{
		if(touchActive)
		{
			// An unmoved finger skips the raycast. The first contact always goes through, because
			// touchActive is still false then.
			if(previousPosition.x == pos.x && previousPosition.y == pos.y)
				return;
		}

		previousPosition = pos;
		touchActive = true;
		
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		// A ray that hits nothing within 10 units leaves touchState unchanged, so the button stays
		// held. Sliding from go onto stop sends GoButtonEvent(false) and then
		// BrakeButtonEvent(true).
		if(Physics.Raycast(ray, out hit, 10f))
		{
			eTouchState curTouchState = eTouchState.eTouchingNone;
			if(hit.transform.gameObject.GetInstanceID() == goButton.gameObject.GetInstanceID())
				curTouchState = eTouchState.eTouchingGo;
			else if(hit.transform.gameObject.GetInstanceID() == stopButton.gameObject.GetInstanceID())
				curTouchState = eTouchState.eTouchingStop;
			
			if(curTouchState != touchState)
			{
				if(touchState == eTouchState.eTouchingGo)
				{
					hud.GoButtonEvent(false);
					goButton.color = new Color(1f, 1f, 1f, 1.0f);
				}
				else if(touchState == eTouchState.eTouchingStop)
				{
					hud.BrakeButtonEvent(false);
					stopButton.color = new Color(1f, 1f, 1f, 1.0f);
				}
			
				touchState = curTouchState;
				
				if(touchState == eTouchState.eTouchingGo)
				{
					hud.GoButtonEvent(true);
					goButton.color = new Color(1f, 1f, 1f, 0.7f);
				}
				else if(touchState == eTouchState.eTouchingStop)
				{
					hud.BrakeButtonEvent(true);
					stopButton.color = new Color(1f, 1f, 1f, 0.7f);
				}
			}
		}
	}
	
	private void TouchUp()
	{
		touchActive = false;
		if(touchState == eTouchState.eTouchingGo)
		{
			hud.GoButtonEvent(false);
			goButton.color = new Color(1f, 1f, 1f, 1.0f);
		}
		else if(touchState == eTouchState.eTouchingStop)
		{
			hud.BrakeButtonEvent(false);
			stopButton.color = new Color(1f, 1f, 1f, 1.0f);
		}
		
		touchState = eTouchState.eTouchingNone;
	}
	
	private bool CheckTouchIsWithinBounds(Vector3 pos)
	{
		// RaycastAll up to 100 units still finds this object when other colliders lie in front of
		// it.
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit[] hits = Physics.RaycastAll(ray, 100f);
		for(int i = 0; i < hits.Length; i++)
		{
			if(hits[i].transform.gameObject.GetInstanceID() == gameObject.GetInstanceID())
			{
				return true;
			}
		}
		return false;
	}
}

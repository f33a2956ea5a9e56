/*
 * Turns a single touch on this slider sprite into a lean value for the HUD. Each frame, Update
 * follows the finger already tracked, or starts tracking the first touch whose ray hits this
 * object. When that finger is gone, TouchUp recentres the knob and sends zero.
 */
using UnityEngine;

public class LeanSlider : MonoBehaviour {
	public HudHandler hud;
	public GameObject slider;
	private bool touchActive;
	private float sliderSize;
	private float sliderOffset;
	private float sliderHeight;
	private float maxSlide;
	private int fingerId = -1;

	// Use this for initialization
	void Start () {
		touchActive = false;
		// Screen pixels are divided by 100 to give world units, so this offset adds half the
		// screen width to the object's x, matching the conversion in TouchUpdateAtPosition.
		sliderOffset = gameObject.transform.position.x + (Screen.width / 200f) ;
		sliderSize = GetComponent<tk2dSprite> ().GetBounds ().size.x;
		sliderHeight = slider.transform.localPosition.y;
		slider.transform.localPosition = new Vector3(0,sliderHeight,-0.05f);
		maxSlide = sliderSize * 0.7f;
	}
	
	// Update is called once per frame
	void Update () {
		for (int i=0;i<Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if (touchActive) {
				if (touch.fingerId == fingerId) {
					TouchUpdateAtPosition (touch.position.x);
					return;
				}
			} else if (CheckTouchIsWithinBounds(touch.position)) { 
				fingerId = touch.fingerId;
				TouchUpdateAtPosition (touch.position.x);
				return;
			}
		}
		
		if (touchActive) {
			TouchUp ();
		}
	}
	
	private void TouchUpdateAtPosition(float xPos) {
		touchActive = true;
		
		float touchPosLocally = xPos / 100;
		touchPosLocally -= sliderOffset;
		// The knob is clamped to plus or minus 0.35 of the sprite width, which puts leanFinal
		// between -1 and 1; a knob at 0.5 times maxSlide gives 1.
		touchPosLocally = Mathf.Clamp (touchPosLocally, -0.5f* maxSlide, 0.5f * maxSlide);

		slider.transform.localPosition = new Vector3 (touchPosLocally, sliderHeight, -0.05f);
		float leanFinal = (touchPosLocally / maxSlide) * 2;
		hud.UpdateLeanValue (leanFinal);
	}
	
	private void TouchUp () {
		touchActive = false;
		slider.transform.localPosition = new Vector3(0,sliderHeight,-0.05f);
		hud.UpdateLeanValue (0);
	}

	private bool CheckTouchIsWithinBounds(Vector3 pos) {
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit[] hits;
		hits = Physics.RaycastAll(ray, 100.0f);
		
		for (int i=0; i<hits.Length; i++) {
			RaycastHit hit = hits[i];
			if (hit.transform.gameObject.GetInstanceID () == gameObject.GetInstanceID ()) {
				return true;
			}
		}
		return false;
	}
}

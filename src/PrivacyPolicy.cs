/*
 * Hides itself on start; a click then opens the privacy policy page externally.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		gameObject.SetActive(false);
	}
	
	void OnMouseUp()
	{
		Debug.Log ("Privacy Policy Pressed");
		Application.OpenURL("http://studio.example/privacy.php");
	}
}

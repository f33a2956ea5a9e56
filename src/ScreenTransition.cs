/*
 * Shows or hides a screen object; showing also points the shared back button at this screen and
 * logs a page view.
 */
using UnityEngine;

public class ScreenTransition : MonoBehaviour
{
	public BackButtonHandler backButton;
	public GameObject toShowOnBack;
	
	public virtual void ShowScreen(string param)
	{
		backButton.objectToShow = toShowOnBack;
		backButton.objectToHide = gameObject;
		
		//Log to GA
		GoogleAnalytics.Instance.LogPageView(gameObject.name);
		
		gameObject.SetActive(true);
	}
	
	public virtual void HideScreen(string param)
	{
		gameObject.SetActive(false);
	}
}
